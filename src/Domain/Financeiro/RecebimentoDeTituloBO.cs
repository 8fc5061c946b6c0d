/*
 * Represents a credit in a bank account for receiving a receivable. Each property setter raises
 * change notifications only when the value actually differs. ContaAReceber is loaded lazily
 * through the inherited repositorio and cached until IdContaAReceber changes. The one method turns
 * an accounting entry for settling a receivable by advance into an IRPF entry in four passes: it
 * mirrors the first debit, adds one debit per retention, splits the received principal across the
 * receivable's credits, and copies the remaining credit lines that have no client or supplier. It
 * then passes the accumulated total to the entry's adjustment and consolidation calls.
 */
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.IRPF;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Financeiro
{
    /// <summary>
    /// Representa uma movimentação de crédito em uma conta bancária correspondente ao recebimento de uma ou mais contas a receber.
    /// </summary>
    public class RecebimentoDeTituloBO : BasicBO
    {
        #region Campos
        private int _idContaAReceber;
        private DateTime _dataRecebimento;
        private int? _idContaCorrente;
        private string _numeroDoCheque;
        private int? _idMovimentacaoFinanceira;
        private decimal _valorPrincipal;
        private decimal _valorDosJuros;
        private decimal _valorDaMulta;
        private decimal _valorDeOutrosAcrescimos;
        private decimal _valorDaVariacaoCambial;
        private decimal _valorDosDescontos;
        private decimal _valorRecebido;
        /// <summary>
        /// Multiplier applied to each credit partida in
        /// ContabilizaBaixaDeContaAReceberPorAdiantamento; for example, 0.9 credits 90% of the
        /// discounted principal share.
        /// </summary>
        private decimal _coeficienteDeRetencao;
        /// <summary>
        /// Cache for the ContaAReceber getter, cleared whenever IdContaAReceber is set to a
        /// different value.
        /// </summary>
        private ContaAReceberBO _contaAReceber;
        #endregion

        #region Propriedades publicas
        /// <summary>
        /// Identificador da conta a receber referente ao documento originário do recebimento.
        /// </summary>
        public int IdContaAReceber
        {
            get { return _idContaAReceber; }
            set
            {
                if (_idContaAReceber != value)
                {
                    _idContaAReceber = value;
                    // Dropping the cached receivable makes the next ContaAReceber read query the
                    // new id. Otherwise the getter would keep returning the receivable for the old
                    // id.
                    _contaAReceber = null;
                    // Raised alongside IdContaAReceber because the derived ContaAReceber value
                    // also changes when the id changes.
                    OnPropertyChanged(nameof(ContaAReceber));
                    OnPropertyChanged(nameof(IdContaAReceber));
                }
            }
        }

        /// <summary>
        /// Data em que foi efetivado o recebimento do título.
        /// </summary>
        public DateTime DataRecebimento
        {
            get { return _dataRecebimento; }
            set
            {
                if (!DateTime.Equals(_dataRecebimento, value))
                {
                    _dataRecebimento = value;
                    OnPropertyChanged(nameof(DataRecebimento));
                }
            }
        }

        /// <summary>
        /// Identificador da conta corrente utilizada para o recebimento.
        /// </summary>
        public int? IdContaCorrente
        {
            get { return _idContaCorrente; }
            set
            {
                if (_idContaCorrente != value)
                {
                    _idContaCorrente = value;
                    OnPropertyChanged(nameof(IdContaCorrente));
                }
            }
        }

        /// <summary>
        /// Número do cheque (caso o meio usado seja cheque).
        /// </summary>
        public string NumeroDoCheque
        {
            get { return _numeroDoCheque; }
            set
            {
                if (!string.Equals(_numeroDoCheque, value, StringComparison.Ordinal))
                {
                    _numeroDoCheque = value;
                    OnPropertyChanged(nameof(NumeroDoCheque));
                }
            }
        }

        /// <summary>
        /// Relação com a movimentação financeira referente à liberação.
        /// </summary>
        public int? IdMovimentacaoFinanceira
        {
            get { return _idMovimentacaoFinanceira; }
            set
            {
                if (_idMovimentacaoFinanceira != value)
                {
                    _idMovimentacaoFinanceira = value;
                    OnPropertyChanged(nameof(IdMovimentacaoFinanceira));
                }
            }
        }

        /// <summary>
        /// Valor do principal da conta a receber a qual a liberação se refere.
        /// </summary>
        public decimal ValorPrincipal
        {
            get { return _valorPrincipal; }
            set
            {
                if (!decimal.Equals(_valorPrincipal, value))
                {
                    _valorPrincipal = value;
                    OnPropertyChanged(nameof(ValorPrincipal));
                }
            }
        }

        /// <summary>
        /// Valor dos juros da conta a receber a qual a liberação se refere.
        /// </summary>
        public decimal ValorDosJuros
        {
            get { return _valorDosJuros; }
            set
            {
                if (!decimal.Equals(_valorDosJuros, value))
                {
                    _valorDosJuros = value;
                    OnPropertyChanged(nameof(ValorDosJuros));
                }
            }
        }

        /// <summary>
        /// Valor da multa da conta a receber a qual a liberação se refere.
        /// </summary>
        public decimal ValorDaMulta
        {
            get { return _valorDaMulta; }
            set
            {
                if (!decimal.Equals(_valorDaMulta, value))
                {
                    _valorDaMulta = value;
                    OnPropertyChanged(nameof(ValorDaMulta));
                }
            }
        }

        /// <summary>
        /// Valor de outros acréscimos da conta a receber a qual a liberação se refere.
        /// </summary>
        public decimal ValorDeOutrosAcrescimos
        {
            get { return _valorDeOutrosAcrescimos; }
            set
            {
                if (!decimal.Equals(_valorDeOutrosAcrescimos, value))
                {
                    _valorDeOutrosAcrescimos = value;
                    OnPropertyChanged(nameof(ValorDeOutrosAcrescimos));
                }
            }
        }

        /// <summary>
        /// Valor referente a variação cambial da conta a receber
        /// </summary>
        public decimal ValorDaVariacaoCambial
        {
            get { return _valorDaVariacaoCambial; }
            set
            {
                if (!decimal.Equals(_valorDaVariacaoCambial, value))
                {
                    _valorDaVariacaoCambial = value;
                    OnPropertyChanged(nameof(ValorDaVariacaoCambial));
                }
            }
        }

        /// <summary>
        /// Valor dos descontos da conta a receber a qual a liberação se refere.
        /// </summary>
        public decimal ValorDosDescontos
        {
            get { return _valorDosDescontos; }
            set
            {
                if (!decimal.Equals(_valorDosDescontos, value))
                {
                    _valorDosDescontos = value;
                    OnPropertyChanged(nameof(ValorDosDescontos));
                }
            }
        }

        /// <summary>
        /// Valor que foi creditado em conta corrente.
        /// </summary>
        public decimal ValorRecebido
        {
            get { return _valorRecebido; }
            set
            {
                if (!decimal.Equals(_valorRecebido, value))
                {
                    _valorRecebido = value;
                    OnPropertyChanged(nameof(ValorRecebido));
                }
            }
        }

        /// <summary>
        /// Coeficiente de retenção que foi aplicado no recebimento do título.
        /// </summary>
        public decimal CoeficienteDeRetencao
        {
            get { return _coeficienteDeRetencao; }
            set
            {
                if (!decimal.Equals(_coeficienteDeRetencao, value))
                {
                    _coeficienteDeRetencao = value;
                    OnPropertyChanged(nameof(CoeficienteDeRetencao));
                }
            }
        }

        /// <summary>
        /// Conta a receber referente à liberação.
        /// </summary>
        public ContaAReceberBO ContaAReceber
        {
            get
            {
                // Returns the cached instance, so the repository is queried at most once per id.
                if (_contaAReceber != null)
                    return _contaAReceber;

                // A repositorio is required here, for example when the object was built without
                // one, because the lookup cannot run without it.
                if (repositorio == null)
                    throw new Exception("Sem acesso ao repositório!");

                _contaAReceber = repositorio.ContasAReceber.Consulta(IdContaAReceber);

                // A missing receivable raises an exception rather than returning null, so callers
                // never receive null from this getter.
                if (_contaAReceber == null)
                    throw new Exception($"Conta a receber {IdContaAReceber} não encontrada!");

                // Gives the loaded receivable this object's repository only when it has none, so
                // its own lazy lookups, such as Fatura, can run.
                _contaAReceber.Repositorio = _contaAReceber.Repositorio ?? repositorio;
                return _contaAReceber;
            }
        }
        #endregion

        #region Métodos
        public LancamentoIRPFBO ContabilizaBaixaDeContaAReceberPorAdiantamento(LancamentoContabilBO lancamentoContabil)
        {
            // Header starts from the accounting entry's value minus ValorDosDescontos. For
            // example, 1000 with 20 of discounts starts at 980. DataReferencia and Valor are
            // nullable, and .Value throws if either is null.
            var lancamentoIRPF = new LancamentoIRPFBO(repositorio)
            {
                DataReferencia = lancamentoContabil.DataReferencia.Value,
                Historico = lancamentoContabil.Historico.Truncate(150),
                IdEmpresa = lancamentoContabil.IdEmpresa,
                IdOrigem = lancamentoContabil.Id,
                NumeroDocumento = lancamentoContabil.NumeroDocumento,
                Valor = lancamentoContabil.Valor.Value - ValorDosDescontos
            };

            // Later property changes on the accounting entry are forwarded to the IRPF entry's
            // OrigemChanged handler. The IRPF entry therefore stays subscribed to its source after
            // this method returns.
            lancamentoContabil.PropertyChanged += lancamentoIRPF.OrigemChanged;

            // These credits drive the proportional split of credit partidas below. The first of
            // them also supplies the rural property for the retention and leftover-credit
            // partidas.
            List<CreditoDeContaAReceberDTO> creditosDeContaAReceber = repositorio.CreditosDeContasAReceber.ListaCreditosDeContaAReceber(IdContaAReceber);

            //Pega a descrição das retenções para replicar para IRPF
            List<RetencaoEmRecebimentoDeTituloDTO> retencoesEmRecebimentoDeTitulosDTO = repositorio.Faturas.ListaRetencoesDeContaAReceber(IdContaAReceber);

            // Only the first debit is mirrored; First() throws if the entry has no debits.
            LancamentoContabilBO.Partida debitoContaIndenizacao = lancamentoContabil.Debitos.First();

            // The accounting account is looked up to find its linked IRPF account.
            // IdContaIRPF.Value below throws when no IRPF account is linked.
            ContaContabilBO contaContabil = repositorio.ContasContabeis.ConsultaConta(debitoContaIndenizacao.IdContaContabil);

            LancamentoIRPFBO.Partida partidaDebitoIndenizacao = new LancamentoIRPFBO.Partida()
            {
                Historico = debitoContaIndenizacao.Historico,
                IdContaIRPF = contaContabil.IdContaIRPF.Value,
                IdImovelRural = debitoContaIndenizacao.IdImovelRural,
                IdLancamentoProvisao = debitoContaIndenizacao.IdLancamento,
                IdPartidaProvisao = debitoContaIndenizacao.Id,
                ValorDebito = debitoContaIndenizacao.ValorDebito
            };

            // Subscribes the partida to its source debit, keeping it linked like the header
            // subscription above.
            debitoContaIndenizacao.PropertyChanged += partidaDebitoIndenizacao.OrigemChanged;
            lancamentoIRPF.AdicionaPartida(partidaDebitoIndenizacao);

            foreach (var retencao in retencoesEmRecebimentoDeTitulosDTO)
            {
                // Each retention is booked to the IRPF account linked to the retention's own
                // accounting account.
                contaContabil = repositorio.ContasContabeis.ConsultaConta(retencao.IdContaContabil);

                // ValorDebito scales the retention by this receipt's share of the invoice's net
                // total. For example, 500 received of a 1000 principal on a 4000 net invoice with
                // an 80 retention gives 0.5 × 0.25 × 80 = 10.00. A zero receivable principal or
                // zero net total throws DivideByZeroException.
                LancamentoIRPFBO.Partida partidaDebitoRetencao = new LancamentoIRPFBO.Partida()
                {
                    HistoricoComplementar = "RETENÇÃO " + retencao.NomeDoDesconto.ToUpper(),
                    IdClienteFornecedor = this.ContaAReceber.IdCliente,
                    IdContaIRPF = contaContabil.IdContaIRPF.Value,
                    IdImovelRural = creditosDeContaAReceber.FirstOrDefault()?.IdImovelRural,
                    IdLancamentoProvisao = 0,
                    IdPartidaProvisao = 0,
                    ValorDebito = decimal.Round(((this.ValorPrincipal / this.ContaAReceber.ValorPrincipal) * (this.ContaAReceber.ValorPrincipal / this.ContaAReceber.Fatura.ValorTotalLiquido)) * retencao.ValorDaRetencao, 2)
                };
                // Retention partidas carry 0 provision ids, so they are not tied to any provision
                // entry.
                lancamentoIRPF.AdicionaPartida(partidaDebitoRetencao);
                // Each retention increases the entry total, so the adjustments at the end use the
                // header value plus all retentions.
                lancamentoIRPF.Valor += partidaDebitoRetencao.ValorDebito.Value;
            }

            // With no credits the sum is 0. The loop below then does not run, so that case never
            // divides by zero.
            decimal somatorioCreditosDaContaAReceber = creditosDeContaAReceber.Sum(p => p.Valor);

            foreach (var credito in creditosDeContaAReceber)
            {
                contaContabil = repositorio.ContasContabeis.ConsultaConta(credito.IdContaContabil);

                // Each credit's share of the total. For example, credits of 300 and 100 give 0.75
                // and 0.25.
                decimal percentualDoCredito = credito.Valor / somatorioCreditosDaContaAReceber;

                // ValorCredito is (principal − discounts) × share × retention coefficient, rounded
                // to 2 places. For example, with 500 − 20 = 480, shares 0.75 and 0.25, and
                // coefficient 0.9, this gives 324.00 and 108.00.
                LancamentoIRPFBO.Partida partidaCredito = new LancamentoIRPFBO.Partida()
                {
                    Historico = credito.Historico,
                    IdClienteFornecedor = this.ContaAReceber.IdCliente,
                    IdContaIRPF = contaContabil.IdContaIRPF.Value,
                    IdImovelRural = credito.IdImovelRural,
                    IdLancamentoProvisao = credito.IdLancamento,
                    IdPartidaProvisao = credito.IdPartida,
                    ValorCredito = decimal.Round((this.ValorPrincipal - this.ValorDosDescontos) * percentualDoCredito * this.CoeficienteDeRetencao, 2)
                };
                lancamentoIRPF.AdicionaPartida(partidaCredito);
            }

            // Picks credit lines whose value differs from ValorRecebido and that have no client or
            // supplier; a null id counts as 0. ToList copies the matches before the loop adds
            // subscriptions.
            foreach (LancamentoContabilBO.Partida partidaContabil in lancamentoContabil.Partidas.Where(partida => partida.ValorCredito.HasValue && partida.ValorCredito.Value != this.ValorRecebido && partida.IdClienteFornecedor.GetValueOrDefault() == 0).ToList())
            {
                contaContabil = repositorio.ContasContabeis.ConsultaConta(partidaContabil.IdContaContabil);

                // Unlike the loops above, this one tolerates a missing accounting account, with
                // IdContaIRPF falling back to 0 and a null historical complement. Both debit and
                // credit values are copied as they are.
                LancamentoIRPFBO.Partida partidaCredito = new LancamentoIRPFBO.Partida()
                {
                    HistoricoComplementar = contaContabil?.ContaIrpf?.Nome?.ToUpper(),
                    IdClienteFornecedor = this.ContaAReceber.IdCliente,
                    IdContaIRPF = contaContabil?.IdContaIRPF ?? 0,
                    IdImovelRural = creditosDeContaAReceber.FirstOrDefault()?.IdImovelRural,
                    IdLancamentoProvisao = partidaContabil.IdLancamento,
                    IdPartidaProvisao = partidaContabil.Id,
                    ValorDebito = partidaContabil.ValorDebito,
                    ValorCredito = partidaContabil.ValorCredito
                };

                // Keeps this copied partida subscribed to its source partida's changes.
                partidaContabil.PropertyChanged += partidaCredito.OrigemChanged;
                lancamentoIRPF.AdicionaPartida(partidaCredito);
            }

            // Runs only after every partida has been added and Valor includes all retentions. Both
            // adjustment calls receive that final total.
            lancamentoIRPF.AjustaCreditos(lancamentoIRPF.Valor);
            lancamentoIRPF.AjustaDebitos(lancamentoIRPF.Valor);
            // Removal of zeroed partidas and consolidation run last, on the already adjusted
            // partidas.
            lancamentoIRPF.RemovePartidasZeradas();
            lancamentoIRPF.ConsolidaPartidas();

            return lancamentoIRPF;
        }
        #endregion
    }
}

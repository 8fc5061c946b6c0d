/*
 * Represents one financial movement tied to a ContaCorrente: it holds its fields, loads related
 * objects on demand through the shared repositorio, and derives accounting and IRPF entries from
 * itself. Every setter skips equal values and raises OnPropertyChanged for the property and for
 * any derived flag that reads it. Setters that change an id also clear the matching cached object,
 * so the next getter reloads it. Contabiliza builds or updates the LancamentoContabilBO for the
 * movement. ContabilizaIRPF then takes such an entry and spreads it into a LancamentoIRPFBO,
 * choosing a routine from the transfer link and Origem. Most operations read repositorio, so it
 * must be assigned before they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using Domain.IRPF;
using Domain.Vendas;
using Infra.TypeExtension;
using LancamentoContabilDTO = DataTransfer.DTO.LancamentoContabilDTO;
using MovimentacaoFinanceiraDTO = DataTransfer.DTO.MovimentacaoFinanceiraDTO;

namespace Domain.Financeiro
{
    /// <summary>
    /// Every settable property follows one pattern: compare with the stored value, return early
    /// when equal so no notification fires, then store and notify. The comparison used (ordinal,
    /// Nullable.Equals, decimal.Equals) decides what counts as a change.
    /// </summary>
    public class MovimentacaoFinanceiraBO : BasicBO
    {
        /// <summary>
        /// Cache behind ContaCorrente; null means not yet loaded. The IdContaCorrente setter resets
        /// it.
        /// </summary>
        private ContaCorrenteBO contaCorrente;
        private int id;
        /// <summary>
        /// Null means the movement is not part of a transfer. It drives IsTransferencia, the
        /// Transferencia getter and the card-payment branch of ContabilizaIRPF.
        /// </summary>
        private int? idTransferencia;
        /// <summary>
        /// Zero means no client/supplier is linked: ClienteFornecedor returns null and
        /// contabilizaAdiantamentoDeCliente refuses to run.
        /// </summary>
        private int idClienteFornecedor;
        /// <summary>
        /// Cache behind Transferencia, reset by the IdTransferencia setter.
        /// </summary>
        private TransferenciaEntreContasBO transferencia;
        private ClienteFornecedorBO clienteFornecedor;
        /// <summary>
        /// Cache behind AdiantamentoAFornecedor, filled on the first read that finds a linked
        /// advance for this Id.
        /// </summary>
        private AdiantamentoAFornecedorBO adiantamentoAFornecedor;
        private int idContaCorrente;
        private int idEmpresa;
        private DateTime data;
        private DateTime dataVencimento;
        private decimal valor;
        private string descricao;
        /// <summary>
        /// "R" is the value VinculaConciliacao writes; AlteraSituacao drops the conciliation link
        /// for any other value.
        /// </summary>
        private string situacao;
        private int? idConciliacaoDeSaldo;
        /// <summary>
        /// The code compares this with "Adiantamento", "Contas a pagar" and "Contas a receber", and
        /// treats null or empty as its own case in ContabilizaIRPF.
        /// </summary>
        private string origem;
        /// <summary>
        /// Compared with exactly "ENTRADA" and "SAIDA", case-sensitive.
        /// </summary>
        private string natureza;
        /// <summary>
        /// Compared with the ids of OperacaoFinanceiraVO.AdiantamentoDeCliente and
        /// LiberacaoDeFinanciamento.
        /// </summary>
        private int idOperacao;
        private int idAnoAgricola;
        private string nomeFavorecido;
        private string numeroDoDocumento;
        private string numeroDoDocumentoBancario;
        private int? idContratoDeFinanciamento;
        private int? codigoDoTipoDeDocumento;
        private int? idContratoDeVendaDeGraos;
        /// <summary>
        /// Child payments whose IdMovimentacaoFinanceira the Id setter keeps equal to this
        /// movement's id.
        /// </summary>
        private List<PagamentoDeTituloBO> pagamentosDeTitulos;
        /// <summary>
        /// Accounting entry whose IdOrigem the Id setter keeps equal to this movement's id.
        /// </summary>
        private LancamentoContabilBO lancamentoContabil;

        /// <summary>
        /// Besides storing the id, the setter pushes it into the dependants it owns. That way a
        /// LancamentoContabil or PagamentosDeTitulos attached before the id was known ends up
        /// pointing at this movement.
        /// </summary>
        public override int Id
        {
            get => id;
            set
            {
                if (id == value)
                    return;
                id = value;
                // AdiantamentoAFornecedor is looked up by Id, so listeners are told it may differ.
                OnPropertyChanged(nameof(AdiantamentoAFornecedor));
                OnPropertyChanged(nameof(Id));
                if (LancamentoContabil != null)
                    LancamentoContabil.IdOrigem = id;
                // A null list ends the setter; an empty list simply loops zero times.
                if (PagamentosDeTitulos == null)
                    return;
                foreach (var pagamentoDeTituloBo in PagamentosDeTitulos)
                    pagamentoDeTituloBo.IdMovimentacaoFinanceira = id;
            }
        }

        public int IdContaCorrente
        {
            get => idContaCorrente;
            set
            {
                if (idContaCorrente == value)
                    return;
                idContaCorrente = value;
                // Dropping the cached account makes the next ContaCorrente read query the new id.
                // MoveParaOutraContaCorrente depends on this.
                contaCorrente = null;
                OnPropertyChanged(nameof(ContaCorrente));
                OnPropertyChanged(nameof(IdContaCorrente));
            }
        }

        public int IdEmpresa
        {
            get => idEmpresa;
            set
            {
                if (idEmpresa == value)
                    return;
                idEmpresa = value;
                OnPropertyChanged(nameof(IdEmpresa));
            }
        }

        public DateTime Data
        {
            get => data;
            set
            {
                // DateTime.Equals compares ticks only, so two values with the same ticks but a
                // different Kind count as equal and raise no notification.
                if (DateTime.Equals(data, value))
                    return;
                data = value;
                OnPropertyChanged(nameof(Data));
            }
        }

        public DateTime DataVencimento
        {
            get => dataVencimento;
            set
            {
                if (DateTime.Equals(dataVencimento, value))
                    return;
                dataVencimento = value;
                OnPropertyChanged(nameof(DataVencimento));
            }
        }

        public decimal Valor
        {
            get => valor;
            set
            {
                // decimal equality is numeric, so going from 10.0m to 10.00m is not a change and
                // raises nothing.
                if (decimal.Equals(valor, value))
                    return;
                valor = value;
                OnPropertyChanged(nameof(Valor));
            }
        }

        public string Descricao
        {
            get => descricao;
            set
            {
                // Ordinal comparison is case-sensitive, and null equals null; "abc" to "ABC" is a
                // change.
                if (string.Equals(descricao, value, StringComparison.Ordinal))
                    return;
                descricao = value;
                OnPropertyChanged(nameof(Descricao));
            }
        }

        public string Situacao
        {
            get => situacao;
            set
            {
                if (string.Equals(situacao, value, StringComparison.Ordinal))
                    return;
                situacao = value;
                OnPropertyChanged(nameof(Situacao));
            }
        }

        public int? IdConciliacaoDeSaldo
        {
            get => idConciliacaoDeSaldo;
            set
            {
                // Nullable.Equals treats two nulls as equal but null and 0 as different, so
                // clearing a link to null always notifies.
                if (Nullable.Equals(idConciliacaoDeSaldo, value))
                    return;
                idConciliacaoDeSaldo = value;
                OnPropertyChanged(nameof(IdConciliacaoDeSaldo));
            }
        }

        public string Origem
        {
            get => origem;
            set
            {
                if (string.Equals(origem, value, StringComparison.Ordinal))
                    return;
                origem = value;
                // IsAdiantamentoAFornecedor is computed from Origem, so it is announced with it.
                OnPropertyChanged(nameof(IsAdiantamentoAFornecedor));
                OnPropertyChanged(nameof(Origem));
            }
        }

        public string Natureza
        {
            get => natureza;
            set
            {
                if (string.Equals(natureza, value, StringComparison.Ordinal))
                    return;
                natureza = value;
                // IsEntrada and IsSaida are computed from Natureza and are announced together with
                // it.
                OnPropertyChanged(nameof(IsEntrada));
                OnPropertyChanged(nameof(IsSaida));
                OnPropertyChanged(nameof(Natureza));
            }
        }

        public int IdOperacao
        {
            get => idOperacao;
            set
            {
                if (idOperacao == value)
                    return;
                idOperacao = value;
                // Both operation flags are computed from IdOperacao.
                OnPropertyChanged(nameof(IsAdiantamentoDeCliente));
                OnPropertyChanged(nameof(IsLiberacaoDeFinanciamento));
                OnPropertyChanged(nameof(IdOperacao));
            }
        }

        public int IdAnoAgricola
        {
            get => idAnoAgricola;
            set
            {
                if (idAnoAgricola == value)
                    return;
                idAnoAgricola = value;
                OnPropertyChanged(nameof(IdAnoAgricola));
            }
        }

        public string NomeFavorecido
        {
            get => nomeFavorecido;
            set
            {
                if (string.Equals(nomeFavorecido, value, StringComparison.Ordinal))
                    return;
                nomeFavorecido = value;
                OnPropertyChanged(nameof(NomeFavorecido));
            }
        }

        public string NumeroDoDocumento
        {
            get => numeroDoDocumento;
            set
            {
                if (string.Equals(numeroDoDocumento, value, StringComparison.Ordinal))
                    return;
                numeroDoDocumento = value;
                OnPropertyChanged(nameof(NumeroDoDocumento));
            }
        }

        public int IdClienteFornecedor
        {
            get => idClienteFornecedor;
            set
            {
                if (idClienteFornecedor == value)
                    return;
                idClienteFornecedor = value;
                // Resets the cached ClienteFornecedor so the next read loads the new id, or
                // returns null when the new id is 0.
                clienteFornecedor = null;
                OnPropertyChanged(nameof(ClienteFornecedor));
                OnPropertyChanged(nameof(IdClienteFornecedor));
            }
        }

        public string NumeroDoDocumentoBancario
        {
            get => numeroDoDocumentoBancario;
            set
            {
                if (string.Equals(numeroDoDocumentoBancario, value, StringComparison.Ordinal))
                    return;
                numeroDoDocumentoBancario = value;
                OnPropertyChanged(nameof(NumeroDoDocumentoBancario));
            }
        }

        public int? IdTransferencia
        {
            get => idTransferencia;
            set
            {
                if (Nullable.Equals(idTransferencia, value))
                    return;
                idTransferencia = value;
                // Resets the cached transfer; IsTransferencia flips whenever the value moves
                // between null and non-null.
                transferencia = null;
                OnPropertyChanged(nameof(IsTransferencia));
                OnPropertyChanged(nameof(IdTransferencia));
            }
        }

        public int? IdContratoDeFinanciamento
        {
            get => idContratoDeFinanciamento;
            set
            {
                if (Nullable.Equals(idContratoDeFinanciamento, value))
                    return;
                idContratoDeFinanciamento = value;
                OnPropertyChanged(nameof(IdContratoDeFinanciamento));
            }
        }

        public int? CodigoDoTipoDeDocumento
        {
            get => codigoDoTipoDeDocumento;
            set
            {
                if (Nullable.Equals(codigoDoTipoDeDocumento, value))
                    return;
                codigoDoTipoDeDocumento = value;
                OnPropertyChanged(nameof(CodigoDoTipoDeDocumento));
            }
        }

        public int? IdContratoDeVendaDeGraos
        {
            get => idContratoDeVendaDeGraos;
            set
            {
                if (Nullable.Equals(idContratoDeVendaDeGraos, value))
                    return;
                idContratoDeVendaDeGraos = value;
                OnPropertyChanged(nameof(IdContratoDeVendaDeGraos));
            }
        }

        /// <summary>
        /// On the first read, loads the account for IdContaCorrente and caches it. Unlike
        /// ClienteFornecedor, an id of 0 is still queried, and a missing account throws instead of
        /// returning null.
        /// </summary>
        public ContaCorrenteBO ContaCorrente
        {
            get
            {
                if (contaCorrente != null) 
                    return contaCorrente;
                contaCorrente = repositorio.ContasCorrentes.ConsultaConta(IdContaCorrente);
                if (contaCorrente == null) 
                    throw new Exception("Conta corrente não encontrada!");
                // The loaded account gets the same repositorio as this movement.
                contaCorrente.Repositorio = repositorio;

                return contaCorrente;
            }
        }

        /// <summary>
        /// Returns null when no transfer id is set. It throws only when an id is set but the
        /// repository has no such transfer.
        /// </summary>
        public TransferenciaEntreContasBO Transferencia
        {
            get
            {
                if (transferencia != null) 
                    return transferencia;
                if (!idTransferencia.HasValue) 
                    return null;
                transferencia = repositorio.TransferenciasEntreContas.Consulta(idTransferencia.Value);
                if (transferencia == null) 
                    throw new Exception("Transferência não encontrada!");
                transferencia.Repositorio = repositorio;

                return transferencia;
            }
        }

        public List<PagamentoDeTituloBO> PagamentosDeTitulos
        {
            get => pagamentosDeTitulos;
            set
            {
                // List<T> does not override Equals, so this is a reference check: assigning a
                // different list with the same items still counts as a change.
                if (Equals(pagamentosDeTitulos, value)) 
                    return;
                pagamentosDeTitulos = value;
                OnPropertyChanged(nameof(PagamentosDeTitulos));
            }
        }

        public LancamentoContabilBO LancamentoContabil
        {
            get => lancamentoContabil;
            set
            {
                if (Equals(lancamentoContabil, value)) 
                    return;
                lancamentoContabil = value;
                OnPropertyChanged(nameof(LancamentoContabil));
            }
        }

        /// <summary>
        /// Lazily loads the linked client/supplier. It returns null for id 0, throws with the id in
        /// the message when nothing is found, and otherwise caches the result.
        /// </summary>
        public ClienteFornecedorBO ClienteFornecedor
        {
            get
            {
                if (clienteFornecedor != null) 
                    return clienteFornecedor;
                if (idClienteFornecedor == 0) 
                    return null;
                clienteFornecedor = repositorio.ClientesFornecedores.Consulta(idClienteFornecedor);
                if (clienteFornecedor == null) 
                    throw new Exception($"Cliente/fornecedor {idClienteFornecedor} não encontrado!");
                // Keeps any Repositorio the loaded object already carries and falls back to this
                // movement's one only when it has none.
                clienteFornecedor.Repositorio = clienteFornecedor.Repositorio ?? repositorio;

                return clienteFornecedor;
            }
        }

        /// <summary>
        /// Looks up the advance linked to this movement's Id. A null result is not cached, so each
        /// read repeats the query until a link exists. The repositorio check runs first because the
        /// parameterless constructor leaves it unassigned.
        /// </summary>
        public AdiantamentoAFornecedorBO AdiantamentoAFornecedor
        {
            get
            {
                if (adiantamentoAFornecedor != null) 
                    return adiantamentoAFornecedor;
                if (repositorio == null) 
                    throw new Exception("Falha ao acessar repositório de adiantamentos a fornecedores!");
                adiantamentoAFornecedor =
                    repositorio.AdiantamentosAFornecedores.ConsultaAdiantamentoVinculadoAMovimentacaoFinanceira(Id);
                if (adiantamentoAFornecedor != null)
                    adiantamentoAFornecedor.Repositorio = repositorio;

                return adiantamentoAFornecedor;
            }
        }

        /// <summary>
        /// Natureza values other than the two exact strings, including null, make both IsEntrada
        /// and IsSaida false.
        /// </summary>
        public bool IsEntrada => Natureza == "ENTRADA";
        public bool IsSaida => Natureza == "SAIDA";
        /// <summary>
        /// True for any non-null IdTransferencia, whether or not the transfer can be loaded.
        /// </summary>
        public bool IsTransferencia => IdTransferencia.HasValue;

        public bool IsAdiantamentoAFornecedor => Origem == "Adiantamento";

        public bool IsAdiantamentoDeCliente => IdOperacao == OperacaoFinanceiraVO.AdiantamentoDeCliente.Id;
        public bool IsLiberacaoDeFinanciamento => IdOperacao == OperacaoFinanceiraVO.LiberacaoDeFinanciamento.Id;

        /// <summary>
        /// Does not assign repositorio; anything that reads it needs it set by other means first.
        /// </summary>
        public MovimentacaoFinanceiraBO()
        {
        }

        public MovimentacaoFinanceiraBO(IRepositorio repositorio) => this.repositorio = repositorio;

        /// <summary>
        /// Copies the DTO field by field through the setters, so every real change notifies and id
        /// changes clear the related caches. Id, PagamentosDeTitulos and LancamentoContabil are not
        /// touched.
        /// </summary>
        public void Atualiza(MovimentacaoFinanceiraDTO movimentacaoDTO)
        {
            CodigoDoTipoDeDocumento = movimentacaoDTO.CodigoDoTipoDeDocumento;
            Data = movimentacaoDTO.Data;
            DataVencimento = movimentacaoDTO.DataVencimento;
            Descricao = movimentacaoDTO.Descricao;
            IdAnoAgricola = movimentacaoDTO.IdAnoAgricola;
            IdClienteFornecedor = movimentacaoDTO.IdClienteFornecedor;
            IdConciliacaoDeSaldo = movimentacaoDTO.IdConciliacaoDeSaldo;
            IdContaCorrente = movimentacaoDTO.IdContaCorrente;
            IdContratoDeFinanciamento = movimentacaoDTO.IdContratoDeFinanciamento;
            IdContratoDeVendaDeGraos = movimentacaoDTO.IdContratoDeVendaDeGraos;
            IdEmpresa = movimentacaoDTO.IdEmpresa;
            IdOperacao = movimentacaoDTO.IdOperacao;
            IdTransferencia = movimentacaoDTO.IdTransferencia;
            Natureza = movimentacaoDTO.Natureza;
            NomeFavorecido = movimentacaoDTO.NomeFavorecido;
            NumeroDoDocumento = movimentacaoDTO.NumeroDoDocumento;
            NumeroDoDocumentoBancario = movimentacaoDTO.NumeroDoDocumentoBancario;
            Origem = movimentacaoDTO.Origem;
            Situacao = movimentacaoDTO.Situacao;
            TimeStamp = movimentacaoDTO.TimeStamp;
            Valor = movimentacaoDTO.Valor;
        }

        /// <summary>
        /// Hands the movement to the repository. SubmitChanges is issued only when submitChanges is
        /// true, so a caller can save several objects and commit them once.
        /// </summary>
        public void Salva(bool submitChanges)
        {
            repositorio.MovimentacoesFinanceiras.SalvaMovimentacao(this);
            if (!submitChanges)
                return;
            repositorio.SubmitChanges();
        }

        /// <summary>
        /// Rewrites an opening-balance movement and the matching accounting entry. The entry is
        /// found by origin "Implantação de saldo em c/c" and this Id, and a missing entry throws.
        /// The updated entry is returned, not saved.
        /// </summary>
        public LancamentoContabilBO AtualizaImplantacaoDeSaldo(ImplantacaoDeSaldoEmContaCorrenteDTO implantacaoDeSaldo)
        {
            Data = implantacaoDeSaldo.Data;
            DataVencimento = implantacaoDeSaldo.Data;
            Natureza = implantacaoDeSaldo.Natureza;
            Valor = implantacaoDeSaldo.Valor;

            var lancamentoContabil = repositorio.LancamentosContabeis
                .Consulta("Implantação de saldo em c/c", Id);

            if (lancamentoContabil == null)
                throw new Exception("O lançamento contábil correspondente não foi encontrado!");

            lancamentoContabil.Repositorio = repositorio;
            lancamentoContabil.DataReferencia = implantacaoDeSaldo.Data;
            lancamentoContabil.Valor = implantacaoDeSaldo.Valor;

            // Only the first partida is edited, and First throws when the entry has none.
            var partida = lancamentoContabil.Partidas.First();
            // ENTRADA with Valor 500 gives ValorCredito null and ValorDebito 500. SAIDA gives
            // ValorCredito 500 and ValorDebito null.
            partida.ValorCredito = implantacaoDeSaldo.Natureza == "ENTRADA" ? (decimal?) null : implantacaoDeSaldo.Valor;
            partida.ValorDebito = implantacaoDeSaldo.Natureza == "SAIDA" ? (decimal?) null : implantacaoDeSaldo.Valor;
            // Reading ContaCorrente may load the account. Value throws when that account has no
            // IdContaContabil.
            partida.IdContaContabil = ContaCorrente.IdContaContabil.Value;

            return lancamentoContabil;
        }

        /// <summary>
        /// Moves the movement to another ContaCorrente and retargets its accounting entry and
        /// linked title payments or receipts. Nothing is saved here; the changed objects come back
        /// in the result.
        /// </summary>
        public ResultadoDeMovimentacaoParaOutraContaCorrente MoveParaOutraContaCorrente(int idContaDestino)
        {
            var resultado = new ResultadoDeMovimentacaoParaOutraContaCorrente();

            // Rejects a move to the same account and any movement that belongs to a transfer.
            if (IdContaCorrente == idContaDestino)
                throw new Exception("A movimentação já pertence à conta informada!");

            if (IsTransferencia)
                throw new Exception("Operação não permitida para transferências!");

            // The id is changed before the entry is read. This clears the cached ContaCorrente, so
            // the ContaCorrente reads below return the destination account. If the entry lookup
            // then throws, IdContaCorrente has already changed on this object.
            IdContaCorrente = idContaDestino;
            resultado.Lancamento = repositorio.LancamentosContabeis.Consulta("MovimentacaoFinanceira", Id);

            if (resultado.Lancamento == null)
                throw new Exception("Lançamento contábil não encontrado!");

            resultado.Lancamento.Repositorio = repositorio;

            // For an ENTRADA the bank side is the first debit; for any other Natureza it is the
            // first credit. Only that partida gets the destination's IdContaContabil.
            if (Natureza == "ENTRADA")
            {
                var debito = resultado.Lancamento.Debitos.FirstOrDefault();

                if (debito == null)
                    throw new Exception("Débito contábil não encontrado!");

                debito.IdContaContabil = ContaCorrente.IdContaContabil.Value;
            }
            else
            {
                var credito = resultado.Lancamento.Creditos.FirstOrDefault();

                if (credito == null)
                    throw new Exception("Débito contábil não encontrado!");

                credito.IdContaContabil = ContaCorrente.IdContaContabil.Value;
            }

            // Payments are retargeted only for "Contas a pagar" movements and receipts only for
            // "Contas a receber". For other origins the corresponding result list stays null.
            if (Origem == "Contas a pagar")
            {
                resultado.Pagamentos = repositorio.PagamentosDeTitulos.ListaPagamentosDaMovimentacao(Id);

                foreach (var pagamento in resultado.Pagamentos)
                {
                    pagamento.Repositorio = repositorio;
                    pagamento.IdContaCorrente = idContaDestino;
                }
            }

            if (Origem != "Contas a receber") 
                return resultado;

            resultado.Recebimentos = repositorio.RecebimentosDeTitulos.ListaRecebimentosDaMovimentacao(Id);

            foreach (var recebimento in resultado.Recebimentos)
            {
                recebimento.Repositorio = repositorio;
                recebimento.IdContaCorrente = idContaDestino;
            }

            return resultado;
        }

        /// <summary>
        /// Links a client/supplier to a manual movement. Movements that come from advances or
        /// titles are rejected, and linking the same id again does nothing.
        /// </summary>
        public void VinculaClienteFornecedor(ClienteFornecedorBO clifor)
        {
            if (Origem == "Adiantamento")
                throw new Exception("Operação não permitida para adiantamentos!");

            if (Origem == "Contas a pagar")
                throw new Exception("Operação não permitida para pagamentos de títulos!");

            if (Origem == "Contas a receber")
                throw new Exception("Operação não permitida para recebimentos de títulos!");
            if (IdClienteFornecedor == clifor.Id)
                return;

            // When another party was linked, every occurrence of the old name in Descricao is
            // replaced by the new one, so "Pago a X" becomes "Pago a Y". This must run before
            // IdClienteFornecedor changes, because the setter clears the cache and
            // ClienteFornecedor would then return the new party.
            if (IdClienteFornecedor > 0)
                Descricao = Descricao.Replace(ClienteFornecedor.Nome, clifor.Nome);

            IdClienteFornecedor = clifor.Id;
            NomeFavorecido = clifor.Nome;
        }

        /// <summary>
        /// Any status other than "R" also drops the conciliation link. Setting "R" keeps an
        /// existing link unchanged.
        /// </summary>
        public void AlteraSituacao(string situacao, string numeroDoDocumentoBancario)
        {
            Situacao = situacao;
            NumeroDoDocumentoBancario = numeroDoDocumentoBancario;
            if (Situacao != "R" && IdConciliacaoDeSaldo != null)
                IdConciliacaoDeSaldo = null;
        }

        /// <summary>
        /// Loads the conciliation, throws when it is missing or belongs to another ContaCorrente,
        /// then links it and marks the movement "R".
        /// </summary>
        public void VinculaConciliacao(int idConciliacao)
        {
            var conciliacao = repositorio.ConciliacoesDeSaldos.ConsultaConciliacao(idConciliacao);
            if (conciliacao == null)
                throw new Exception("Conciliação não encontrada!");
            conciliacao.Repositorio = repositorio;

            if (IdContaCorrente != conciliacao.IdContaCorrente)
                throw new Exception("A conciliação informada pertence a outra conta corrente!");

            IdConciliacaoDeSaldo = idConciliacao;
            Situacao = "R";
        }


        /// <summary>
        /// Produces the accounting entry for this movement. Client advances always get a freshly
        /// built entry; all other movements update or create one from the DTO. The result is
        /// returned unsaved.
        /// </summary>
        public LancamentoContabilBO Contabiliza(LancamentoContabilDTO lancamentoContabilDTO)
        {
            LancamentoContabilBO contabiliza()
            {
                // DTO Id 0 means a new entry; any other id must already exist or an exception is
                // thrown.
                var lancamentoContabil = lancamentoContabilDTO.Id == 0
                    ? new LancamentoContabilBO()
                    : repositorio.LancamentosContabeis.Consulta(lancamentoContabilDTO.Id);

                if (lancamentoContabil == null)
                    throw new Exception("Lançamento contábil não encontrado!");

                lancamentoContabil.Repositorio = repositorio;
                lancamentoContabil.Atualiza(lancamentoContabilDTO);
                // Valor is set after Atualiza, so the movement's own amount overrides any amount
                // applied from the DTO before the debits and credits are recalculated.
                lancamentoContabil.Valor = Valor;
                lancamentoContabil.RecalculaDebitos();
                lancamentoContabil.RecalculaCreditos();
                // IdOrigem ties the entry back to this movement before Valida runs.
                lancamentoContabil.IdOrigem = Id;
                lancamentoContabil.Valida();

                return lancamentoContabil;
            }

            // Builds a two-line entry. With Valor 1000 it debits 1000 to the ContaCorrente's
            // contabil account and credits 1000 to the parametrized client-advance account for the
            // linked client.
            LancamentoContabilBO contabilizaAdiantamentoDeCliente()
            {
                // Existing entries of origin "MovimentacaoFinanceira" for this Id are deleted
                // first, so the rebuilt entry replaces them. The deletion is requested before the
                // client check below, which can still throw.
                repositorio.LancamentosContabeis.Exclui("MovimentacaoFinanceira", Id);

                var lancamentoContabil = new LancamentoContabilBO
                {
                    DataReferencia = Data,
                    Historico = Descricao,
                    IdAnoAgricola = IdAnoAgricola,
                    IdEmpresa = IdEmpresa,
                    IdOrigem = Id,
                    NumeroDocumento = NumeroDoDocumento,
                    Origem = "MovimentacaoFinanceira",
                    Repositorio = repositorio,
                    Valor = Valor
                };
                var partidaDebito = new LancamentoContabilBO.Partida
                {
                    IdContaContabil = ContaCorrente.IdContaContabil.Value,
                    ValorDebito = Valor
                };

                lancamentoContabil.AdicionaPartida(partidaDebito);

                if (IdClienteFornecedor == 0)
                    throw new Exception("Cliente não informado!");

                var contaContabilAdiantamentoDeCliente =
                    repositorio
                        .ContasContabeis
                        .ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES");

                if (contaContabilAdiantamentoDeCliente == null)
                    throw new Exception("Conta contábil de adiantamentos de clientes não encontrada!");

                // IdVinculo carries the grain contract id when present, and TipoDeVinculo is
                // filled only in that case.
                var partidaCredito = new LancamentoContabilBO.Partida
                {
                    IdClienteFornecedor = IdClienteFornecedor,
                    IdContaContabil = contaContabilAdiantamentoDeCliente.Id,
                    IdVinculo = IdContratoDeVendaDeGraos,
                    TipoDeVinculo = IdContratoDeVendaDeGraos != null ? "Contrato de venda de grãos" : null,
                    ValorCredito = Valor
                };

                lancamentoContabil.AdicionaPartida(partidaCredito);

                return lancamentoContabil;
            }

            return IsAdiantamentoDeCliente
                ? contabilizaAdiantamentoDeCliente()
                : contabiliza();
        }

        /// <summary>
        /// Turns an accounting entry into an IRPF entry. The inner routine is chosen at the bottom
        /// by the transfer and Origem. Each routine ends by adjusting credits and debits to the
        /// IRPF Valor, removing zero partidas and consolidating. A null return means no IRPF entry
        /// applies or required data was missing.
        /// </summary>
        public LancamentoIRPFBO ContabilizaIRPF(LancamentoContabilBO lancamentoContabil)
        {
            // Copies every partida of the accounting entry one to one, replacing the contabil
            // account with its IdContaIRPF. Value throws when a contabil account has no IRPF
            // account.
            LancamentoIRPFBO contabilizaTransferenciaDestino()
            {
                var lancamentoIRPF = new LancamentoIRPFBO(repositorio)
                {
                    DataReferencia = lancamentoContabil.DataReferencia.Value,
                    Historico = lancamentoContabil.Historico,
                    IdEmpresa = lancamentoContabil.IdEmpresa,
                    IdOrigem = lancamentoContabil.Id,
                    NumeroDocumento = lancamentoContabil.NumeroDocumento,
                    Valor = lancamentoContabil.Valor.Value
                };

                foreach (var partidaProvisao in lancamentoContabil.Partidas)
                {
                    var contaContabil = repositorio.ContasContabeis.ConsultaConta(partidaProvisao.IdContaContabil);
                    var partida = new LancamentoIRPFBO.Partida
                    {
                        Historico = partidaProvisao.Historico,
                        IdClienteFornecedor =
                            (IsEntrada && partidaProvisao.IsCredito) || (IsSaida && partidaProvisao.IsDebito)
                                ? IdClienteFornecedor
                                : (int?) null,
                        IdContaIRPF = contaContabil.IdContaIRPF.Value,
                        IdImovelRural = partidaProvisao.IdImovelRural,
                        IdLancamentoProvisao = lancamentoContabil.Id,
                        IdPartidaProvisao = partidaProvisao.Id,
                        ValorDebito = partidaProvisao.ValorDebito,
                        ValorCredito = partidaProvisao.ValorCredito
                    };

                    lancamentoIRPF.AdicionaPartida(partida);
                }

                lancamentoIRPF.AjustaCreditos(lancamentoIRPF.Valor);
                lancamentoIRPF.AjustaDebitos(lancamentoIRPF.Valor);
                lancamentoIRPF.RemovePartidasZeradas();
                lancamentoIRPF.ConsolidaPartidas();

                return lancamentoIRPF;
            }

            // Spreads a title payment over the debits of the contas a pagar it settled. It then
            // adds complementary debits from the entry, any negative exchange variation and the
            // bank credit.
            LancamentoIRPFBO contabilizaPagamentoDeTitulo()
            {
                var pagamentos = repositorio.PagamentosDeTitulos.ListaPagamentosDaMovimentacao(Id);
                var idsContasAPagar = pagamentos.Select(p => p.IdContaAPagar).Distinct();
                var debitosDeContasAPagar = repositorio.DebitosDeContasAPagar.ListaDebitosDeContasAPagar(idsContasAPagar.ToList());
                var debitosDeContasAPagarPorConta = debitosDeContasAPagar.ToLookup(p => p.IdContaAPagar);
                // The predominant property is the IdImovelRural of the largest debit that has one.
                // For debits 500 (none), 300 (property 7) and 200 (property 9), this gives 7.
                var idImovelRuralPreDominanteEmContasAPagar = debitosDeContasAPagar
                    .OrderByDescending(d => d.Valor)
                    .FirstOrDefault(d => d.IdImovelRural.HasValue)?.IdImovelRural;
                // IRPF Valor is the entry value less all payment discounts: 1000 with 50 of
                // discounts gives 950.
                var valorDeDescontosEmPagamentos = pagamentos.Sum(p => p.ValorDosDescontos);

                var lancamentoIRPF = new LancamentoIRPFBO(repositorio)
                {
                    DataReferencia = lancamentoContabil.DataReferencia.Value,
                    Historico = lancamentoContabil.Historico,
                    IdEmpresa = lancamentoContabil.IdEmpresa,
                    IdOrigem = lancamentoContabil.Id,
                    NumeroDocumento = debitosDeContasAPagar.Any()
                        ? debitosDeContasAPagar.Select(d => d.NumeroDocumento).Distinct().ToSeparatedString().Truncate(50)
                        : null,
                    Valor = lancamentoContabil.Valor.Value - valorDeDescontosEmPagamentos
                };

                // If even one payment lacks a financing contract, every payment is spread over its
                // contas a pagar debits. When all have contracts, the entry's own debits that
                // carry a client are used instead.
                if (pagamentos.Any(p => !p.IdContratoDeFinanciamento.HasValue))
                {
                    foreach (var pagamento in pagamentos)
                    {
                        // Debits whose value equals the payment's discount are excluded from the
                        // split.
                        var debitos = debitosDeContasAPagarPorConta[pagamento.IdContaAPagar]
                            .Where(d => d.Valor != pagamento.ValorDosDescontos)
                            .ToList();
                        var valorTotal = debitos.Sum(p => p.Valor);

                        foreach (var debito in debitos)
                        {
                            var partida = new LancamentoIRPFBO.Partida
                            {
                                Historico = debito.Historico,
                                IdClienteFornecedor = pagamento.IdFornecedor,
                                IdContaIRPF = repositorio.ContasContabeis.ConsultaConta(debito.IdContaContabil)
                                    .IdContaIRPF.Value,
                                IdImovelRural = debito.IdImovelRural,
                                IdLancamentoProvisao = debito.IdLancamento,
                                IdPartidaProvisao = debito.IdPartida,
                                ValorDebito = decimal.Round(debito.Valor / valorTotal *
                                              (pagamento.ValorPrincipal - pagamento.ValorDosDescontos), 2)
                            };

                            lancamentoIRPF.AdicionaPartida(partida);
                        }
                    }
                }
                else if (lancamentoContabil.Debitos.Any(d => d.IdClienteFornecedor > 0))
                {
                    foreach (var debito in lancamentoContabil.Debitos.Where(d => d.IdClienteFornecedor > 0).ToList())
                    {
                        var partida = new LancamentoIRPFBO.Partida
                        {
                            HistoricoComplementar = debito.ContaContabil.ContaIrpf?.Nome.ToUpper(),
                            IdClienteFornecedor = debito.IdClienteFornecedor,
                            IdContaIRPF = debito.ContaContabil.IdContaIRPF.GetValueOrDefault(),
                            IdImovelRural = debito.IdImovelRural,
                            IdLancamentoProvisao = debito.IdLancamento,
                            IdPartidaProvisao = debito.Id,
                            ValorDebito = debito.ValorDebito
                        };

                        lancamentoIRPF.AdicionaPartida(partida);
                    }
                }

                // Entry debits without a client are added with the movement's own client. When
                // they have no property of their own, they fall back to the predominant property.
                var debitosComplementares = lancamentoContabil.Partidas
                    .Where(p => p.ValorDebito.HasValue && p.IdClienteFornecedor.GetValueOrDefault() == 0)
                    .ToList();

                if (debitosComplementares.Any())
                {
                    foreach (var debitoComplementar in debitosComplementares)
                    {
                        var partida = new LancamentoIRPFBO.Partida
                        {
                            HistoricoComplementar = debitoComplementar.ContaContabil.ContaIrpf.Nome.ToUpper(),
                            IdClienteFornecedor = IdClienteFornecedor,
                            IdContaIRPF = debitoComplementar.ContaContabil.IdContaIRPF.Value,
                            IdImovelRural = debitoComplementar.IdImovelRural ?? idImovelRuralPreDominanteEmContasAPagar,
                            IdLancamentoProvisao = lancamentoContabil.Id,
                            IdPartidaProvisao = debitoComplementar.Id,
                            ValorDebito = debitoComplementar.ValorDebito
                        };

                        lancamentoIRPF.AdicionaPartida(partida);
                    }
                }

                // Only a negative total variation is handled. A total of -25 looks for an entry
                // credit of exactly 25 and adds it when its account maps to an IRPF account.
                var valorVariacaoCambial = pagamentos.Sum(r => r.ValorDaVariacaoCambial);
                if (valorVariacaoCambial < 0)
                {
                    valorVariacaoCambial = Math.Abs(valorVariacaoCambial);
                    var partidaVariacaoCambial =
                        lancamentoContabil.Creditos.FirstOrDefault(d => d.ValorCredito == valorVariacaoCambial);

                    if (partidaVariacaoCambial != null)
                    {
                        var contaVariacaoCambial =
                            repositorio
                                .ContasContabeis.ConsultaConta(partidaVariacaoCambial.IdContaContabil);
                        if (contaVariacaoCambial != null)
                        {
                            if (contaVariacaoCambial.IdContaIRPF != null)
                            {
                                var partida = new LancamentoIRPFBO.Partida
                                {
                                    HistoricoComplementar = contaVariacaoCambial.ContaIrpf.Nome.ToUpper(),
                                    IdClienteFornecedor = IdClienteFornecedor,
                                    IdContaIRPF = contaVariacaoCambial.IdContaIRPF.Value,
                                    IdImovelRural = partidaVariacaoCambial.IdImovelRural,
                                    IdLancamentoProvisao = lancamentoContabil.Id,
                                    IdPartidaProvisao = partidaVariacaoCambial.Id,
                                    ValorCredito = partidaVariacaoCambial.ValorCredito
                                };

                                lancamentoIRPF.AdicionaPartida(partida);
                            }
                        }
                    }
                }

                // The bank counterpart is the entry credit whose amount equals this movement's
                // Valor.
                var partidaCredito = lancamentoContabil.Creditos.FirstOrDefault(c => c.ValorCredito.HasValue && c.ValorCredito.Value == Valor);
                var partidaCreditoIRPF = new LancamentoIRPFBO.Partida
                {
                    IdContaIRPF = partidaCredito.ContaContabil.IdContaIRPF.Value,
                    IdImovelRural = partidaCredito.IdImovelRural ?? idImovelRuralPreDominanteEmContasAPagar,
                    IdLancamentoProvisao = lancamentoContabil.Id,
                    IdPartidaProvisao = partidaCredito.Id,
                    ValorCredito = partidaCredito.ValorCredito
                };

                lancamentoIRPF.AdicionaPartida(partidaCreditoIRPF);
                lancamentoIRPF.AjustaCreditos(lancamentoIRPF.Valor);
                lancamentoIRPF.AjustaDebitos(lancamentoIRPF.Valor);
                lancamentoIRPF.RemovePartidasZeradas();
                lancamentoIRPF.ConsolidaPartidas();

                return lancamentoIRPF;
            }

            // Spreads a title receipt over the credits of the contas a receber it settled. It adds
            // commercial discounts of the invoices, complementary credits, negative exchange
            // variation and invoice retentions. Retentions and discounts increase the IRPF Valor.
            LancamentoIRPFBO contabilizaRecebimentoDeTitulo()
            {
                var recebimentos = repositorio.RecebimentosDeTitulos.ListaRecebimentosDaMovimentacao(Id);
                repositorio.Associa(recebimentos);
                var idsContasAReceber = recebimentos.Select(p => p.IdContaAReceber).Distinct().ToList();
                var creditosDeContasAReceber = repositorio.CreditosDeContasAReceber.ListaCreditosDeContasAReceber(idsContasAReceber).ToList();
                var creditosDeContasAReceberPorConta = creditosDeContasAReceber.ToLookup(p => p.IdContaAReceber);
                var retencoes = repositorio.Faturas.ListaRetencoesDeMovimentacaoFinanceira(Id);
                var idImovelRuralPreDominanteEmContasAReceber = creditosDeContasAReceber
                    .OrderByDescending(c => c.Valor)
                    .FirstOrDefault(c => c.IdImovelRural.HasValue)?.IdImovelRural;

                // CarregaPool receives all contas a receber ids before the loop reads each
                // recebimento.ContaAReceber.
                repositorio.ContasAReceber.CarregaPool(idsContasAReceber);

                var valorDeDescontosEmRecebimentos = recebimentos.Sum(c => c.ValorDosDescontos);
                var lancamentoIRPF = new LancamentoIRPFBO(repositorio)
                {
                    DataReferencia = lancamentoContabil.DataReferencia.Value,
                    Historico = lancamentoContabil.Historico,
                    IdEmpresa = lancamentoContabil.IdEmpresa,
                    IdOrigem = lancamentoContabil.Id,
                    NumeroDocumento = creditosDeContasAReceber.Any()
                        ? creditosDeContasAReceber.Select(c => c.NumeroDocumento).Distinct().ToSeparatedString().Truncate(50)
                        : null,
                    Valor = lancamentoContabil.Valor.Value - valorDeDescontosEmRecebimentos
                };

                // Both dictionaries are keyed by fatura Id: one sums the gross discount share per
                // invoice, the other keeps each invoice once for the debit lookup further down.
                var valorBrutoDeDescontosComerciaisDeContasAReceber = new Dictionary<int, decimal>();
                var faturas = new Dictionary<int, FaturaBO>();

                foreach (var recebimento in recebimentos)
                {
                    var fatura = recebimento.ContaAReceber.IdFatura.HasValue
                        ? recebimento.ContaAReceber.Fatura
                        : null;

                    if (fatura != null && !faturas.ContainsKey(fatura.Id))
                        faturas.Add(fatura.Id, fatura);

                    var valorDoDescontoComercial = fatura?.ValorDescontoComercial ?? decimal.Zero;
                    // The discount share follows the receipt's part of the invoice. A discount of
                    // 100 on a net total of 2000 with principal 500 gives a coefficient of 0.25
                    // and a share of 25.00. No invoice, or a zero net total, gives 0.
                    var coeficiente = fatura == null || fatura.ValorTotalLiquido == decimal.Zero
                        ? decimal.Zero
                        : recebimento.ValorPrincipal / fatura.ValorTotalLiquido;
                    var valorBruto = decimal.Round(valorDoDescontoComercial * coeficiente, 2);

                    if (valorBruto > decimal.Zero)
                    {
                        lancamentoIRPF.Valor += valorBruto;
                        if (valorBrutoDeDescontosComerciaisDeContasAReceber.ContainsKey(fatura.Id))
                            valorBrutoDeDescontosComerciaisDeContasAReceber[fatura.Id] += valorBruto;
                        else
                            valorBrutoDeDescontosComerciaisDeContasAReceber.Add(fatura.Id, valorBruto);
                    }

                    var creditosDaConta = creditosDeContasAReceberPorConta[recebimento.IdContaAReceber].ToList();
                    var valorTotal = creditosDaConta.Sum(p => p.Valor);

                    foreach (var credito in creditosDaConta)
                    {
                        var contaContabil = repositorio.ContasContabeis.ConsultaConta(credito.IdContaContabil);
                        // Each credit gets its proportion of principal minus discounts times
                        // CoeficienteDeRetencao, plus the full discount share. With credits 700
                        // and 300, principal 500, no discount, coefficient 1 and share 25, this
                        // gives 375.00 and 175.00.
                        var proporcao = credito.Valor / valorTotal;
                        var partida = new LancamentoIRPFBO.Partida
                        {
                            Historico = credito.Historico,
                            IdClienteFornecedor = recebimento.ContaAReceber.IdCliente,
                            IdContaIRPF = contaContabil.IdContaIRPF.Value,
                            IdImovelRural = credito.IdImovelRural,
                            IdLancamentoProvisao = credito.IdLancamento,
                            IdPartidaProvisao = credito.IdPartida,
                            ValorCredito = decimal.Round(proporcao * (recebimento.ValorPrincipal -
                                                recebimento.ValorDosDescontos) *
                                            recebimento.CoeficienteDeRetencao, 2) + valorBruto
                        };

                        lancamentoIRPF.AdicionaPartida(partida);
                    }
                }


                // Entry credits without a client are copied with the first receipt's client and
                // the first credit's property. Both of their values are carried over.
                var creditosComplementares = lancamentoContabil.Partidas
                    .Where(p => p.ValorCredito.HasValue && p.IdClienteFornecedor.GetValueOrDefault() == 0)
                    .ToList();

                if (creditosComplementares.Any())
                {
                    foreach (var creditoComplementar in creditosComplementares)
                    {
                        var contaContabil =
                            repositorio
                                .ContasContabeis.ConsultaConta(creditoComplementar.IdContaContabil);
                        var partida = new LancamentoIRPFBO.Partida
                        {
                            HistoricoComplementar = contaContabil.ContaIrpf.Nome.ToUpper(),
                            IdClienteFornecedor = recebimentos.First().ContaAReceber.IdCliente,
                            IdContaIRPF = contaContabil.IdContaIRPF.Value,
                            IdImovelRural = creditosDeContasAReceber.FirstOrDefault()?.IdImovelRural,
                            IdLancamentoProvisao = lancamentoContabil.Id,
                            IdPartidaProvisao = creditoComplementar.Id,
                            ValorDebito = creditoComplementar.ValorDebito,
                            ValorCredito = creditoComplementar.ValorCredito
                        };

                        lancamentoIRPF.AdicionaPartida(partida);
                    }
                }

                // The entry debit equal to this movement's Valor becomes the bank-side debit.
                var debitoDeDescontosComerciais = lancamentoContabil.Debitos.FirstOrDefault(d => d.ValorDebito == Valor);
                var contaDeDescontosComerciais = repositorio
                        .ContasContabeis.ConsultaConta(debitoDeDescontosComerciais.IdContaContabil);
                var partidaDebitoDeDescontosComerciais = new LancamentoIRPFBO.Partida
                {
                    IdContaIRPF = contaDeDescontosComerciais.IdContaIRPF.Value,
                    IdImovelRural = debitoDeDescontosComerciais.IdImovelRural,
                    IdLancamentoProvisao = lancamentoContabil.Id,
                    IdPartidaProvisao = debitoDeDescontosComerciais.Id,
                    ValorDebito = debitoDeDescontosComerciais.ValorDebito
                };

                lancamentoIRPF.AdicionaPartida(partidaDebitoDeDescontosComerciais);

                // For each invoice with a gross discount share, the invoice's own entry is
                // searched for the debit equal to its ValorDescontoComercial. The accumulated
                // share is then debited to that account. The step is skipped silently when the
                // entry, the debit or the IRPF account is missing.
                foreach (var kvp in valorBrutoDeDescontosComerciaisDeContasAReceber)
                {
                    if (faturas.ContainsKey(kvp.Key))
                    {
                        var fatura = faturas[kvp.Key];

                        if (fatura.LancamentoContabil != null)
                        {
                            var debitoDeDescontosComerciaisDaFatura = 
                                     fatura.LancamentoContabil.Debitos
                                     .FirstOrDefault(d => d.ValorDebito == fatura.ValorDescontoComercial);
                            
                            if (debitoDeDescontosComerciaisDaFatura != null)
                            {
                                if (debitoDeDescontosComerciaisDaFatura.ContaContabil.IdContaIRPF != null)
                                {
                                    var partida = new LancamentoIRPFBO.Partida()
                                    {
                                        IdContaIRPF = debitoDeDescontosComerciaisDaFatura.ContaContabil.IdContaIRPF.Value,
                                        IdImovelRural = debitoDeDescontosComerciaisDaFatura.IdImovelRural ??
                                                        idImovelRuralPreDominanteEmContasAReceber,
                                        IdLancamentoProvisao = lancamentoContabil.Id,
                                        IdPartidaProvisao = debitoDeDescontosComerciaisDaFatura.Id,
                                        ValorDebito = kvp.Value
                                    };
                                    lancamentoIRPF.AdicionaPartida(partida);
                                }
                            }
                        }
                    }
                }

                // Mirrors the payment routine but on the debit side: a total of -25 looks for an
                // entry debit of 25.
                var valorVariacaoCambial = recebimentos.Sum(r => r.ValorDaVariacaoCambial);
                if (valorVariacaoCambial < 0)
                {
                    valorVariacaoCambial = Math.Abs(valorVariacaoCambial);
                    var partidaVariacaoCambial =
                        lancamentoContabil.Debitos.FirstOrDefault(d => d.ValorDebito == valorVariacaoCambial);

                    if (partidaVariacaoCambial != null)
                    {
                        var contaVariacaoCambial =
                            repositorio
                                .ContasContabeis.ConsultaConta(partidaVariacaoCambial.IdContaContabil);
                        if (contaVariacaoCambial != null)
                        {
                            if (contaVariacaoCambial.IdContaIRPF != null)
                            {
                                var partida = new LancamentoIRPFBO.Partida
                                {
                                    HistoricoComplementar = contaVariacaoCambial.ContaIrpf.Nome.ToUpper(),
                                    IdClienteFornecedor = recebimentos.First().ContaAReceber.IdCliente,
                                    IdContaIRPF = contaVariacaoCambial.IdContaIRPF.Value,
                                    IdImovelRural = partidaVariacaoCambial.IdImovelRural,
                                    IdLancamentoProvisao = lancamentoContabil.Id,
                                    IdPartidaProvisao = partidaVariacaoCambial.Id,
                                    ValorDebito = partidaVariacaoCambial.ValorDebito
                                };

                                lancamentoIRPF.AdicionaPartida(partida);
                            }
                        }
                    }
                }

                // Retentions are grouped by invoice and applied per receipt. Receipts whose conta
                // a receber has no invoice are skipped.
                var retencoesPorConta = retencoes.ToLookup(r => r.IdFatura);

                foreach (var recebimento in recebimentos)
                {
                    if (!recebimento.ContaAReceber.IdFatura.HasValue)
                        continue;

                    var retencoesDaConta = retencoesPorConta[recebimento.ContaAReceber.IdFatura.Value].ToList();

                    foreach (var retencao in retencoesDaConta)
                    {
                        var contaRetencao = repositorio.ContasContabeis.ConsultaConta(retencao.IdContaContabil);
                        var partida = new LancamentoIRPFBO.Partida
                        {
                            HistoricoComplementar = "RETENÇÃO " + retencao.NomeDoDesconto.ToUpper(),
                            IdClienteFornecedor = recebimento.ContaAReceber.IdCliente,
                            IdContaIRPF = contaRetencao.IdContaIRPF.Value,
                            IdImovelRural = lancamentoIRPF.Creditos.First().IdImovelRural,
                            IdLancamentoProvisao = 0,
                            IdPartidaProvisao = 0,
                            ValorDebito = decimal.Round(recebimento.ValorPrincipal /
                                                        recebimento.ContaAReceber.ValorPrincipal *
                                                        (recebimento.ContaAReceber.ValorPrincipal /
                                                         recebimento.ContaAReceber.Fatura.ValorTotalLiquido) *
                                                        retencao.ValorDaRetencao, 2)
                        };

                        lancamentoIRPF.AdicionaPartida(partida);
                        lancamentoIRPF.Valor += partida.ValorDebito.Value;
                    }
                }

                lancamentoIRPF.AjustaCreditos(lancamentoIRPF.Valor);
                lancamentoIRPF.AjustaDebitos(lancamentoIRPF.Valor);
                lancamentoIRPF.RemovePartidasZeradas();
                lancamentoIRPF.ConsolidaPartidas();

                return lancamentoIRPF;
            }

            // Handles the payment of a card bill through a transfer. It gathers every payment due
            // on the card account on the same date and splits this movement's Valor over their
            // debits by one common coefficient. Inflows return null.
            LancamentoIRPFBO contabilizaPagamentoDePagamentoDeCartaoDeCredito()
            {
                if (IsEntrada)
                    return null;

                var idContaDeDestino = Transferencia.IdContaDeDestino;
                // The due date keeps the year and month of DataVencimento and takes the card
                // account's DiaDeVencimento as the day. A null day, or a day beyond the month's
                // length, throws.
                var vencimento =
                    new DateTime(DataVencimento.Year, DataVencimento.Month,
                        Transferencia.ContaDeDestino.DiaDeVencimento.Value);
                var movimentacoesAPagarVencimentoIgual =
                    repositorio
                        .MovimentacoesFinanceiras.ListaPagamentosDaContaEVencimento(idContaDeDestino, vencimento)
                        .ToList();

                repositorio.Associa(movimentacoesAPagarVencimentoIgual);

                // The due payments are split by Origem: empty means a plain paid movement, plus
                // advances and title payments. Other origins are ignored.
                var faturasPagasNoMesDoVencimento = movimentacoesAPagarVencimentoIgual
                    .Where(p => string.IsNullOrEmpty(p.Origem))
                    .ToList();

                var aPagarAdto = movimentacoesAPagarVencimentoIgual
                    .Where(p => p.Origem == "Adiantamento")
                    .ToList();

                var movimentacoesPagarTitulo = movimentacoesAPagarVencimentoIgual
                    .Where(p => p.Origem == "Contas a pagar")
                    .ToList();

                var idsFaturasPagas = faturasPagasNoMesDoVencimento.Select(p => p.Id).ToList();

                // Entries are keyed by IdOrigem; ToDictionary throws if two entries share one.
                var lancamentosDasMovimentacoes = repositorio.LancamentosContabeis
                    .Lista("MovimentacaoFinanceira", idsFaturasPagas)
                    .ToDictionary(l => l.IdOrigem);

                repositorio.Associa(lancamentosDasMovimentacoes.Values);

                var idsMovimentacoes = aPagarAdto.Select(p => p.Id).ToList();
                // The advance query runs only when there are ids, and an empty list is used
                // otherwise.
                var adtos = idsMovimentacoes.Any()
                    ? repositorio.AdiantamentosAFornecedores.ListaAdiantamentosVinculadosAMovimentacoesFinanceiras(idsMovimentacoes)
                    : new List<AdiantamentoAFornecedorBO>();

                repositorio.Associa(adtos);

                var idsAdtos = adtos.Select(a => a.Id).ToList();
                var lancamentosDosAdts = repositorio.LancamentosContabeis
                    .Lista("Adiantamento", idsAdtos)
                    .ToDictionary(l => l.IdOrigem);

                repositorio.Associa(lancamentosDosAdts.Values);

                var idsMovimentacoesTitulos = movimentacoesPagarTitulo.Select(p => p.Id).ToList();
                var pagamentosDesteLote = repositorio.PagamentosDeTitulos
                    .ListaPagamentosDasMovimentacoes(idsMovimentacoesTitulos);

                repositorio.Associa(pagamentosDesteLote);

                var idsContasAPagar = pagamentosDesteLote.Select(p => p.IdContaAPagar).Distinct().ToList();
                var debitosDeContasAPagar = repositorio.DebitosDeContasAPagar.ListaDebitosDeContasAPagar(idsContasAPagar);
                var debitosDeContasAPagarPorConta = debitosDeContasAPagar.ToLookup(p => p.IdContaAPagar);
                var idImovelRuralPreDominanteEmContasAPagar = debitosDeContasAPagar
                    .OrderByDescending(d => d.Valor)
                    .FirstOrDefault(d => d.IdImovelRural.HasValue)?.IdImovelRural;

                var numerosDocumentosDasFaturas = faturasPagasNoMesDoVencimento
                    .Select(p => p.NumeroDoDocumento)
                    .Distinct()
                    .ToList();

                var numerosDocumentosDosDebitos = debitosDeContasAPagar
                    .Select(d => d.NumeroDocumento);

                // Union removes duplicate document numbers across both sources.
                var numerosDosDocumentos = numerosDocumentosDasFaturas
                    .Union(numerosDocumentosDosDebitos);

                var lancamentoIRPF = new LancamentoIRPFBO(repositorio)
                {
                    DataReferencia = lancamentoContabil.DataReferencia.Value,
                    Historico = lancamentoContabil.Historico,
                    IdEmpresa = lancamentoContabil.IdEmpresa,
                    IdOrigem = lancamentoContabil.Id,
                    NumeroDocumento = numerosDosDocumentos.ToSeparatedString().Truncate(50),
                    Valor = lancamentoContabil.Valor.Value,
                    Repositorio = repositorio
                };

                // Ratio of this payment to everything due on that date. Valor 300 against
                // 600+200+200 gives 0.3. A zero total throws on division.
                var coeficienteDeRateio = Valor / (faturasPagasNoMesDoVencimento.Sum(p => p.Valor) +
                                                   adtos.Sum(a => a.Valor) +
                                                   movimentacoesPagarTitulo.Sum(p => p.Valor));

                foreach (var faturaPaga in faturasPagasNoMesDoVencimento)
                {
                    // A paid movement without its entry makes the whole routine return null,
                    // discarding partidas already added.
                    if (!lancamentosDasMovimentacoes.ContainsKey(faturaPaga.Id))
                        return null;

                    foreach (var debitoDoPagamento in lancamentosDasMovimentacoes[faturaPaga.Id].Debitos)
                    {
                        var partida = new LancamentoIRPFBO.Partida
                        {
                            HistoricoComplementar = debitoDoPagamento.ContaContabil.ContaIrpf?.Nome?.ToUpper(),
                            IdClienteFornecedor = faturaPaga.IdClienteFornecedor,
                            IdContaIRPF = debitoDoPagamento.ContaContabil.IdContaIRPF.Value,
                            IdImovelRural = debitoDoPagamento.IdImovelRural,
                            IdLancamentoProvisao = lancamentoContabil.Id,
                            IdPartidaProvisao = debitoDoPagamento.Id,
                            ValorDebito =
                                decimal.Round(debitoDoPagamento.ValorDebito.GetValueOrDefault() * coeficienteDeRateio, 2)
                        };

                        lancamentoIRPF.AdicionaPartida(partida);
                    }
                }

                foreach (var adto in adtos)
                {
                    // Same rule for advances: one missing entry gives null. The client comes from
                    // the advance account's IdTitular.
                    if (!lancamentosDosAdts.ContainsKey(adto.Id))
                        return null;

                    foreach (var debitoDoPagamento in lancamentosDosAdts[adto.Id].Debitos)
                    {
                        var partida = new LancamentoIRPFBO.Partida
                        {
                            HistoricoComplementar = debitoDoPagamento.ContaContabil.ContaIrpf?.Nome?.ToUpper(),
                            IdClienteFornecedor = adto.ContaDeAdiantamento.IdTitular,
                            IdContaIRPF = debitoDoPagamento.ContaContabil.IdContaIRPF.Value,
                            IdImovelRural = debitoDoPagamento.IdImovelRural,
                            IdLancamentoProvisao = lancamentoContabil.Id,
                            IdPartidaProvisao = debitoDoPagamento.Id,
                            ValorDebito =
                                decimal.Round(debitoDoPagamento.ValorDebito.GetValueOrDefault() * coeficienteDeRateio, 2)
                        };
                        lancamentoIRPF.AdicionaPartida(partida);
                    }
                }

                foreach (var pagamento in pagamentosDesteLote)
                {
                    var debitosDaConta = debitosDeContasAPagarPorConta[pagamento.IdContaAPagar].ToList();
                    var valorTotal = debitosDaConta.Sum(p => p.Valor);

                    foreach (var debito in debitosDaConta)
                    {
                        var contaContabil = repositorio.ContasContabeis.ConsultaConta(debito.IdContaContabil);
                        contaContabil.Repositorio = repositorio;

                        var partida = new LancamentoIRPFBO.Partida
                        {
                            HistoricoComplementar = contaContabil.ContaIrpf?.Nome?.ToUpper(),
                            IdClienteFornecedor = pagamento.IdFornecedor,
                            IdContaIRPF = contaContabil.IdContaIRPF.Value,
                            IdImovelRural = debito.IdImovelRural,
                            IdLancamentoProvisao = debito.IdLancamento,
                            IdPartidaProvisao = debito.IdPartida,
                            ValorDebito = decimal.Round(debito.Valor / valorTotal * pagamento.ValorPrincipal * coeficienteDeRateio, 2)
                        };

                        lancamentoIRPF.AdicionaPartida(partida);
                    }
                }

                // Leftover entry partidas are copied with the first payment's supplier and the
                // predominant property. This skips the debit equal to the entry value, any partida
                // with a client and the credit equal to this movement's Valor.
                foreach (var partidaNaoAssociada in lancamentoContabil.Partidas)
                {
                    if (partidaNaoAssociada.ValorDebito == lancamentoContabil.Valor ||
                        partidaNaoAssociada.IdClienteFornecedor.GetValueOrDefault() != 0 ||
                        partidaNaoAssociada.ValorCredito == Valor)
                        continue;

                    var partida = new LancamentoIRPFBO.Partida
                    {
                        HistoricoComplementar = partidaNaoAssociada.ContaContabil.ContaIrpf?.Nome?.ToUpper(),
                        IdClienteFornecedor = pagamentosDesteLote.FirstOrDefault()?.IdFornecedor,
                        IdContaIRPF = partidaNaoAssociada.ContaContabil.IdContaIRPF.Value,
                        IdImovelRural = idImovelRuralPreDominanteEmContasAPagar,
                        IdLancamentoProvisao = lancamentoContabil.Id,
                        IdPartidaProvisao = partidaNaoAssociada.Id,
                        ValorDebito = partidaNaoAssociada.ValorDebito,
                        ValorCredito = partidaNaoAssociada.ValorCredito
                    };

                    lancamentoIRPF.AdicionaPartida(partida);
                }

                var partidaCredito =
                    lancamentoContabil.Creditos.FirstOrDefault(c => c.ValorCredito.HasValue && c.ValorCredito.Value == Valor);
                var partidaCreditoIRPF = new LancamentoIRPFBO.Partida
                {
                    IdContaIRPF = partidaCredito.ContaContabil.IdContaIRPF.Value,
                    IdImovelRural = partidaCredito.IdImovelRural,
                    IdLancamentoProvisao = lancamentoContabil.Id,
                    IdPartidaProvisao = partidaCredito.Id,
                    ValorCredito = partidaCredito.ValorCredito
                };
                lancamentoIRPF.AdicionaPartida(partidaCreditoIRPF);
                lancamentoIRPF.AjustaCreditos(lancamentoIRPF.Valor);
                lancamentoIRPF.AjustaDebitos(lancamentoIRPF.Valor);
                lancamentoIRPF.RemovePartidasZeradas();
                lancamentoIRPF.ConsolidaPartidas();

                return lancamentoIRPF;
            }

            // Card-bill transfers are checked first; reading Transferencia may load it. Empty
            // origin and "Adiantamento" share the one-to-one copy. Any other origin yields null.
            if (IdTransferencia.HasValue && Transferencia.IsPagamentoDeCartao)
                return contabilizaPagamentoDePagamentoDeCartaoDeCredito();

            if (string.IsNullOrEmpty(Origem))
                return contabilizaTransferenciaDestino();

            if (Origem == "Adiantamento")
                return contabilizaTransferenciaDestino();
            if (Origem == "Contas a pagar")
                return contabilizaPagamentoDeTitulo();
            if (Origem == "Contas a receber")
                return contabilizaRecebimentoDeTitulo();

            return null;
        }

        /// <summary>
        /// When the linked transfer announces a new Id, it is copied into IdTransferencia, which
        /// clears the cached transfer. A sender that is not a TransferenciaEntreContasBO makes the
        /// cast yield null and the access throw.
        /// </summary>
        public void TransferenciaEntreContasChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Id")
                return;
            IdTransferencia = (sender as TransferenciaEntreContasBO).Id;
        }

        /// <summary>
        /// Returned by MoveParaOutraContaCorrente with the retargeted entry. Pagamentos is set only
        /// for "Contas a pagar" and Recebimentos only for "Contas a receber"; otherwise they stay
        /// null.
        /// </summary>
        public class ResultadoDeMovimentacaoParaOutraContaCorrente
        {
            public LancamentoContabilBO Lancamento { get; set; }
            public IEnumerable<PagamentoDeTituloBO> Pagamentos { get; set; }
            public IEnumerable<RecebimentoDeTituloBO> Recebimentos { get; set; }
        }
    }
}

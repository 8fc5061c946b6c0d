using System;

namespace Domain.Financeiro
{
    using System.Linq.Expressions;

    using Domain.ContabilidadeGerencial;
    using Domain.IRPF;
    using Infra.TypeExtension;

    /// <summary>
    /// Representa uma movimentação de débito em uma conta bancária correspondente a liquidação de uma ou mais contas a pagar.
    /// </summary>
    public class PagamentoDeTituloBO : BasicBO
    {
        #region Campos
        /// <summary>
        /// Cached supplier filled lazily by Fornecedor. Null means not loaded yet. IdFornecedor
        /// clears it whenever the id changes.
        /// </summary>
        private ClienteFornecedorBO _fornecedor;
        private System.Collections.Generic.List<int> _numerosDosDocumentosDeOrigem;
        private int _idContaAPagar;
        private DateTime _dataPagamento;
        private DateTime _dataVencimento;
        private int? _idContaCorrente;
        private string _formaPagamento;
        private string _numeroDocumento;
        private string _numeroCheque;
        private string _numeroComprovante;
        private string _numeroParcela;
        private int? _idMovimentacaoFinanceira;
        private int? _idAdiantamento;
        private int _idFornecedor;
        private decimal _valorPrincipalEmMoedaEstrangeira;
        private decimal _valorDosJurosEmMoedaEstrangeira;
        private decimal _taxaDeCambio;
        private decimal _valorPrincipal;
        private decimal _valorDosJuros;
        private decimal _valorDaMulta;
        private decimal _valorDeOutrosAcrescimos;
        private decimal _valorDaVariacaoCambial;
        private decimal _valorDosDescontos;
        private decimal _valorPago;
        private decimal _valorBaixaProvisaoJuros;
        private int? _idNotificacao;
        private int? _idContratoDeFinanciamento;
        #endregion

        #region Propriedades publicas
        /// <summary>
        /// Identificador da conta a pagar referente ao documento originário do pagamento.
        /// </summary>
        public int IdContaAPagar
        {
            get { return _idContaAPagar; }
            set
            {
                // Every setter in this class stores the value and raises OnPropertyChanged only
                // when the value differs. Assigning the same value again raises no notification.
                if (_idContaAPagar != value)
                {
                    _idContaAPagar = value;
                    OnPropertyChanged(nameof(IdContaAPagar));
                }
            }
        }

        /// <summary>
        /// Data em que foi efetivado o pagamento do título.
        /// </summary>
        public DateTime DataPagamento
        {
            get { return _dataPagamento; }
            set
            {
                // DateTime.Equals compares ticks only. A value that differs just in Kind (Utc vs
                // Local) is neither stored nor notified.
                if (!DateTime.Equals(_dataPagamento, value))
                {
                    _dataPagamento = value;
                    OnPropertyChanged(nameof(DataPagamento));
                }
            }
        }

        /// <summary>
        /// Data de vencimento da conta a pagar quitada.
        /// </summary>
        public DateTime DataVencimento
        {
            get { return _dataVencimento; }
            set
            {
                if (!DateTime.Equals(_dataVencimento, value))
                {
                    _dataVencimento = value;
                    OnPropertyChanged(nameof(DataVencimento));
                }
            }
        }

        /// <summary>
        /// Identificador da conta corrente utilizada para o pagamento.
        /// </summary>
        public int? IdContaCorrente
        {
            get { return _idContaCorrente; }
            set
            {
                // Lifted nullable comparison: null and 0 differ, so assigning 0 over null stores
                // and notifies.
                if (_idContaCorrente != value)
                {
                    _idContaCorrente = value;
                    OnPropertyChanged(nameof(IdContaCorrente));
                }
            }
        }

        /// <summary>
        /// Forma utilizada para o pagamento.
        /// </summary>
        public string FormaPagamento
        {
            get { return _formaPagamento; }
            set
            {
                // Ordinal comparison is case-sensitive: "abc" to "ABC" counts as a change. Null
                // also differs from any string.
                if (!string.Equals(_formaPagamento, value, StringComparison.Ordinal))
                {
                    _formaPagamento = value;
                    OnPropertyChanged(nameof(FormaPagamento));
                }
            }
        }

        /// <summary>
        /// Número do documento quando utilizado como forma para o pagamento.
        /// </summary>
        public string NumeroDocumento
        {
            get { return _numeroDocumento; }
            set
            {
                if (!string.Equals(_numeroDocumento, value, StringComparison.Ordinal))
                {
                    _numeroDocumento = value;
                    OnPropertyChanged(nameof(NumeroDocumento));
                }
            }
        }

        /// <summary>
        /// Número do cheque quando utilizado como forma para o pagamento.
        /// </summary>
        public string NumeroCheque
        {
            get { return _numeroCheque; }
            set
            {
                if (!string.Equals(_numeroCheque, value, StringComparison.Ordinal))
                {
                    _numeroCheque = value;
                    OnPropertyChanged(nameof(NumeroCheque));
                }
            }
        }

        /// <summary>
        /// Número do comprovante quando utilizado como forma para o pagamento.
        /// </summary>
        public string NumeroComprovante
        {
            get { return _numeroComprovante; }
            set
            {
                if (!string.Equals(_numeroComprovante, value, StringComparison.Ordinal))
                {
                    _numeroComprovante = value;
                    OnPropertyChanged(nameof(NumeroComprovante));
                }
            }
        }

        /// <summary>
        /// Número da parcela quando utilizado como forma o convênio.
        /// </summary>
        public string NumeroParcela
        {
            get { return _numeroParcela; }
            set
            {
                if (!string.Equals(_numeroParcela, value, StringComparison.Ordinal))
                {
                    _numeroParcela = value;
                    OnPropertyChanged(nameof(NumeroParcela));
                }
            }
        }

        /// <summary>
        /// Identificador da movimentação financeira relacionada ao pagamento.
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
        /// Id do adiantamento utilizado na liquidação.
        /// </summary>
        public int? IdAdiantamento
        {
            get { return _idAdiantamento; }
            set
            {
                if (_idAdiantamento != value)
                {
                    _idAdiantamento = value;
                    OnPropertyChanged(nameof(IdAdiantamento));
                }
            }
        }

        /// <summary>
        /// Identificador do fornecedor de origem dos títulos.
        /// </summary>
        public int IdFornecedor
        {
            get { return _idFornecedor; }
            set
            {
                if (_idFornecedor != value)
                {
                    _idFornecedor = value;
                    // Dropping the cache makes the next Fornecedor read fetch the supplier for the
                    // new id instead of returning the old one.
                    _fornecedor = null;
                    // Fornecedor is announced before IdFornecedor. Handlers of either already see
                    // the new id and an empty cache.
                    OnPropertyChanged(nameof(Fornecedor));
                    OnPropertyChanged(nameof(IdFornecedor));
                }
            }
        }

        /// <summary>
        /// Valor do principal da conta a pagar em moeda estrangeira.
        /// </summary>
        public decimal ValorPrincipalEmMoedaEstrangeira
        {
            get { return _valorPrincipalEmMoedaEstrangeira; }
            set
            {
                // decimal.Equals ignores scale: 1.0m and 1.00m are equal, so that assignment keeps
                // the old value with its old scale.
                if (!decimal.Equals(_valorPrincipalEmMoedaEstrangeira, value))
                {
                    _valorPrincipalEmMoedaEstrangeira = value;
                    OnPropertyChanged(nameof(ValorPrincipalEmMoedaEstrangeira));
                }
            }
        }

        /// <summary>
        /// Valor dos juros da conta a pagar em moeda estrangeira.
        /// </summary>
        public decimal ValorDosJurosEmMoedaEstrangeira
        {
            get { return _valorDosJurosEmMoedaEstrangeira; }
            set
            {
                if (!decimal.Equals(_valorDosJurosEmMoedaEstrangeira, value))
                {
                    _valorDosJurosEmMoedaEstrangeira = value;
                    OnPropertyChanged(nameof(ValorDosJurosEmMoedaEstrangeira));
                }
            }
        }

        /// <summary>
        /// Taxa de câmbio para a conversão do valor em moeda estrangeira para a moeda da empresa.
        /// </summary>
        public decimal TaxaDeCambio
        {
            get { return _taxaDeCambio; }
            set
            {
                // Changing the rate recalculates nothing. ValorPrincipal and the other
                // company-currency amounts are set independently.
                if (!decimal.Equals(_taxaDeCambio, value))
                {
                    _taxaDeCambio = value;
                    OnPropertyChanged(nameof(TaxaDeCambio));
                }
            }
        }

        /// <summary>
        /// Valor do principal da conta a pagar.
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
        /// Valor dos juros da conta a pagar.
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
        /// Valor da multa da conta a pagar.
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
        /// Valor de outros acréscimos da conta a pagar.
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
        /// Valor referente a variação cambial da conta a pagar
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
        /// Valor dos descontos da conta a pagar.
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
        /// Valor que foi debitado em conta corrente.
        /// </summary>
        public decimal ValorPago
        {
            get { return _valorPago; }
            set
            {
                if (!decimal.Equals(_valorPago, value))
                {
                    _valorPago = value;
                    OnPropertyChanged(nameof(ValorPago));
                }
            }
        }

        /// <summary>
        /// Valor que foi baixado de Provisão de Juros.
        /// </summary>
        public decimal ValorBaixaProvisaoJuros
        {
            get { return _valorBaixaProvisaoJuros; }
            set
            {
                if (!decimal.Equals(_valorBaixaProvisaoJuros, value))
                {
                    _valorBaixaProvisaoJuros = value;
                    OnPropertyChanged(nameof(ValorBaixaProvisaoJuros));
                }
            }
        }

        /// <summary>
        /// Identificador da notificação de transferência entre contas correntes, referente a conta de origem da transferência.
        /// </summary>
        public int? IdNotificacao
        {
            get { return _idNotificacao; }
            set
            {
                if (_idNotificacao != value)
                {
                    _idNotificacao = value;
                    OnPropertyChanged(nameof(IdNotificacao));
                }
            }
        }

        /// <summary>
        /// Chave do contrato de financiamento
        /// </summary>
        public int? IdContratoDeFinanciamento
        {
            get { return _idContratoDeFinanciamento; }
            set
            {
                if (_idContratoDeFinanciamento != value)
                {
                    _idContratoDeFinanciamento = value;
                    OnPropertyChanged(nameof(IdContratoDeFinanciamento));
                }
            }
        }

        /// <summary>
        /// Fornecedor de origem das contas a pagar.
        /// </summary>
        public ClienteFornecedorBO Fornecedor
        {
            get
            {
                // Once loaded, the supplier is returned without querying the repository again.
                if (_fornecedor != null)
                    return _fornecedor;

                // Needs repositorio before the first read; in this class only the second
                // constructor assigns it. IdFornecedor is 0 until set, so an unset id queries
                // supplier 0.
                _fornecedor = repositorio.ClientesFornecedores.Consulta(IdFornecedor);

                // A failed lookup is not cached. Every later read queries again and throws again
                // until the id changes or the record exists.
                if (_fornecedor == null)
                    throw new Exception("Fornecedor não encontrado!");

                // A repository the supplier already carries is kept. This one is assigned only
                // when it has none.
                _fornecedor.Repositorio = _fornecedor.Repositorio ?? repositorio;
                return _fornecedor;
            }
        }
        #endregion

        #region Construtores
        /// <summary>
        /// Does not assign repositorio here. Fornecedor and Salva both depend on it.
        /// </summary>
        public PagamentoDeTituloBO() { }

        /// <summary>
        /// Use this constructor when the payment must load its supplier or save itself.
        /// </summary>
        public PagamentoDeTituloBO(Domain.interfaces.IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }
        #endregion

        #region Métodos
        /// <summary>
        /// SalvaPagamento always runs first. With submitChanges false nothing is committed here;
        /// the caller must call SubmitChanges later, for example after saving several payments.
        /// </summary>
        public void Salva(bool submitChanges)
        {
            repositorio.PagamentosDeTitulos.SalvaPagamento(this);
            if (submitChanges)
                repositorio.SubmitChanges();
        }
        #endregion
    }
}

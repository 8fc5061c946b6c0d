/*
 * Billable item with a description, due date, quantity, unit, several values and free-text
 * reference fields, plus eight related records, each held as an id and a lazily loaded object.
 * Setting an id to a new value clears its cached object and raises change notices for both
 * properties. Reading the object queries the repository once, caches the result and passes this
 * repository on when the loaded object has none. Absent ids are treated differently: Sacado,
 * Cliente, ContaDeReceita and UnidadeDeNegocio always query, even for 0, and throw when nothing is
 * found; ServicoISS, ServicoNBS and OrdemDeServico return null when their id is null; Contrato
 * returns null when its id is 0.
 */
using System;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;

namespace Domain.Servicos
{
    public class FaturavelBO : BasicBO
    {
        /// <summary>
        /// Each id/object pair works as a cache: the object field is valid only for the current id
        /// and is reset to null whenever the id setter sees a different value.
        /// </summary>
        private int idSacado;
        private ClienteFornecedorBO sacado;
        private int idCliente;
        private ClienteFornecedorBO cliente;
        private int? idServicoISS;
        private ServicoISSBO servicoISS;
        private int? idServicoNBS;
        private ServicoNbsBO servicoNBS;
        private int idContaDeReceita;
        private ContaContabilBO contaDeReceita;
        private int idUnidadeDeNegocio;
        private UnidadeDeNegocioBO unidadeDeNegocio;
        private int idContrato;
        private ContratoDeServicosBO contrato;
        private int? idOrdemDeServico;
        private OrdemDeServicoBO ordemDeServico;

        public string Origem { get; set; }
        public string Descricao { get; set; }
        public DateTime DataDeVencimento { get; set; }
        public int IdServico { get; set; }
        public decimal Quantidade { get; set; }
        public string UnidadeDeMedida { get; set; }
        /// <summary>
        /// ValorUnitario, ValorTotal, ValorAjuste and ValorTotalAjustado are independent settable
        /// values; nothing here computes one from another.
        /// </summary>
        public decimal ValorUnitario { get; set; }
        public decimal ValorTotal { get; set; }
        public decimal ValorAjuste { get; set; }
        public decimal ValorTotalAjustado { get; set; }
        public decimal? ValorMateriais { get; set; }
        public decimal? ValorServicos { get; set; }
        public string NomeDoDepartamento { get; set; }
        public string NomeDaUnidade { get; set; }
        public string NomeDoCentroDeCustos { get; set; }
        public string PlacaOuIdentificacao { get; set; }
        public string NumeroDaDotacao { get; set; }
        public string NumeroDaNotaDeEmpenho { get; set; }
        public int IdSacado
        {
            get { return idSacado; }
            set
            {
                // A same-value assignment neither clears the cache nor raises notices, so repeated
                // sets with the current id cause no reload.
                if (idSacado != value)
                {
                    idSacado = value;
                    sacado = null;
                    OnPropertyChanged(nameof(Sacado));
                    OnPropertyChanged(nameof(IdSacado));
                }
            }
        }
        public ClienteFornecedorBO Sacado
        {
            get
            {
                // Required reference: the query runs for any id, including 0, and an id with no
                // match throws. A failed lookup leaves the field null, so every later read queries
                // again.
                if (sacado == null)
                {
                    sacado = repositorio.ClientesFornecedores.Consulta(idSacado);
                    if (sacado == null)
                        throw new Exception($"Sacado {idSacado} não encontrado!");

                    sacado.Repositorio = sacado.Repositorio ?? repositorio;
                }
                return sacado;
            }
        }
        public int IdCliente
        {
            get { return idCliente; }
            set
            {
                if (idCliente != value)
                {
                    idCliente = value;
                    cliente = null;
                    OnPropertyChanged(nameof(Cliente));
                    OnPropertyChanged(nameof(IdCliente));
                }
            }
        }
        /// <summary>
        /// Cliente and Sacado are cached separately, so the same id in both causes two repository
        /// lookups.
        /// </summary>
        public ClienteFornecedorBO Cliente
        {
            get
            {
                if (cliente == null)
                {
                    cliente = repositorio.ClientesFornecedores.Consulta(idCliente);
                    if (cliente == null)
                        throw new Exception($"Cliente {idCliente} não encontrado!");

                    cliente.Repositorio = cliente.Repositorio ?? repositorio;
                }
                return cliente;
            }
        }
        /// <summary>
        /// Setting a null id counts as a change from a value, so it clears the cached ServicoISS
        /// and raises both notices.
        /// </summary>
        public int? IdServicoISS
        {
            get { return idServicoISS; }
            set
            {
                if (idServicoISS != value)
                {
                    idServicoISS = value;
                    servicoISS = null;
                    OnPropertyChanged(nameof(ServicoISS));
                    OnPropertyChanged(nameof(IdServicoISS));
                }
            }
        }
        public ServicoISSBO ServicoISS
        {
            get
            {
                // Optional reference: with no id the getter returns null without touching the
                // repository, but an id with no match still throws.
                if (servicoISS == null && idServicoISS.HasValue)
                {
                    servicoISS = repositorio.ServicosISS.ConsultaServico(idServicoISS.Value);
                    if (servicoISS == null)
                        throw new Exception($"Serviço ISS {idServicoISS} não encontrado!");

                    servicoISS.Repositorio = servicoISS.Repositorio ?? repositorio;
                }
                return servicoISS;
            }
        }
        public int? IdServicoNBS
        {
            get { return idServicoNBS; }
            set
            {
                if (idServicoNBS != value)
                {
                    idServicoNBS = value;
                    servicoNBS = null;
                    OnPropertyChanged(nameof(ServicoNBS));
                    OnPropertyChanged(nameof(IdServicoNBS));
                }
            }
        }
        public ServicoNbsBO ServicoNBS
        {
            get
            {
                // Same optional rule as ServicoISS, queried through ServicosNbs.ConsultaServico.
                // The loaded service can then load its own ClasseTributaria and SituacaoTributaria
                // through the repository passed on here.
                if (servicoNBS == null && idServicoNBS.HasValue)
                {
                    servicoNBS = repositorio.ServicosNbs.ConsultaServico(idServicoNBS.Value);
                    if (servicoNBS == null)
                        throw new Exception($"Serviço NBS {idServicoNBS} não encontrado!");

                    servicoNBS.Repositorio = servicoNBS.Repositorio ?? repositorio;
                }
                return servicoNBS;
            }
        }
        public int IdContaDeReceita
        {
            get { return idContaDeReceita; }
            set
            {
                if (idContaDeReceita != value)
                {
                    idContaDeReceita = value;
                    contaDeReceita = null;
                    OnPropertyChanged(nameof(ContaDeReceita));
                    OnPropertyChanged(nameof(IdContaDeReceita));
                }
            }
        }
        public ContaContabilBO ContaDeReceita
        {
            get
            {
                // Required reference to the revenue account in ContasContabeis. A missing account
                // throws and is retried on the next read.
                if (contaDeReceita == null)
                {
                    contaDeReceita = repositorio.ContasContabeis.ConsultaConta(idContaDeReceita);
                    if (contaDeReceita == null)
                        throw new Exception($"Conta de receita {idContaDeReceita} não encontrada!");

                    contaDeReceita.Repositorio = contaDeReceita.Repositorio ?? repositorio;
                }
                return contaDeReceita;
            }
        }
        public int IdUnidadeDeNegocio
        {
            get { return idUnidadeDeNegocio; }
            set
            {
                if (idUnidadeDeNegocio != value)
                {
                    idUnidadeDeNegocio = value;
                    unidadeDeNegocio = null;
                    OnPropertyChanged(nameof(UnidadeDeNegocio));
                    OnPropertyChanged(nameof(IdUnidadeDeNegocio));
                }
            }
        }
        public UnidadeDeNegocioBO UnidadeDeNegocio
        {
            get
            {
                // Unlike the nullable IdUnidadeDeNegocio in ClienteFornecedorBO, this id is
                // required: the lookup runs even for 0 and throws when nothing matches.
                if (unidadeDeNegocio == null)
                {
                    unidadeDeNegocio = repositorio.UnidadesDeNegocio.ConsultaUnidade(idUnidadeDeNegocio);
                    if (unidadeDeNegocio == null)
                        throw new Exception($"Unidade de negócio {idUnidadeDeNegocio} não encontrada!");

                    unidadeDeNegocio.Repositorio = unidadeDeNegocio.Repositorio ?? repositorio;
                }
                return unidadeDeNegocio;
            }
        }
        public int IdContrato
        {
            get { return idContrato; }
            set
            {
                if (idContrato != value)
                {
                    idContrato = value;
                    contrato = null;
                    OnPropertyChanged(nameof(Contrato));
                    OnPropertyChanged(nameof(IdContrato));
                }
            }
        }
        public ContratoDeServicosBO Contrato
        {
            get
            {
                // An id of 0 means no contract, so the getter returns null without a query; any
                // other id with no match throws. Example: IdContrato 0 gives null, while
                // IdContrato 5 with no record throws "Contrato 5 não encontrado!".
                if (contrato == null && idContrato != 0)
                {
                    contrato = repositorio.ContratosDeServicos.Consulta(idContrato);
                    if (contrato == null)
                        throw new Exception($"Contrato {idContrato} não encontrado!");

                    contrato.Repositorio = contrato.Repositorio ?? repositorio;
                }
                return contrato;
            }
        }
        public int? IdOrdemDeServico
        {
            get { return idOrdemDeServico; }
            set
            {
                if (idOrdemDeServico != value)
                {
                    idOrdemDeServico = value;
                    ordemDeServico = null;
                    OnPropertyChanged(nameof(OrdemDeServico));
                    OnPropertyChanged(nameof(IdOrdemDeServico));
                }
            }
        }
        public OrdemDeServicoBO OrdemDeServico
        {
            get
            {
                // Optional reference: a null IdOrdemDeServico yields null without a query. An id
                // that finds nothing throws, and the cache stays empty.
                if (ordemDeServico == null && idOrdemDeServico.HasValue)
                {
                    ordemDeServico = repositorio.OrdensDeServicos.Consulta(idOrdemDeServico.Value);
                    if (ordemDeServico == null)
                        throw new Exception($"Ordem de serviço {idOrdemDeServico} não encontrada!");

                    ordemDeServico.Repositorio = ordemDeServico.Repositorio ?? repositorio;
                }
                return ordemDeServico;
            }
        }
    }
}

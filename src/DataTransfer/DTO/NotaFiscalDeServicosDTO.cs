/*
 * Carries the data of a service invoice: the issuing company and its municipal tax settings, three
 * dates, the service and its codes, the customer's identification and address, child collections
 * for items, revenue allocations, reimbursements and taxes, and the totals. It only holds values.
 * No member computes or checks another, so whoever fills it must keep totals, item values and
 * flags consistent. Several company fields share names with EmpresaBO properties, such as
 * NaturezaTributacaoMunicipal, IncentivadorCultural and OptanteSimplesNacional.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infra.Type;

namespace DataTransfer.DTO
{
    public class NotaFiscalDeServicosDTO
    {
        public int IdEmpresa { get; set; }
        public string NomeDaEmpresa { get; set; }
        public string CnpjDaEmpresa { get; set; }
        public int? IdRegimeTributacaoMunicipal { get; set; }
        /// <summary>
        /// Plain text with no tie to NaturezaDeTributacaoMunicipalVO. Nothing here checks that it
        /// matches one of the platform's Codigo values.
        /// </summary>
        public string NaturezaTributacaoMunicipal { get; set; }
        public bool IncentivadorCultural { get; set; }
        public bool OptanteSimplesNacional { get; set; }
        public string Serie { get; set; }
        public int IdCfop { get; set; }
        /// <summary>
        /// The emission, reference and due dates are independent, and this class enforces no order
        /// among them.
        /// </summary>
        public DateTime DataDeEmissao { get; set; }
        public DateTime DataDeReferencia { get; set; }
        public DateTime DataDeVencimento { get; set; }
        public int CodigoDoIbgeDoMunicipioDePrestacao { get; set; }
        public string NomeDoMunicipioDePrestacao { get; set; }
        public int? IdServicoISS { get; set; }
        public string CodigoDoServicoISS { get; set; }
        public string CodigoMunicipalDoServico { get; set; }
        public string CodigoCnae { get; set; }
        public string DescricaoDoServicoISS { get; set; }
        /// <summary>
        /// A nested object that stays null until set. Its tax class and tax situation are further
        /// nested objects.
        /// </summary>
        public ServicoNbsDTO ServicoNbs { get; set; }
        public string ModoDeDescricaoDosServicos { get; set; }
        public string DiscriminacaoDosServicos { get; set; }
        public string DescricaoResumida { get; set; }
        public int IdCliente { get; set; }
        public string NomeDoCliente { get; set; }
        public string NomeFantasiaDoCliente { get; set; }
        /// <summary>
        /// Nothing ties this flag to whether CnpjDoCliente or CpfDoCliente is filled; both are free
        /// text.
        /// </summary>
        public bool ClientePessoaJuridica { get; set; }
        public string CnpjDoCliente { get; set; }
        public string CpfDoCliente { get; set; }
        public string InscricaoEstadualDoCliente { get; set; }
        public string InscricaoMunicipalDoCliente { get; set; }
        public string EnderecoDoCliente { get; set; }
        public string NumeroDoEnderecoDoCliente { get; set; }
        public string ComplementoDoEnderecoDoCliente { get; set; }
        public string BairroDoCliente { get; set; }
        /// <summary>
        /// Kept as text, unlike the integer Cep used in the remittance header, so leading zeros
        /// survive.
        /// </summary>
        public string CepDoCliente { get; set; }
        public string MunicipioDoCliente { get; set; }
        public int CodigoDoIbgeDoMunicipioDoCliente { get; set; }
        public string EstadoDoCliente { get; set; }
        public string EmailDoCliente { get; set; }
        public int? TpEnteGov { get; set; }
        /// <summary>
        /// BindingList raises ListChanged on add, remove and replace, which lets bound views
        /// refresh. Impostos uses the same type.
        /// </summary>
        public BindingList<Item> Itens { get; set; }
        public ExtendedBindingList<Receita> Receitas { get; set; }
        public List<Reembolso> Reembolsos { get; set; }
        public BindingList<Imposto> Impostos { get; set; }
        /// <summary>
        /// All three totals are stored, not derived. ValorTotalDosServicos is not summed from Itens
        /// here, and ValorDoReembolso is not summed from Reembolsos.
        /// </summary>
        public decimal ValorDoReembolso { get; set; }
        public decimal ValorTotalDosServicos { get; set; }
        public decimal ValorTotalDaNota { get; set; }

        /// <summary>
        /// Valor is not computed from the other fields. For example, Quantidade 2 at ValorUnitario
        /// 10.50 yields Valor 21.00 only if the builder sets it.
        /// </summary>
        public class Item
        {
            public int IdFaturavel { get; set; }
            public int? IdServico { get; set; }
            public int? IdContrato { get; set; }
            public string Descricao { get; set; }
            public decimal Quantidade { get; set; }
            public string UnidadeDeMedida { get; set; }
            public decimal ValorUnitario { get; set; }
            public decimal Valor { get; set; }
        }

        public class Receita
        {
            public int IdContaContabil { get; set; }
            public string NomeDaContaContabil { get; set; }
            public int? IdUnidadeDeNegocio { get; set; }
            public string NomeDaUnidadeDeNegocio { get; set; }
            public int? IdContrato { get; set; }
            public string NumeroDoContrato { get; set; }
            public decimal Valor { get; set; }
        }

        /// <summary>
        /// Five stored amounts; this class computes no relation among them.
        /// </summary>
        public class Reembolso
        {
            public decimal ValorMateriais { get; set; }
            public decimal ValorServicos { get; set; }
            public decimal ValorAjuste { get; set; }
            public decimal ValorDoReembolso { get; set; }
            public decimal ValorLiquido { get; set; }
        }

        /// <summary>
        /// Rates and limits for one tax. This class applies no rule between PercentagemRetencao and
        /// ValorMinimoRetencao.
        /// </summary>
        public class Imposto
        {
            public string TipoDeNota { get; set; }
            public int IdImposto { get; set; }
            public string NomeDoImposto { get; set; }
            public decimal Aliquota { get; set; }
            public decimal PercentagemRetencao { get; set; }
            public decimal ValorMinimoRetencao { get; set; }
            public decimal AliquotaFormacaoDePreco { get; set; }
        }
    }
}

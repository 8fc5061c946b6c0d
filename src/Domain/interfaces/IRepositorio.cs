/*
 * Gathers the repository interfaces of the Domain namespaces (Administracao, Compras,
 * ContabilidadeGerencial, Financeiro, Frota, Graos, Estoques, Pecuaria, PlanejamentoAgricola,
 * Racoes, Servicos, Vendas, Integracao) into one contract, next to a database name and an
 * IConfigurations object. Each repository is a read-only property typed by its own interface. A
 * caller holding an IRepositorio can reach any of them, for example repositorio.SaldosDeEstoque or
 * repositorio.RequisicoesDeCompras, with no further references. The two methods at the end act on
 * the aggregate itself rather than on one repository. SubmitChanges takes no input, and Associa
 * receives a batch of BasicBO objects.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.Compras;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.Frota;
using Domain.Graos;
using Domain.Estoques;
using Domain.Pecuaria;
using Domain.PlanejamentoAgricola;
using Domain.Racoes;
using Domain.Servicos;
using Domain.Vendas;
using Domain.Integracao;
using Infra.ADO;

namespace Domain.interfaces
{
    /// <summary>
    /// Any class implementing this interface must supply a getter for every property below and both
    /// methods, or it will not compile. Adding a repository here therefore means changing every
    /// implementation at the same time.
    /// </summary>
    public interface IRepositorio
    {
        /// <summary>
        /// Only a string getter is declared, so callers can read the name but cannot change it
        /// through this contract. Nothing here fixes its format or says whether it may be empty.
        /// </summary>
        string DatabaseName { get; }
        /// <summary>
        /// IConfigurations comes from the Infra.ADO namespace, the one using directive outside
        /// Domain and DataTransfer. Code that consumes this interface therefore also depends on
        /// that infrastructure type.
        /// </summary>
        IConfigurations Configurations { get; }

        #region Repositórios
        /// <summary>
        /// Every repository property is get-only, so consumers cannot swap a repository through
        /// this interface. Whether a getter returns the same instance on each call, or builds a new
        /// one, is left to the implementation.
        /// </summary>
        ITransferenciaEntreContasRepository TransferenciasEntreContas { get; }
        IContaCorrenteRepository ContasCorrentes { get; }
        IMovimentacaoFinanceiraRepository MovimentacoesFinanceiras { get; }
        IAnoAgricolaRepository AnosAgricolas { get; }
        IContaContabilRepository ContasContabeis { get; }
        ILancamentoContabilRepository LancamentosContabeis { get; }
        IContratoDeMutuoRepository ContratosDeMutuo { get; }

        /// <summary>
        /// PagamentosDeTitulos and PagamentosDeTitulos1 are typed by two distinct interfaces,
        /// IPagamentoDeTituloRepository and IPagamentoDeTituloRepository1. Code written against one
        /// cannot be handed the other unless a class implements both.
        /// </summary>
        IPagamentoDeTituloRepository PagamentosDeTitulos { get; }
        IPagamentoDeTituloRepository1 PagamentosDeTitulos1 { get; }
        IParametroDeSistemaRepository ParametrosDeSistema { get; }
        IEmpresaRepository Empresas { get; }
        IClienteFornecedorRepository ClientesFornecedores { get; }
        IGrauDeContaContabilRepository GrausDeContasContabeis { get; }
        IContaIRPFRepository ContasIRPF { get; }

        /// <summary>
        /// Blank lines split the properties into groups, but the groups do not follow the
        /// namespaces in the using list. The order of properties has no effect on behaviour,
        /// because interface members are bound by name.
        /// </summary>
        IAnimalRepository Animais { get; }
        IMovimentoDeRebanhoRepository MovimentosDeRebanho { get; }
        IMovimentoDeAnimalRepository MovimentosDeAnimais { get; }
        ITransferenciaDeAnimaisRepository TransferenciasDeAnimais { get; }
        ITabelaDeClassificacaoDeGraosRepository TabelasDeClassificacaoDeGraos { get; }

        IRomaneioDeEntradaRepository RomaneiosDeEntrada { get; }
        IMovimentoDeEstoqueRepository MovimentosDeEstoque { get; }
        IItemDeEstoqueRepository ItensDeEstoque { get; }
        IGrupoDeEstoqueRepository GruposDeEstoque { get; }
        ILavouraRepository Lavouras { get; }
        ILocalDeArmazenagemRepository LocaisDeArmazenagem { get; }
        ITalhaoRepository Talhoes { get; }
        IFazendaRepository Fazendas { get; }
        ICulturaRepository Culturas { get; }
        IVariedadeRepository Variedades { get; }
        /// <summary>
        /// SaldosDeEstoque exposes ISaldoDeEstoqueRepository, declared in this same namespace, so
        /// its balance queries and Valida overloads are reached as repositorio.SaldosDeEstoque.
        /// </summary>
        ISaldoDeEstoqueRepository SaldosDeEstoque { get; }
        ICentroDeCustoRepository CentrosDeCustos { get; }

        IUnidadeDeMedidaRepository UnidadesDeMedida { get; }
        IParametrosDeIntegracaoFrotasRepository ParametrosDeIntegracaoFrotas { get; }
        INotaDeDebitoRepository NotasDeDebito { get; }
        IUnidadeDeNegocioRepository UnidadesDeNegocio { get; }
        IPesagemRepository Pesagens { get; }
        INotaFiscalDeCompraRepository NotasFiscaisDeCompra { get; }
        IUsuarioRepository Usuarios { get; }
        IPermissaoPorFuncionalidadeRepository PermissoesPorFuncionalidade { get; }
        IContaAPagarRepository ContasAPagar { get; }

        IEntregaDeCompraRepository EntregasDeCompras { get; }
        IHistoricoDeHorimetroOdometroRepository HistoricosDeHorimetrosOdometros { get; }

        ILancamentoIRPFRepository LancamentosIRPF { get; }
        IRecebimentoDeTituloRepository RecebimentosDeTitulos { get; }

        IDebitoDeContaAPagarRepository DebitosDeContasAPagar { get; }
        ICreditoDeContaAReceberRepository CreditosDeContasAReceber { get; }
        IFaturaRepository Faturas { get; }
        IAdiantamentoAFornecedorRepository AdiantamentosAFornecedores { get; }
        IContratoDeFinanciamentoRepository ContratosDeFinanciamento { get; }
        /// <summary>
        /// RequisicoesDeCompras is typed by IRequisicaoDeCompraRepository from this namespace. Its
        /// lookups by id, by uid and by item ids are therefore reached through this property.
        /// </summary>
        IRequisicaoDeCompraRepository RequisicoesDeCompras { get; }
        IFaturavelRepository Faturaveis { get; }
        IOrdemDeServicoRepository OrdensDeServicos { get; }
        IOperadorRepository Operadores { get; }
        IRacaAnimalRepository RacasAnimais { get; }
        IFaixaDePrazoDePagamentoRepository FaixasDePrazosDePagamento { get; }
        IOrdemDeCompraRepository OrdensDeCompras { get; }
        IItemDeImobilizadoRepository ItensDoImobilizado { get; }
        IOperacaoAgricolaRepository OperacoesAgricolas { get; }
        INotaFiscalDeSaidaRepository NotasFiscaisDeSaida { get; }
        IConfirmacaoDeEntregaRepository ConfirmacoesDeEntrega { get; }
        IFaturaPadraoRepository FaturasPadrao { get; }
        IObrigacaoAgendadaRepository ObrigacoesAgendadas { get; }
        IObrigacaoRepository Obrigacoes { get; }
        IContratoDeServicosRepository ContratosDeServicos { get; }
        IContaDoBudgetRepository ContasDoBudget { get; }
        ISequenciaDeChequesRepository SequenciasDeCheques { get; }
        IChequeRepository Cheques { get; }
        IChequeAEmitirRepository ChequesAEmitir { get; }
        IOrcamentoRepository Orcamentos { get; }
        IBudgetRepository Budgets { get; }
        IOrdemDeServicoFrotasRepository OrdensDeServicosFrotas { get; }
        IArquivoRepository Arquivos { get; }
        IOrigemDeIntegracaoRepository OrigensDeIntegracao { get; }
        IAutorizacaoDeLancamentoForaDoPrazoRepository AutorizacoesDeLancamentoForaDoPrazo { get; }
        IFaturaDeFornecedorRepository FaturasDeFornecedores { get; }
        IApropriacaoDoBudgetRepository ApropriacoesDoBudget { get; }
        IContratoDeVendaDeGraosRepository ContratosDeVendaDeGraos { get; }
        IContaAReceberRepository ContasAReceber { get; }
        IIntegracaoOSJMKRepository IntegracoesOSJMK { get; }
        IConsumoDeRacoesDaPecuariaRepository ConsumosDeRacoesDaPecuaria { get; }
        ILocalDePecuariaRepository LocaisDePecuaria { get; }
        IEventoDeIntegracaoFrotasRepository EventosDeIntegracaoFrotas { get; }
        IAutorizacaoDePagamentoRepository AutorizacoesDePagamento { get; }
        IBancoRepository Bancos { get; }
        IAtribuicaoDeObrigacaoRepository AtribuicoesDeObrigacoes { get; }
        IUnidadeDaFederacaoRepository UnidadesDaFederacao { get; }
        IMunicipioRepository Municipios { get; }
        IExportacaoContabilRepository ExportacoesContabeis { get; }
        IExportacaoIRPFRepository ExportacoesIRPF { get; }
        IReciboRepository Recibos { get; }
        IOrdemDeCarregamentoDeRacaoRepository OrdensDeCarregamentoDeRacoes { get; }
        IBateladaDeRacaoRepository BateladasDeRacao { get; }
        IControleNotasFiscaisRepository ControlesNotasFiscais { get; }
        INotaFiscalDeServicosRepository NotasFiscaisDeServicos { get; }
        IVersaoDePermissaoPorFuncionalidadeRepository VersoesDePermissoesPorFuncionalidade { get; }
        ITransferenciaDeEstoqueRepository TransferenciasDeEstoque { get; }
        IEquivalenciaFornecedorRepository EquivalenciasFornecedores { get; }
        IRomaneioRepository Romaneios { get; }
        IAtivacaoDeCustosRepository AtivacoesDeCustos { get; }
        IClassificacaoDeProdutoRepository ClassificacoesDeProdutos { get; }
        IAnaliseDeMilhoRepository AnalisesDeMilho { get; }
        IGranjaRepository Granjas { get; }
        IFichaDeAplicacaoDeInsumosRepository FichasDeAplicacaoDeInsumos { get; }
        IFichaDeEstoqueRepository FichasDeEstoque { get; }
        IEventoRepository Eventos { get; }
        IInscricaoEstadualRepository InscricoesEstaduais { get; }
        IImpostoRepository Impostos { get; }
        IAnaliseDeSoloMacroRepository AnalisesDeSoloMacro { get; }
        IPerfilRepository Perfis { get; }
        IDocumentoEmMoedaEstrangeiraRepository DocumentosEmMoedaEstrangeira { get; }
        IInutilizacaoDeNFesRepository InutilizacoesDeNFes { get; }
        IExportacaoEFDRepository ExportacoesEFD { get; }
        IEnderecoDeEmpresaRepository EnderecosDeEmpresas { get; }
        IContabilistaRepository Contabilistas { get; }
        IAlteracaoParticipanteSpedRepository AlteracoesParticipantesSped { get; }
        IAlteracaoItemSpedRepository AlteracoesItensSped { get; }
        /// <summary>
        /// TransacoesRealizadas is typed by ITransacaoRealizadaRepository. Lookups by tela,
        /// transacao and origin id go through here.
        /// </summary>
        ITransacaoRealizadaRepository TransacoesRealizadas { get; }
        IModeloDeEmailRepository ModelosDeEmails { get; }
        IContaDeEmailRepository ContasDeEmails { get; }
        INaturezaDeOperacaoRepository NaturezasDeOperacoes { get; }
        IServicoISSRepository ServicosISS { get; }
        IServicoNbsRepository ServicosNbs { get; }
        IPesagemVacinacaoRepository PesagensVacinacoes { get; }
        ITipoDeManutencaoRepository TiposDeManutencoes { get; }
        IRegraDeManutencaoRepository RegrasDeManutencao { get; }
        IContaDeAdiantamentoRepository ContasDeAdiantamento { get; }
        IAnotacaoRepository Anotacoes { get; }
        ICfopRepository Cfops { get; }
        IImovelRuralRepository ImoveisRurais { get; }
        IEmpenhoRepository Empenhos { get; }
        IConhecimentoDeTransporteRepository ConhecimentosDeTransporte { get; }
        ICoberturaRepository Coberturas { get; }
        IInventarioDeRacoesEmGranjaRepository InventariosDeRacoesEmGranjas { get; }
        IAbastecimentoDeCombustivelRepository AbastecimentosDeCombustiveis { get; }
        IMovimentoDeImobilizadoRepository MovimentosDeImobilizado { get; }
        IResumoNFeRepository ResumosNFes { get; }
        IConciliacaoDeSaldoRepository ConciliacoesDeSaldos { get; }
        IIntegracaoDeNotaFiscalDeFornecedorRepository IntegracoesDeNotasFiscaisDeFornecedores { get; }
        IManutencaoAgendadaRepository ManutencoesAgendadas { get; }
        IFolhaDePagamentoRepository FolhasDePagamento { get; }
        IMoedaRepository Moedas { get; }
        IValorDeMoedaRepository ValoresDeMoedas { get; }
        IImportacaoDeDadosRepository ImportacoesDeDados { get; }
        IExportacaoDeDadosRepository ExportacoesDeDados { get; }
        /// <summary>
        /// Each access-permission kind (empresa, conta corrente, local de armazenagem, centro de
        /// custos, unidade de negócio, natureza de operação) has its own interface and property
        /// rather than one shared type. A new kind would need both a new repository interface and a
        /// new property here.
        /// </summary>
        IPermissaoDeAcessoAEmpresaRepository PermissoesDeAcessoAEmpresas { get; }
        IPermissaoDeAcessoAContaCorrenteRepository PermissoesDeAcessoAContasCorrentes { get; }
        IPermissaoDeAcessoALocalDeArmazenagemRepository PermissoesDeAcessoALocaisDeArmazenagem { get; }
        IPermissaoDeAcessoACentroDeCustosRepository PermissoesDeAcessoACentrosDeCustos { get; }
        IPermissaoDeAcessoAUnidadeDeNegocioRepository PermissoesDeAcessoAUnidadesDeNegocios { get; }
        IPermissaoDeAcessoANaturezaDeOperacaoRepository PermissoesDeAcessoANaturezasDeOperacoes { get; }
        IFormulaDeRacaoRepository FormulasDeRacoes { get; }
        IParametroDeFolhaDePagamentoRepository ParametrosDeFolhaDePagamento { get; }
        ICustoFabrilRacoesRepository CustosFabrisRacoes { get; }
        IEventoDeFolhaDePagamentoRepository EventosDeFolhaDePagamento { get; }
        IQuebraTecnicaRepository QuebrasTecnicas { get; }
        IReciboDeServicosRepository RecibosDeServicos { get; }
        IApontamentoDeMaoDeObraRepository ApontamentosDeMaoDeObra { get; }
        ITabelaDeCustosDeRecepcaoRepository TabelasDeCustosDeRecepcao { get; }
        ICustoDeArmazenagemRepository CustosDeArmazenagem { get; }
        IMDFeRepository MDFes { get; }
        IProprietarioDeVeiculoRepository ProprietariosDeVeiculos { get; }
        IVeiculoRepository Veiculos { get; }
        ICondutorRepository Condutores { get; }
        IPedidoDeVendaRepository PedidosDeVenda { get; }
        IJustificativaDeDiferencaDePesagemRepository JustificativasDeDiferencasDePesagens { get; }
        ILoteDeRPSRepository LotesDeRPS { get; }
        ITaxaDeAdministracaoFrotasRepository TaxasDeAdministracaoFrotas { get; }
        ILeituraFrotasRepository LeiturasFrotas { get; }
        ICategoriaDeFinanciamentoRepository CategoriasDeFinanciamento { get; }
        IModeloDeDocumentoRepository ModelosDeDocumentos { get; }
        ITributoSobreFolhaRepository TributosSobreFolha { get; }
        IBoletoBancarioRepository BoletosBancarios { get; }
        IReceitaESocialRepository ReceitasESocial { get; }
        IVersaoDeOrcamentoAgricolaRepository VersoesDeOrcamentosAgricolas { get; }
        ICustoVariavelDeLavouraRepository CustosVariaveisDeLavouras { get; }
        IPrecoDeInsumoRepository PrecosDeInsumos { get; }
        IManutencaoDeAtivoFixoRepository ManutencoesDeAtivoFixo { get; }
        ICTeRepository CTes { get; }
        IControleNsuRepository ControlesNsu { get; }
        IBeneficiamentoRepository Beneficiamentos { get; }
        IFabricacaoRepository Fabricacoes { get; }
        IRequisicaoDeMaterialRepository RequisicoesDeMateriais { get; }
        IGradeDeSensibilidadeRepository GradesDeSensibilidade { get; }
        ICategoriaDeRacaoRepository CategoriasDeRacoes { get; }
        IPlanoDiarioDeProducaoDeRacoesRepository PlanosDiariosDeProducaoDeRacoes { get; }
        IPedidoDeRacaoRepository PedidosDeRacoes { get; }
        IPrescricaoDeMedicamentosParaRacaoRepository PrescricoesDeMedicamentosParaRacoes { get; }
        IFaseDeCulturaRepository FasesDasCulturas { get; }
        IDosagemDeMedicamentosParaRacaoRepository DosagensDeMedicamentosParaRacoes { get; }
        IEventoNuntecRepository EventosNuntec { get; }
        IParametrosDeIntegracaoNuntecRepository ParametrosDeIntegracaoNuntec { get; }
        IWorkflowDeProducaoDeRacoesRepository WorkflowsDeProducaoDeRacoes { get; }
        IToleranciasPesagemIngredientesParaRacoesRepository ToleranciasPesagemIngredientesParaRacoes { get; }
        IPesagemDeIngredientesParaRacaoRepository PesagensDeIngredientesParaRacoes { get; }
        IConferenciaDePesagemDeIngredientesParaRacaoRepository ConferenciasDePesagensDeIngredientesParaRacoes { get; }
        IAprovacaoRepository Aprovacoes { get; }
        IBalancaRepository Balancas { get; }
        ITaxaReferencialRepository TaxasReferenciais { get; }
        IValorDeTaxaReferencialRepository ValoresDeTaxasReferenciais { get; }
        IVersaoDeRequisicaoDeCompraRepository VersoesDeRequisicoesDeCompras { get; }
        IGrupoDaDemonstracaoDeFluxoDeCaixaRepository GruposDaDemonstracaoDeFluxoDeCaixa { get; }
        IContaDaDemonstracaoDeFluxoDeCaixaRepository ContasDaDemonstracaoDeFluxoDeCaixa { get; }
        IMedicaoDeServicoRepository MedicoesDeServicos { get; }
        ITokenDeAutenticacaoRepository TokensDeAutenticacao { get; }
        ILoteDeEstoqueRepository LotesDeEstoque { get; }
        IPreferenciaDeColunaRepository PreferenciasDeColunas { get; }
        IFichaTecnicaPackingRepository FichasTecnicasPacking { get; }
        IOrdemDeProducaoPackingRepository OrdemDeProducaoPacking { get; }
        IPackingHouseRepository PackingHouse { get; }
        ICustoEstimadoDeProdutoAgricolaRepository CustosEstimadosDeProdutosAgricolas { get; }
        IIbsCbsRepository IbsCbs { get; }
        ISituacaoTributariaRepository SituacoesTributarias { get; }
        IClasseTributariaRepository ClassesTributarias { get; }
        IProcessoRepository Processos { get; }
        /// <summary>
        /// The reader interfaces ISaldoEmEstoquePorAnoDeBalancoReader,
        /// ISumarioDeProducaoPorMesReader and ISumarioDeVendasPorMesReader, and
        /// IUnidadeDeMedidaCache, are declared in this namespace but are not among these
        /// properties.
        /// </summary>
        ITagRepository Tags { get; }
        #endregion

        /// <summary>
        /// SubmitChanges has no parameters and no result. What it writes, and whether it covers
        /// work done through the repositories above, is defined only by the implementing class.
        /// </summary>
        void SubmitChanges();
        /// <summary>
        /// Associa accepts any IEnumerable&lt;BasicBO&gt;, so a list, an array or a deferred LINQ
        /// query can be passed. A deferred query is re-executed each time the implementation
        /// enumerates it. It returns void, so a failure can reach the caller only as an exception.
        /// </summary>
        void Associa(IEnumerable<BasicBO> bos);
    }
}

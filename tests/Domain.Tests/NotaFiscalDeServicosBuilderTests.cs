/*
 * Drives the builder for notas fiscais de serviços against a mocked repository and checks the
 * notes it returns. Some tests build a single note straight from the parameters, and others build
 * notes from a queue of billable items. The constructor sets up every lookup the builder reads.
 * Each test then changes the shared empresa, cliente, validation config, reembolso list or
 * parametros before the builder is created inside the test. xUnit creates a new class instance per
 * test, so these changes never carry into another test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.interfaces;
using Domain.Servicos;
using Domain.Vendas;
using Infra.ADO;
using Moq;
using Xunit;

namespace Domain.Tests
{
    public class NotaFiscalDeServicosBuilderTests
    {
        private readonly Mock<IRepositorio> repo = new Mock<IRepositorio>();
        /// <summary>
        /// The serie list "2,3" is expected to give serie "2". Tests set MunicipioNFSe to null to
        /// take the branch that is not the GIF platform.
        /// </summary>
        private readonly EmpresaBO empresa = new EmpresaBO { Id = 1, Nome = "Agro Ltda", NaturezaTributacaoMunicipal = "Tributada no município", SerieNFServicos = "2,3", MunicipioNFSe = "GIF", IdEnderecoDaSede = 5 };
        /// <summary>
        /// TaxaDeAdministracao 10 is the percent the consolidation test expects on the summed
        /// values: 10% of 150 gives the fee item of 15.
        /// </summary>
        private readonly ClienteFornecedorBO clienteA = new ClienteFornecedorBO { Id = 201, Nome = "Cliente A", Juridica = true, Cnpj = "12345678000195", TaxaDeAdministracao = 10, IdMunicipio = 7 };
        /// <summary>
        /// The mocks below return this config and the reembolso list by reference. A test that
        /// flips a flag here or adds a reembolso changes what the builder reads without a new
        /// setup.
        /// </summary>
        private readonly ValidacoesParaNfsEletronicaConfig validacoes = new ValidacoesParaNfsEletronicaConfig();
        private readonly List<NotaFiscalDeServicosDTO.Reembolso> reembolsos = new List<NotaFiscalDeServicosDTO.Reembolso>();
        /// <summary>
        /// Preferencias is created here because the tests set IsConsolidarNotasDoMesmoSacado on it
        /// directly.
        /// </summary>
        private readonly ParametrosParaNotasFiscaisDeServicosDTO parametros = new ParametrosParaNotasFiscaisDeServicosDTO
        {
            IdEmpresa = 1, IdServicoISS = 3, IdServicoNbs = 4, IdContaDeReceita = 10, IdUnidadeDeNegocio = 20, IdMunicipioDePrestacao = 7,
            Preferencias = new ParametrosParaNotasFiscaisDeServicosDTO.PreferenciasDTO()
        };

        public NotaFiscalDeServicosBuilderTests()
        {
            // These are Moq recursive setups, so each nested repository mock is created on demand.
            repo.Setup(r => r.Empresas.ConsultaEmpresa(1)).Returns(empresa);
            // The place of prestação is resolved through a chain: company address 5, then
            // municipio 7, then UF 51. This gives "Sorriso - MT" and the IBGE code checked in the
            // first test.
            repo.Setup(r => r.EnderecosDeEmpresas.Consulta(5)).Returns(new EnderecoDeEmpresaBO { IdMunicipio = 7 });
            repo.Setup(r => r.Municipios.ConsultaMunicipio(7)).Returns(new MunicipioBO { Nome = "Sorriso", CodigoIBGE = 5107925, IdEstado = 51 });
            repo.Setup(r => r.UnidadesDaFederacao.ConsultaUnidade(51)).Returns(new UnidadeDaFederacaoBO { Sigla = "MT" });
            repo.Setup(r => r.ServicosISS.ConsultaServico(3)).Returns(new ServicoISSBO { Id = 3, Codigo = "17.01" });
            // The NBS service points to classe tributária 8, which is read back as
            // ServicoNbs.ClasseTributaria.Codigo.
            repo.Setup(r => r.ServicosNbs.ConsultaServico(4)).Returns(new ServicoNbsBO { Id = 4, Codigo = "1.1201", IdClasseTributaria = 8 });
            repo.Setup(r => r.ClassesTributarias.Consulta(8)).Returns(new ClasseTributariaBO { Codigo = "000001" });
            repo.Setup(r => r.ContasContabeis.ConsultaConta(10)).Returns(new ContaContabilBO { Id = 10, CodigoReduzido = 301, Nome = "Receita de serviços", ExigeUnidadeDeNegocios = true });
            // Only the rebate test uses this parametrized revenue account. It expects id 11 and
            // the name "302 - Receitas de frotas".
            repo.Setup(r => r.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_RECEITAS_GESTAO_DE_FROTAS"))
                .Returns(new ContaContabilBO { Id = 11, CodigoReduzido = 302, Nome = "Receitas de frotas", ExigeUnidadeDeNegocios = true });
            repo.Setup(r => r.UnidadesDeNegocio.ConsultaUnidade(20)).Returns(new UnidadeDeNegocioBO { Id = 20, Nome = "Frotas" });
            // Without parametros.IdCfop, the first test expects the first usable CFOP, 5933. The
            // consolidation test sets IdCfop 5949, which is why Consulta(5949) is also set up.
            repo.Setup(r => r.Cfops.ListaCfopsUtilizaveisEmNFSe()).Returns(new List<CfopBO> { new CfopBO { Id = 5933 }, new CfopBO { Id = 5949 } });
            repo.Setup(r => r.Cfops.Consulta(5949)).Returns(new CfopBO { Id = 5949 });
            // Only ISS (active, rate 5) and PIS (active, retention 0.65) are expected on the note.
            // COFINS is not active, and IR is active but has neither a rate nor a retention.
            repo.Setup(r => r.Impostos.ListaImpostos(1)).Returns(new List<ImpostoBO>
            {
                new ImpostoBO { Nome = "ISS", Ativo = true, Aliquota = 5 },
                new ImpostoBO { Nome = "PIS", Ativo = true, Retencao = 0.65m },
                new ImpostoBO { Nome = "COFINS", Aliquota = 3 },
                new ImpostoBO { Nome = "IR", Ativo = true }
            });
            repo.Setup(r => r.Configurations.GetConfig<ValidacoesParaNfsEletronicaConfig>()).Returns(validacoes);
            repo.Setup(r => r.ClientesFornecedores.Consulta(201)).Returns(clienteA);
            repo.Setup(r => r.ClientesFornecedores.Consulta(202)).Returns(new ClienteFornecedorBO { Id = 202, Nome = "Cliente B", Cpf = "12345678909", IdMunicipio = 7 });
            repo.Setup(r => r.OrdensDeServicos.Consulta(9)).Returns(new OrdemDeServicoBO { NumeroDaOS = 555 });
            // These two parameter values become the 70 and 71 arguments that the reembolso setup
            // matches.
            repo.Setup(r => r.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_PECAS")).Returns(70);
            repo.Setup(r => r.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_SERVICOS")).Returns(71);
            // Any id list matches. The list returned is the reembolsos field, which is empty
            // unless a test adds to it.
            repo.Setup(r => r.Faturaveis.ListaReembolsos(It.IsAny<IEnumerable<int>>(), 70, 71)).Returns(reembolsos);
        }

        /// <summary>
        /// Builds a billable item whose total, adjusted total and service value all equal valor,
        /// due ten days ahead, with account 10 and unit 20. Quantidade 2 and unit "h" appear as the
        /// "2 h" prefix of the discrimination.
        /// </summary>
        private FaturavelBO faturavel(int id, int idSacado, decimal valor) => new FaturavelBO
        {
            Repositorio = repo.Object, Id = id, IdSacado = idSacado, Descricao = "Serviço " + id, DataDeVencimento = DateTime.Today.AddDays(10),
            Quantidade = 2, UnidadeDeMedida = "h", ValorTotal = valor, ValorTotalAjustado = valor, ValorServicos = valor,
            IdContaDeReceita = 10, IdUnidadeDeNegocio = 20, NomeDoDepartamento = "Compras", PlacaOuIdentificacao = "PLC" + id
        };

        /// <summary>
        /// Registers the items as the repository list and copies their ids into
        /// parametros.Faturaveis before building. Any change to parametros, empresa or the model
        /// must therefore come before this call.
        /// </summary>
        private List<NotaFiscalDeServicosDTO> criaNotasDaFila(params FaturavelBO[] faturaveis)
        {
            repo.Setup(r => r.Faturaveis.Lista(It.IsAny<IEnumerable<int>>())).Returns(faturaveis.ToList());
            parametros.Faturaveis = faturaveis.Select(f => new FaturavelDTO { Id = f.Id }).ToList();
            return new NotaFiscalDeServicosBuilder(repo.Object, parametros).CriaNotasAPartirDaFila();
        }

        /// <summary>
        /// Points parametros at document model 30, whose text is the template for
        /// DiscriminacaoDosServicos. Call it before criaNotasDaFila.
        /// </summary>
        private void usaModelo(string texto)
        {
            parametros.IdModeloDeDocumento = 30;
            repo.Setup(r => r.ModelosDeDocumentos.Consulta(30)).Returns(new ModeloDeDocumentoBO { Nome = "Frotas", Texto = texto });
        }

        [Fact]
        public void CriaNota_PreencheEmpresaServicosContaUnidadePrimeiroCfopEImpostosAtivosComAliquota()
        {
            var nota = new NotaFiscalDeServicosBuilder(repo.Object, parametros).CriaNota();

            Assert.Equal(("Agro Ltda", 5107925, "Sorriso - MT"), (nota.NomeDaEmpresa, nota.CodigoDoIbgeDoMunicipioDePrestacao, nota.NomeDoMunicipioDePrestacao));
            Assert.Equal(("17.01", "1.1201", "000001"), (nota.CodigoDoServicoISS, nota.ServicoNbs.Codigo, nota.ServicoNbs.ClasseTributaria.Codigo));
            var receita = Assert.Single(nota.Receitas);
            // The account is expected as CodigoReduzido - Nome, and the unit as Id - Nome.
            Assert.Equal(("301 - Receita de serviços", "20 - Frotas"), (receita.NomeDaContaContabil, receita.NomeDaUnidadeDeNegocio));
            Assert.Equal(5933, nota.IdCfop);
            Assert.Equal(new[] { "ISS", "PIS" }, nota.Impostos.Select(i => i.NomeDoImposto));
        }

        [Theory]
        [InlineData("GIF", false)]
        [InlineData(null, true)]
        public void CriaNota_IssSoFicaForaEmNaturezaNaoTributadaDaPlataforma(string municipioNFSe, bool comIss)
        {
            // With natureza "Isenta", ISS is expected to be dropped only when the company issues
            // through GIF. With MunicipioNFSe null, ISS stays.
            empresa.MunicipioNFSe = municipioNFSe;
            empresa.NaturezaTributacaoMunicipal = "Isenta";

            var nota = new NotaFiscalDeServicosBuilder(repo.Object, parametros).CriaNota();

            Assert.Equal(comIss, nota.Impostos.Any(i => i.NomeDoImposto == "ISS"));
        }

        [Fact]
        public void CriaNotasAPartirDaFila_SemConsolidarDaUmaNotaPorFaturavel()
        {
            // Without consolidation, each item becomes its own note in queue order, even the two
            // for client 201. Each note carries its item's value as its single receita.
            var notas = criaNotasDaFila(faturavel(101, 201, 100), faturavel(102, 201, 50), faturavel(103, 202, 70));

            Assert.Equal(new[] { 201, 201, 202 }, notas.Select(n => n.IdCliente));
            Assert.Equal(new[] { 100m, 50m, 70m }, notas.Select(n => n.Receitas.Single().Valor));
        }

        [Fact]
        public void CriaNotasAPartirDaFila_ConsolidaItensReceitasTaxaDeAdministracaoETotais()
        {
            // With consolidation, the two items of client 201 merge into one note, and client
            // 202's item forms the second note.
            parametros.Preferencias.IsConsolidarNotasDoMesmoSacado = true;
            parametros.IdCfop = 5949;
            // An item already past due is expected to give a note due today. The merged note keeps
            // its items' date ten days ahead.
            var vencido = faturavel(103, 202, 70);
            vencido.DataDeVencimento = DateTime.Today.AddDays(-5);

            var notas = criaNotasDaFila(faturavel(101, 201, 100), faturavel(102, 201, 50), vencido);

            Assert.Equal(new[] { 201, 202 }, notas.Select(n => n.IdCliente));
            var nota = notas[0];
            // The fee item comes after the merged items: 10% of 100 + 50 = 15.
            Assert.Equal(new[] { "Serviço 101", "Serviço 102", "Taxa de administração" }, nota.Itens.Select(i => i.Descricao));
            Assert.Equal(15m, nota.Itens[2].Valor);
            var receita = Assert.Single(nota.Receitas);
            // Both items share account 10 and unit 20, so the receitas collapse into one line of
            // 150. The fee is outside the receita but counts in the totals: 150 + 15 = 165.
            Assert.Equal((10, (int?)20, 150m), (receita.IdContaContabil, receita.IdUnidadeDeNegocio, receita.Valor));
            Assert.Equal((165m, 165m), (nota.ValorTotalDosServicos, nota.ValorTotalDaNota));
            // The CNPJ of the legal-entity client and the CPF of client B are expected with their
            // punctuation.
            Assert.Equal(("12.345.678/0001-95", "123.456.789-09"), (nota.CnpjDoCliente, notas[1].CpfDoCliente));
            Assert.Equal(("2", 5949), (nota.Serie, nota.IdCfop));
            Assert.Equal((DateTime.Today.AddDays(10), DateTime.Today), (nota.DataDeVencimento, notas[1].DataDeVencimento));
            Assert.Single(notas[1].Itens);
            // Without a model, the discrimination starts with the first item's quantity, unit and
            // description.
            Assert.StartsWith("2 h Serviço 101", nota.DiscriminacaoDosServicos);
        }

        [Fact]
        public void CriaNotasAPartirDaFila_DescreveServicosPeloModeloDeDocumento()
        {
            parametros.Preferencias.IsConsolidarNotasDoMesmoSacado = true;
            usaModelo("[Nome do Sacado] | [Valor Total] | [Valor Total das Peças] | [Valor Total dos Servicos] | [Percentagem Taxa De Administracao]% | "
                + "[Valor Taxa De Administracao] | [Nome do Departamento] | [Números das Ordens de Serviços] | [Placas dos Veículos] | [Descrição]");
            // The first item links to OS 9, which reads as number 555, and splits its 100 into 60
            // of parts and 40 of services. The second item keeps ValorServicos 50, so services
            // total 90 and parts 60.
            var comPecas = faturavel(101, 201, 100);
            comPecas.IdOrdemDeServico = 9;
            comPecas.ValorMateriais = 60;
            comPecas.ValorServicos = 40;

            var nota = criaNotasDaFila(comPecas, faturavel(102, 201, 50)).Single();

            // Money tags are expected in "#,##0.00" under the current culture and the percent in
            // "##0.00". Plates are joined by ", " and descriptions by CRLF.
            Assert.Equal($"Cliente A | {150m:#,##0.00} | {60m:#,##0.00} | {90m:#,##0.00} | {10m:##0.00}% | {15m:#,##0.00} | Compras | 555 | PLC101, PLC102 | Serviço 101\r\nServiço 102",
                nota.DiscriminacaoDosServicos);
        }

        /// <summary>
        /// Each row breaks one rule of consolidation. The first uses a template needing the fee
        /// percent while the client fee is 0. The second uses a department tag while the items come
        /// from two departments. The third gives the second item account 0, which has no setup.
        /// </summary>
        [Theory]
        [InlineData("[Percentagem Taxa De Administracao]", 0, "Compras", 10, "requer que a taxa de administração")]
        [InlineData("[Nome do Departamento]", 10, "Vendas", 10, "de apenas um departamento")]
        [InlineData(null, 10, "Compras", 0, "Conta contábil não encontrada")]
        public void CriaNotasAPartirDaFila_RecusaTaxaAusenteDoisDepartamentosOuContaAusente(string modelo, int taxa, string departamento, int idConta, string mensagem)
        {
            // Only the first two rows use a template. The third fails on the account lookup with
            // no model at all.
            if (modelo != null) usaModelo(modelo);
            clienteA.TaxaDeAdministracao = taxa;
            parametros.Preferencias.IsConsolidarNotasDoMesmoSacado = true;
            var segundo = faturavel(102, 201, 50);
            segundo.NomeDoDepartamento = departamento;
            segundo.IdContaDeReceita = idConta;

            // Assert.Throws requires exactly Exception, not a subclass.
            var erro = Assert.Throws<Exception>(() => criaNotasDaFila(faturavel(101, 201, 100), segundo));

            Assert.Contains(mensagem, erro.Message);
        }

        /// <summary>
        /// The reembolso is 30 + 20 - 5 = 45. With GIF and no omission, services are zeroed and the
        /// note carries only the 45. With omission enabled, the reembolso and the total are also
        /// expected as 0.
        /// </summary>
        [Theory]
        [InlineData("GIF", false, 45)]
        [InlineData(null, true, 0)]
        public void CriaNotasAPartirDaFila_ReembolsoNaPlataformaGifOuOmissaoZeramValorDosServicos(string municipioNFSe, bool omissao, int reembolso)
        {
            empresa.MunicipioNFSe = municipioNFSe;
            validacoes.IsNotaPassivelDeOmissaoDeValores = omissao;
            reembolsos.Add(new NotaFiscalDeServicosDTO.Reembolso { ValorMateriais = 30, ValorServicos = 20, ValorAjuste = -5 });

            var nota = criaNotasDaFila(faturavel(101, 201, 100)).Single();

            Assert.Equal((0m, (decimal)reembolso, (decimal)reembolso), (nota.ValorTotalDosServicos, nota.ValorDoReembolso, nota.ValorTotalDaNota));
        }

        [Fact]
        public void CriaNotasAPartirDaFila_RebateUsaContaParametrizadaEUnidadeDoCliente()
        {
            // A rebate item has no account or unit of its own. The test expects the parametrized
            // account 11 and the client's unit 20 instead, with "TAXA ADMINISTRATIVA" as the
            // summary description.
            clienteA.IdUnidadeDeNegocio = 20;
            var rebate = faturavel(101, 201, 100);
            rebate.Origem = "Rebate";
            rebate.IdCliente = 201;
            rebate.IdContaDeReceita = 0;
            rebate.IdUnidadeDeNegocio = 0;

            var nota = criaNotasDaFila(rebate).Single();

            var receita = Assert.Single(nota.Receitas);
            Assert.Equal((11, (int?)20, "302 - Receitas de frotas"), (receita.IdContaContabil, receita.IdUnidadeDeNegocio, receita.NomeDaContaContabil));
            Assert.Equal("TAXA ADMINISTRATIVA", nota.DescricaoResumida);
        }
    }
}

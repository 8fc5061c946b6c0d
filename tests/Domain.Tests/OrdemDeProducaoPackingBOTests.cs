/*
 * Tests the packing production order end to end. Atualiza copies a DTO and resolves the packing
 * house, raw material and lavoura through the mocked repository. A pallet is then processed by
 * withdrawing packaging and raw material, entering the finished product and posting the accounting
 * entry. The item and group mocks answer any id: item id is its group id, and group id maps to
 * account 1000 + id, so account numbers in the entry trace back to item ids. ContabilizaPallet
 * chains the three stock calls and feeds their results into ContabilizaProducao.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.interfaces;
using Domain.Packing;
using Domain.PlanejamentoAgricola;
using Moq;
using Xunit;

namespace Domain.Tests
{
    public class OrdemDeProducaoPackingBOTests
    {
        private readonly Mock<IRepositorio> repo = new Mock<IRepositorio>();
        private readonly Mock<ISaldoDeEstoqueRepository> saldos = new Mock<ISaldoDeEstoqueRepository>();

        public OrdemDeProducaoPackingBOTests()
        {
            var itens = new Mock<IItemDeEstoqueRepository>();
            // Any item id gives an item named "Item " + id, which is why the expected messages
            // contain "Item 301" and "Item 302".
            itens.Setup(r => r.Consulta(It.IsAny<int>())).Returns((int id) => new ItemDeEstoqueBO { Id = id, Nome = "Item " + id, IdUnidade = 1, IdGrupoDeEstoque = id });
            var grupos = new Mock<IGrupoDeEstoqueRepository>();
            grupos.Setup(r => r.Consulta(It.IsAny<int>())).Returns((int id) => new GrupoDeEstoqueBO { Id = id, IdContaContabil = 1000 + id });
            var packingHouses = new Mock<IPackingHouseRepository>();
            // Id 9 returns no packing house. Every other id maps to company 7 with storage place
            // 20, the place expected for raw material and product movements.
            packingHouses.Setup(r => r.ConsultaPackingHouse(It.IsAny<int>()))
                .Returns((int id) => id == 9 ? null : new PackingHouseBO { Id = id, IdEmpresa = 7, IdLocalDeArmazenagem = 20 });
            var lavouras = new Mock<ILavouraRepository>();
            // Lavoura 3 supplies agricultural year 2024, which is expected on the accounting
            // entry.
            lavouras.Setup(r => r.Consulta(3)).Returns(new LavouraBO { Id = 3, IdAnoAgricola = 2024 });
            var fichas = new Mock<IFichaTecnicaPackingRepository>();
            // The lambda form builds a new ficha on every Consulta(9), so no two lookups share one
            // item list. Ficha 9 needs 0.5 of item 301 and 2 of item 302 per box and produces
            // product 100.
            fichas.Setup(r => r.Consulta(9)).Returns(() => new FichaTecnicaPackingBO
            {
                IdProduto = 100,
                Itens =
                {
                    new FichaTecnicaPackingBO.Item { IdItemDeEstoque = 301, Quantidade = 0.5m, Repositorio = repo.Object },
                    new FichaTecnicaPackingBO.Item { IdItemDeEstoque = 302, Quantidade = 2, Repositorio = repo.Object },
                },
            });
            var usuarios = new Mock<IUsuarioRepository>();
            // Session user 8 is expected as IdUsuario on every packaging movement.
            usuarios.Setup(r => r.ConsultaUsuarioDaSessao()).Returns(new UsuarioBO { Id = 8 });
            repo.Setup(r => r.ItensDeEstoque).Returns(itens.Object);
            repo.Setup(r => r.GruposDeEstoque).Returns(grupos.Object);
            repo.Setup(r => r.PackingHouse).Returns(packingHouses.Object);
            repo.Setup(r => r.Lavouras).Returns(lavouras.Object);
            repo.Setup(r => r.FichasTecnicasPacking).Returns(fichas.Object);
            repo.Setup(r => r.Usuarios).Returns(usuarios.Object);
            repo.Setup(r => r.SaldosDeEstoque).Returns(saldos.Object);
        }

        /// <summary>
        /// Place 30 is where packaging saldos are read and withdrawn. The two outgoing invoices are
        /// expected flattened into IdsNotasFiscaisDeSaida.
        /// </summary>
        private static OrdemDeProducaoPackingDTO Dto(int? idPackingHouse) => new OrdemDeProducaoPackingDTO
        {
            Id = 5, IdPackingHouse = idPackingHouse, IdLavouraDeOrigem = 3, IdCliente = 11, IdProduto = 200,
            IdFichaTecnica1 = 9, IdFichaTecnica2 = 12, IdFichaTecnica3 = 13, IdImportador = 14, NomeImportador = "IMPORTADOR",
            DataDeLancamento = new DateTime(2024, 3, 1), IdLocalDeArmazenagemEmbalagens = 30, TimeStamp = new byte[] { 1 },
            NotasFiscaisDeSaida = new List<OrdemDeProducaoPackingDTO.NotaFiscalDeSaida>
            {
                new OrdemDeProducaoPackingDTO.NotaFiscalDeSaida { IdNotaFiscalDeSaida = 71 },
                new OrdemDeProducaoPackingDTO.NotaFiscalDeSaida { IdNotaFiscalDeSaida = 72 },
            },
        };

        private OrdemDeProducaoPackingBO Ordem(int? idPackingHouse = 1)
        {
            var ordem = new OrdemDeProducaoPackingBO { Repositorio = repo.Object };
            ordem.Atualiza(Dto(idPackingHouse));
            return ordem;
        }

        /// <summary>
        /// Pallet 44 has 10 boxes and volume 500 and uses ficha 9. Boxes drive the packaging
        /// quantities, and volume drives the raw material and product quantities. The pallet id
        /// becomes IdOrigem.
        /// </summary>
        private PalletDaProducaoPackingBO Pallet() =>
            new PalletDaProducaoPackingBO { Id = 44, NumeroDoPallet = 4, Caixas = 10, Volume = 500, IdFichaTecnica = 9, Repositorio = repo.Object };

        /// <summary>
        /// Item 301 has value 12.34 and average cost 2.5. With quantity 5, exactly the 0.5 × 10
        /// needed, the test expects the whole 12.34 withdrawn at cost 12.34 / 5 = 2.468, not 2.5.
        /// Item 302 optionally has 100 units at cost 3.
        /// </summary>
        private void SaldosDeEmbalagens(decimal quantidadeDe301, bool com302)
        {
            var lista = new List<SaldoDeEstoqueDTO> { new SaldoDeEstoqueDTO { IdItem = 301, Quantidade = quantidadeDe301, Valor = 12.34m, CustoMedio = 2.5m } };
            if (com302)
                lista.Add(new SaldoDeEstoqueDTO { IdItem = 302, Quantidade = 100, Valor = 300, CustoMedio = 3 });
            saldos.Setup(s => s.ListaSaldosAtuaisDoLocal(30, It.IsAny<IEnumerable<int>>())).Returns(lista);
        }

        /// <summary>
        /// Raw material is product 200 at place 20. The expected average costs follow value divided
        /// by quantity, not this 2.
        /// </summary>
        private void SaldoDeMateriaPrima(decimal quantidade, decimal valor) =>
            saldos.Setup(s => s.ConsultaSaldoAtual(20, 200, null)).Returns(new SaldoDeEstoqueBO { Quantidade = quantidade, Valor = valor, CustoMedio = 2 });

        private static (int, decimal, decimal, decimal) Resumo(MovimentoDeEstoqueBO m) => (m.IdItem, m.Quantidade, m.Valor, m.CustoMedio);

        [Fact]
        public void Atualiza_CopiaCamposENotasEBuscaPackingHouseMateriaPrimaELavoura()
        {
            var ordem = Ordem();

            Assert.Equal((5, 3, 11, 200, 9, 12, 13, 14, "IMPORTADOR", new DateTime(2024, 3, 1), 30),
                (ordem.Id, ordem.IdLavouraDeOrigem, ordem.IdCliente, ordem.IdProduto, ordem.IdFichaTecnica1, ordem.IdFichaTecnica2,
                 ordem.IdFichaTecnica3, ordem.IdImportador, ordem.NomeImportador, ordem.DataDeLancamento, ordem.IdLocalDeArmazenagemEmbalagens));
            Assert.Equal(new byte[] { 1 }, ordem.TimeStamp);
            Assert.Equal(new[] { 71, 72 }, ordem.IdsNotasFiscaisDeSaida);
            Assert.Equal(7, ordem.PackingHouse.IdEmpresa);
            Assert.Same(repo.Object, ordem.PackingHouse.Repositorio);
            Assert.Equal(200, ordem.MateriaPrima.Id);
            Assert.Equal(2024, ordem.LavouraDeOrigem.IdAnoAgricola);

            ordem.Atualiza(Dto(2));
            Assert.Equal(2, ordem.PackingHouse.Id);
        }

        [Theory]
        [InlineData(null, "Packing house não definido para a ordem!")]
        [InlineData(9, "Packing house 9 não encontrada!")]
        public void PackingHouse_IndefinidoOuInexistente_LancaExcecao(int? idPackingHouse, string mensagem)
        {
            var ordem = Ordem(idPackingHouse);

            Assert.Equal(mensagem, Assert.Throws<Exception>(() => ordem.PackingHouse).Message);
        }

        [Fact]
        public void BaixaEstoqueDeEmbalagens_BaixaCadaItemDaFichaPelasCaixas()
        {
            SaldosDeEmbalagens(5, true);

            var movimentos = Ordem().BaixaEstoqueDeEmbalagens(Pallet());

            // Item 301 gives 0.5 × 10 = 5 units worth 12.34. Item 302 gives 2 × 10 = 20 units at
            // cost 3, worth 60.
            Assert.Equal(new[] { (301, 5m, 12.34m, 2.468m), (302, 20m, 60m, 3m) }, movimentos.Select(Resumo));
            Assert.All(movimentos, m => Assert.Equal(("SAIDA", 30, 44, 8), (m.Natureza, m.IdLocal, m.IdOrigem.Value, m.IdUsuario)));
        }

        [Fact]
        public void BaixaEstoqueDeEmbalagens_SaldoInsuficienteOuAusente_LancaComTodasAsMensagens()
        {
            // Item 301 has 4 units against the 5 needed, and item 302 has no saldo. Both messages
            // are expected in one exception, so checking goes on past the first failure.
            SaldosDeEmbalagens(4, false);

            var erro = Assert.Throws<Exception>(() => Ordem().BaixaEstoqueDeEmbalagens(Pallet()));

            Assert.Contains("Saldo insuficiente de Item 301 301!", erro.Message);
            Assert.Contains("Estoque de Item 302 302 não encontrado!", erro.Message);
        }

        /// <summary>
        /// With a saldo of exactly 500, the whole 987.65 is taken at cost 987.65 / 500 = 1.9753. A
        /// saldo of 1000 units worth 2000 gives 500 × 2 = 1000. With no saldo setup, value and cost
        /// are 0 while quantity stays 500.
        /// </summary>
        [Theory]
        [InlineData(500.0, 987.65, 987.65, 1.9753)]
        [InlineData(1000.0, 2000, 1000, 2)]
        [InlineData(null, 0, 0, 0)]
        public void BaixaEstoqueDeMateriaPrima_ValorPeloSaldo(double? quantidadeEmSaldo, double valorEmSaldo, double valor, double custoMedio)
        {
            if (quantidadeEmSaldo.HasValue)
                SaldoDeMateriaPrima((decimal)quantidadeEmSaldo.Value, (decimal)valorEmSaldo);

            var movimento = Ordem().BaixaEstoqueDeMateriaPrima(Pallet());

            Assert.Equal((200, 500m, (decimal)valor, (decimal)custoMedio), Resumo(movimento));
            Assert.Equal(("SAIDA", 20), (movimento.Natureza, movimento.IdLocal));
        }

        [Fact]
        public void GeraEstoqueDeProdutoElaborado_EntradaDoProdutoDaFichaNoPackingHouse()
        {
            // 1072.34 / 500 = 2.14468, which is expected as 2.1447, rounded to four decimals.
            var movimento = Ordem().GeraEstoqueDeProdutoElaborado(Pallet(), 1072.34m);

            Assert.Equal((100, 500m, 1072.34m, 2.1447m), Resumo(movimento));
            Assert.Equal(("ENTRADA", 20), (movimento.Natureza, movimento.IdLocal));
        }

        /// <summary>
        /// The product value is raw material + packaging + diferencaNoProduto: 1000 + 12.34 + 60 =
        /// 1072.34 for a balanced entry.
        /// </summary>
        private LancamentoContabilBO ContabilizaPallet(decimal diferencaNoProduto)
        {
            SaldosDeEmbalagens(5, true);
            SaldoDeMateriaPrima(1000, 2000);
            var ordem = Ordem();
            var pallet = Pallet();
            var embalagens = ordem.BaixaEstoqueDeEmbalagens(pallet);
            var materiaPrima = ordem.BaixaEstoqueDeMateriaPrima(pallet);
            var produto = ordem.GeraEstoqueDeProdutoElaborado(pallet, materiaPrima.Valor + embalagens.Sum(m => m.Valor) + diferencaNoProduto);
            return ordem.ContabilizaProducao(pallet, produto, materiaPrima, embalagens);
        }

        [Fact]
        public void ContabilizaProducao_DebitaProdutoContraMateriaPrimaEEmbalagens()
        {
            var lancamento = ContabilizaPallet(0);

            Assert.Equal((1072.34m, 7, 2024, 44), (lancamento.Valor.Value, lancamento.IdEmpresa, lancamento.IdAnoAgricola, lancamento.IdOrigem.Value));
            // Product 100 is debited on account 1100. The credits are raw material 200 on account
            // 1200 and the packaging items on 1301 and 1302.
            Assert.Equal(new (int, decimal?, decimal?)[] { (1100, 1072.34m, null), (1200, null, 1000m), (1301, null, 12.34m), (1302, null, 60m) },
                lancamento.Partidas.Select(p => (p.IdContaContabil, p.ValorDebito, p.ValorCredito)));
        }

        [Fact]
        public void ContabilizaProducao_CreditosDiferentesDoDebito_RecusadoPorValida()
        {
            // One extra cent leaves a debit of 1072.35 against credits of 1072.34, so the entry is
            // refused.
            var erro = Assert.Throws<Exception>(() => ContabilizaPallet(0.01m));

            Assert.Contains("diferente do total de créditos", erro.Message);
        }
    }
}

/*
 * Checks that a title payment saves through the payments repository and submits only when asked.
 * It also checks that Fornecedor is loaded lazily: read once per id, cached, reloaded after
 * IdFornecedor changes, and given the payment's repository.
 */
using System;
using Domain.Financeiro;
using Domain.interfaces;
using Moq;
using Xunit;

namespace Domain.Tests
{
    public class PagamentoDeTituloBOTests
    {
        private readonly Mock<IRepositorio> repositorio = new Mock<IRepositorio>();
        private readonly Mock<IClienteFornecedorRepository> fornecedores = new Mock<IClienteFornecedorRepository>();
        private readonly Mock<IPagamentoDeTituloRepository> pagamentos = new Mock<IPagamentoDeTituloRepository>();

        public PagamentoDeTituloBOTests()
        {
            repositorio.Setup(r => r.ClientesFornecedores).Returns(fornecedores.Object);
            repositorio.Setup(r => r.PagamentosDeTitulos).Returns(pagamentos.Object);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Salva_EntregaOPagamentoAoRepositorioESubmeteSoQuandoPedido(bool submitChanges)
        {
            var pagamento = new PagamentoDeTituloBO(repositorio.Object) { IdFornecedor = 5, ValorPago = 100m };

            pagamento.Salva(submitChanges);

            pagamentos.Verify(p => p.SalvaPagamento(pagamento), Times.Once);
            // SalvaPagamento runs in both cases, while SubmitChanges runs once for true and never
            // for false.
            repositorio.Verify(r => r.SubmitChanges(), submitChanges ? Times.Once() : Times.Never());
        }

        [Fact]
        public void Fornecedor_ConsultadoUmaVezPeloIdRecebeORepositorio()
        {
            var fornecedor = new ClienteFornecedorBO { Id = 5 };
            fornecedores.Setup(f => f.Consulta(5)).Returns(fornecedor);
            var pagamento = new PagamentoDeTituloBO(repositorio.Object) { IdFornecedor = 5 };

            Assert.Same(fornecedor, pagamento.Fornecedor);
            Assert.Same(fornecedor, pagamento.Fornecedor);
            Assert.Same(repositorio.Object, fornecedor.Repositorio);
            // Two reads cause one query, because the second read returns the cached instance.
            fornecedores.Verify(f => f.Consulta(5), Times.Once);
        }

        [Fact]
        public void IdFornecedor_OutroTrocaOFornecedorJaLido()
        {
            fornecedores.Setup(f => f.Consulta(It.IsAny<int>())).Returns((int id) => new ClienteFornecedorBO { Id = id });
            var pagamento = new PagamentoDeTituloBO(repositorio.Object) { IdFornecedor = 5 };
            Assert.Equal(5, pagamento.Fornecedor.Id);

            // Changing the id drops the cached supplier, so the next read queries id 6.
            pagamento.IdFornecedor = 6;

            Assert.Equal(6, pagamento.Fornecedor.Id);
        }

        [Fact]
        public void Fornecedor_InexistenteLancaExcecao()
        {
            // Id 9 has no setup, so the loose mock returns null and the read throws.
            var pagamento = new PagamentoDeTituloBO(repositorio.Object) { IdFornecedor = 9 };

            Assert.Equal("Fornecedor não encontrado!", Assert.Throws<Exception>(() => pagamento.Fornecedor).Message);
        }
    }
}

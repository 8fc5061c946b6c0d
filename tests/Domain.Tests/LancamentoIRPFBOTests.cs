/*
 * Covers two rules of LancamentoIRPFBO, both with null passed to the constructor. One scales a
 * side to a target amount. The other merges lines that share IRPF account, client/supplier, rural
 * property and side.
 */
using System;
using System.Linq;
using Domain.IRPF;
using Xunit;

namespace Domain.Tests
{
    public class LancamentoIRPFBOTests
    {
        /// <summary>
        /// A null side stays empty, and client and property may be null too.
        /// </summary>
        private static LancamentoIRPFBO.Partida criaPartida(int idContaIRPF, int? idCliente, int? idImovel, decimal? debito, decimal? credito) =>
            new LancamentoIRPFBO.Partida { IdContaIRPF = idContaIRPF, IdClienteFornecedor = idCliente, IdImovelRural = idImovel, ValorDebito = debito, ValorCredito = credito };

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Ajusta_RateiaOValorEmCentavosComADiferencaNaMaiorPartida(bool debitos)
        {
            var lancamento = new LancamentoIRPFBO(null);
            foreach (var valor in new[] { 1m, 1m, 4m })
                lancamento.AdicionaPartida(criaPartida(1, null, null, debitos ? valor : null, debitos ? null : valor));
            lancamento.AdicionaPartida(criaPartida(2, null, null, debitos ? null : 6m, debitos ? 6m : null));

            if (debitos)
                lancamento.AjustaDebitos(10m);
            else
                lancamento.AjustaCreditos(10m);

            Assert.Equal(new decimal?[] { 1.67m, 1.67m, 6.66m, 6m }, lancamento.Partidas.Select(p => p.ValorDebito ?? p.ValorCredito));
        }

        [Fact]
        public void ConsolidaPartidas_SomaAsDeMesmaContaClienteImovelELado()
        {
            // The first and third lines share account 1, client 5, property 7 and the debit side,
            // so they merge to 15. The second and fourth are the credit side of the same key and
            // merge to 5. The last three each differ in client, property or account, so they stay
            // as they are.
            var lancamento = new LancamentoIRPFBO(null);
            lancamento.AdicionaPartida(criaPartida(1, 5, 7, 10m, null));
            lancamento.AdicionaPartida(criaPartida(1, 5, 7, null, 3m));
            lancamento.AdicionaPartida(criaPartida(1, 5, 7, 5m, null));
            lancamento.AdicionaPartida(criaPartida(1, 5, 7, null, 2m));
            lancamento.AdicionaPartida(criaPartida(1, 6, 7, 1m, null));
            lancamento.AdicionaPartida(criaPartida(1, 5, 8, 1m, null));
            lancamento.AdicionaPartida(criaPartida(2, 5, 7, 1m, null));

            lancamento.ConsolidaPartidas();

            // Each line prints as account/client/property:debit|credit, with an empty slot for a
            // null side. The expected string also fixes the order: a merged line stays where its
            // first member stood.
            Assert.Equal("1/5/7:15.00| 1/5/7:|5.00 1/6/7:1.00| 1/5/8:1.00| 2/5/7:1.00|", string.Join(" ", lancamento.Partidas.Select(p =>
                FormattableString.Invariant($"{p.IdContaIRPF}/{p.IdClienteFornecedor}/{p.IdImovelRural}:{p.ValorDebito:0.00}|{p.ValorCredito:0.00}"))));
        }
    }
}

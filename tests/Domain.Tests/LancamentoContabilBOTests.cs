/*
 * Covers two rules of LancamentoContabilBO. One recalculates a single side's lines so they add up
 * to the entry's Valor. The other is Valida's refusal of incomplete or unbalanced entries.
 */
using System;
using System.Linq;
using Domain.ContabilidadeGerencial;
using Xunit;

namespace Domain.Tests
{
    public class LancamentoContabilBOTests
    {
        /// <summary>
        /// Builds one entry line. A null value leaves that side empty, so each line uses either the
        /// debit or the credit.
        /// </summary>
        private static LancamentoContabilBO.Partida criaPartida(int idContaContabil, decimal? debito, decimal? credito) =>
            new LancamentoContabilBO.Partida { IdContaContabil = idContaContabil, ValorDebito = debito, ValorCredito = credito };

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Recalcula_RateiaOValorEmCentavosComADiferencaNaMaiorPartida(bool debitos)
        {
            // Debits of 1, 1 and 4 total 6 against a Valor of 10, so each is scaled by 10/6. This
            // gives 1.67, 1.67 and 6.67, which sum to 10.01. The extra 0.01 comes off the largest
            // line, leaving 6.66. The 6 on the other side is left untouched.
            var lancamento = new LancamentoContabilBO { Valor = 10m };
            foreach (var valor in new[] { 1m, 1m, 4m })
                lancamento.AdicionaPartida(criaPartida(1, debitos ? valor : null, debitos ? null : valor));
            lancamento.AdicionaPartida(criaPartida(2, debitos ? null : 6m, debitos ? 6m : null));

            if (debitos)
                lancamento.RecalculaDebitos();
            else
                lancamento.RecalculaCreditos();

            // ValorDebito ?? ValorCredito reads whichever side each line uses, so one expectation
            // serves both theory cases.
            Assert.Equal(new decimal?[] { 1.67m, 1.67m, 6.66m, 6m }, lancamento.Partidas.Select(p => p.ValorDebito ?? p.ValorCredito));
        }

        /// <summary>
        /// Each case breaks one rule: no debit value, no credit value, a debit on account id 0,
        /// debits of 10 against credits of 9, or both sides at 10 against a Valor of 11. Only the
        /// start of the message is checked.
        /// </summary>
        [Theory]
        [InlineData(null, 10, 1, 10, "Lançamento contábil sem débito!")]
        [InlineData(10, null, 1, 10, "Lançamento contábil sem crédito!")]
        [InlineData(10, 10, 0, 10, "Partida sem conta contábil!")]
        [InlineData(10, 9, 1, 10, "Total de débitos")]
        [InlineData(10, 10, 1, 11, "Total das partidas")]
        public void Valida_RecusaLancamentoInconsistente(int? debito, int? credito, int idContaDoDebito, int valor, string mensagem)
        {
            var lancamento = new LancamentoContabilBO { Valor = valor };
            lancamento.AdicionaPartida(criaPartida(idContaDoDebito, debito, null));
            lancamento.AdicionaPartida(criaPartida(2, null, credito));

            Assert.StartsWith(mensagem, Assert.Throws<Exception>(() => lancamento.Valida()).Message);
        }
    }
}

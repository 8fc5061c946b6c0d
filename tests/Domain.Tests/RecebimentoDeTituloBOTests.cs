/*
 * Checks how a receivable settled by an advance is turned into an IRPF accounting entry, and how
 * the receivable is looked up. Each test builds a mocked repository and a ledger entry with its
 * partidas, then calls RecebimentoDeTituloBO. The main case expects the settled net amount to be
 * grossed up by the retention coefficient. It also expects the retention and the receivable's
 * credits to become IRPF partidas. The other cases cover a receivable that cannot be found, and a
 * change of receivable id that discards the one already loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.interfaces;
using Moq;
using Xunit;

namespace Domain.Tests
{
    public class RecebimentoDeTituloBOTests
    {
        [Fact]
        public void ContabilizaBaixaDeContaAReceberPorAdiantamento_DebitaAdiantamentoERetencaoECreditaAsReceitas()
        {
            var repositorio = new Mock<IRepositorio>();
            // Every ledger account id maps to an IRPF account id 100 higher, so in the expected
            // string account 2 appears as 102, retention account 3 as 103 and credit accounts 7
            // and 8 as 107 and 108.
            repositorio.Setup(r => r.ContasContabeis.ConsultaConta(It.IsAny<int>())).Returns((int id) => new ContaContabilBO { Id = id, IdContaIRPF = 100 + id });
            repositorio.Setup(r => r.ContasAReceber.Consulta(4)).Returns(new ContaAReceberBO { IdCliente = 5, ValorPrincipal = 90m, IdFatura = 6 });
            repositorio.Setup(r => r.Faturas.Consulta(6)).Returns(new FaturaBO { ValorTotalLiquido = 90m });
            repositorio.Setup(r => r.Faturas.ListaRetencoesDeContaAReceber(4)).Returns(new List<RetencaoEmRecebimentoDeTituloDTO>
            {
                new RetencaoEmRecebimentoDeTituloDTO { IdContaContabil = 3, NomeDoDesconto = "Funrural", ValorDaRetencao = 10m }
            });
            // These credits add up to 60 + 40 = 100, the gross value, not the 90 actually settled.
            repositorio.Setup(r => r.CreditosDeContasAReceber.ListaCreditosDeContaAReceber(4)).Returns(new List<CreditoDeContaAReceberDTO>
            {
                new CreditoDeContaAReceberDTO { IdContaAReceber = 4, IdContaContabil = 7, Valor = 60m },
                new CreditoDeContaAReceberDTO { IdContaAReceber = 4, IdContaContabil = 8, Valor = 40m }
            });
            // The advance partida is kept in a variable so that its Id can be set after the call
            // and checked as the provision partida.
            var adiantamento = new LancamentoContabilBO.Partida { IdContaContabil = 2, ValorDebito = 90m };
            var lancamento = new LancamentoContabilBO { Repositorio = repositorio.Object, DataReferencia = new DateTime(2025, 3, 10), Historico = "Baixa por adiantamento", Valor = 90m };
            lancamento.AdicionaPartida(adiantamento);
            lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = 9, ValorCredito = 90m, IdClienteFornecedor = 5 });
            // The coefficient grosses the net amount up: 90 × 100/90 = 100, the amount before the
            // 10 retention, which is the entry value the first assertion expects.
            var recebimento = new RecebimentoDeTituloBO { Repositorio = repositorio.Object, IdContaAReceber = 4, ValorPrincipal = 90m, ValorRecebido = 90m, CoeficienteDeRetencao = 100m / 90m };

            var irpf = recebimento.ContabilizaBaixaDeContaAReceberPorAdiantamento(lancamento);

            Assert.Equal(100m, irpf.Valor);
            // Null amounts and null client ids print as empty, so "102/:90.00|" is a debit with no
            // client and no credit. Debits 90 + 10 equal credits 60 + 40, and every partida except
            // the advance carries client 5 from the receivable.
            Assert.Equal("102/:90.00| 103/5:10.00| 107/5:|60.00 108/5:|40.00",
                string.Join(" ", irpf.Partidas.Select(p => FormattableString.Invariant($"{p.IdContaIRPF}/{p.IdClienteFornecedor}:{p.ValorDebito:0.00}|{p.ValorCredito:0.00}"))));
            // The retention partida's complementary history is the retention name in upper case
            // after a fixed prefix.
            Assert.Equal("RETENÇÃO FUNRURAL", irpf.Partidas[1].HistoricoComplementar);

            // These ids are assigned only after the IRPF entry was built, yet the assertion
            // expects 77 and 21 in it. The entry must therefore read them from the source entry
            // and partida when asked.
            lancamento.Id = 77;
            adiantamento.Id = 21;

            Assert.Equal((77, 77, 21), (irpf.IdOrigem.Value, irpf.Partidas[0].IdLancamentoProvisao, irpf.Partidas[0].IdPartidaProvisao));
        }

        [Fact]
        public void ContabilizaBaixaDeContaAReceberPorAdiantamento_ContaAReceberInexistenteLancaOErroEmVezDeDevolverNulo()
        {
            var repositorio = new Mock<IRepositorio>();
            repositorio.Setup(r => r.ContasContabeis.ConsultaConta(It.IsAny<int>())).Returns((int id) => new ContaContabilBO { Id = id, IdContaIRPF = 100 + id });
            repositorio.Setup(r => r.Faturas.ListaRetencoesDeContaAReceber(4)).Returns(new List<RetencaoEmRecebimentoDeTituloDTO> { new RetencaoEmRecebimentoDeTituloDTO { IdContaContabil = 3, NomeDoDesconto = "Funrural" } });
            // The retention list is still configured, so the failure comes from the missing
            // receivable and not from an earlier empty list.
            repositorio.Setup(r => r.ContasAReceber.Consulta(4)).Returns((ContaAReceberBO)null);
            repositorio.Setup(r => r.CreditosDeContasAReceber.ListaCreditosDeContaAReceber(4)).Returns(new List<CreditoDeContaAReceberDTO>());
            var lancamento = new LancamentoContabilBO { Repositorio = repositorio.Object, DataReferencia = new DateTime(2025, 3, 10), Historico = "Baixa", Valor = 90m };
            lancamento.AdicionaPartida(new LancamentoContabilBO.Partida { IdContaContabil = 2, ValorDebito = 90m });
            var recebimento = new RecebimentoDeTituloBO { Repositorio = repositorio.Object, IdContaAReceber = 4 };

            // Assert.Throws requires exactly Exception, not a subclass, and the message names the
            // id that was looked up.
            Assert.Equal("Conta a receber 4 não encontrada!", Assert.Throws<Exception>(() => recebimento.ContabilizaBaixaDeContaAReceberPorAdiantamento(lancamento)).Message);
        }

        [Fact]
        public void IdContaAReceber_OutroTrocaAContaJaLida()
        {
            var repositorio = new Mock<IRepositorio>();
            repositorio.Setup(r => r.ContasAReceber.Consulta(It.IsAny<int>())).Returns((int id) => new ContaAReceberBO { Id = id });
            var recebimento = new RecebimentoDeTituloBO { Repositorio = repositorio.Object, IdContaAReceber = 4 };
            // The first read loads receivable 4 and keeps it.
            Assert.Equal(4, recebimento.ContaAReceber.Id);

            // Changing the id must drop the kept receivable, otherwise the next read would still
            // return id 4.
            recebimento.IdContaAReceber = 5;

            Assert.Equal(5, recebimento.ContaAReceber.Id);
        }
    }
}

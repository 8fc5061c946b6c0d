/*
 * Checks that SaldosIniciaisIRPFFactory turns a flat, unordered list of IRPF accounts and their
 * balances into a tree of initial balances for one company and date. The conta helper builds each
 * account and links its subaccounts both ways. The test then checks ordering by classification,
 * which subaccounts are left out, and the fields copied into each balance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.IRPF;
using Xunit;

namespace Domain.Tests
{
    public class SaldosIniciaisIRPFFactoryTests
    {
        private static ContaIRPFBO conta(int id, string classificacao, bool ativa, params ContaIRPFBO[] subordinadas)
        {
            // The grade is the number of dot-separated parts of the classification ("1.1.3" gives
            // 3), and the reduced code is the id times 10.
            var conta = new ContaIRPFBO { Id = id, Classificacao = classificacao, Ativa = ativa, Nome = "CONTA " + classificacao, CodigoReduzido = id * 10, Grau = classificacao.Split('.').Length };
            foreach (var subordinada in subordinadas)
            {
                // Children are linked both ways: the parent id on the child and the child in the
                // parent's list.
                subordinada.IdContaMae = id;
                conta.ContasSubordinadas.Add(subordinada);
            }
            return conta;
        }

        private static IEnumerable<string> classificacoes(List<SaldosIniciaisIRPFContainerDTO.Saldo> saldos) => saldos.Select(s => s.Classificacao);

        [Fact]
        public void CriaContainer_OrdenaArvoreComSaldosEOmiteSubcontasInativasVazias()
        {
            var ativaVazia = conta(5, "1.1.2", true);
            var inativaVazia = conta(6, "1.1.1", false);
            var inativaComSaldo = conta(7, "1.1.3", false);
            var grupo = conta(3, "1.1", true, inativaComSaldo, ativaVazia, inativaVazia);
            var folha = conta(4, "1.2", true);
            var raiz = conta(1, "1", true, folha, grupo);
            var raizInativaVazia = conta(2, "2", false);
            // Only account 7 (inactive, debit 50) and root 1 (credit 80) have balances; every
            // other account is empty.
            var saldos = new[] { new SaldoIRPFDTO { IdConta = 7, ValorDebito = 50m }, new SaldoIRPFDTO { IdConta = 1, ValorCredito = 80m } };

            // The accounts are passed shuffled and include subaccounts alongside their parents, so
            // the output order and nesting must come from the tree, not from this list.
            var container = new SaldosIniciaisIRPFFactory().CriaContainer(9, "FAZENDA BOA VISTA", new DateTime(2026, 1, 1),
                new[] { raizInativaVazia, ativaVazia, grupo, raiz, inativaVazia, folha, inativaComSaldo }, saldos);

            Assert.Equal((9, "FAZENDA BOA VISTA", new DateTime(2026, 1, 1)), (container.IdEmpresa, container.NomeDaEmpresa, container.DataDeReferencia));
            // The inactive, empty root "2" is still listed, so only subaccounts are dropped when
            // inactive and empty.
            Assert.Equal(new[] { "1", "2" }, classificacoes(container.Saldos));
            Assert.Equal(80m, container.Saldos[0].ValorCredito);
            // An account without subaccounts gets null for Saldos, not an empty list.
            Assert.Null(container.Saldos[1].Saldos);
            Assert.Equal(new[] { "1.1", "1.2" }, classificacoes(container.Saldos[0].Saldos));
            Assert.Null(container.Saldos[0].Saldos[1].Saldos);
            var netas = container.Saldos[0].Saldos[0].Saldos;
            // Children are ordered by classification: "1.1.1" (inactive, empty) is dropped,
            // "1.1.2" stays though empty because it is active, and "1.1.3" stays though inactive
            // because it has a balance.
            Assert.Equal(new[] { "1.1.2", "1.1.3" }, classificacoes(netas));
            // The untouched credit stays null rather than zero.
            Assert.Equal((7, 70, "CONTA 1.1.3", 3, false, (decimal?)50m, (decimal?)null),
                (netas[1].IdConta, netas[1].CodigoReduzido, netas[1].Nome, netas[1].Grau, netas[1].ContaAtiva, netas[1].ValorDebito, netas[1].ValorCredito));
        }
    }
}

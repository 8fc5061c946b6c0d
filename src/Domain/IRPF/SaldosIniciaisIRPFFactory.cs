/*
 * Builds the container of initial IRPF balances for one company and reference date as a tree of
 * account balances. CriaContainer indexes the given balances by account id and takes the accounts
 * with no parent as roots, ordered by Classificacao. For each root it walks ContasSubordinadas
 * recursively, pairing each account with its balance when one exists. Roots are always kept, while
 * a subordinate account is dropped when it is inactive, has no kept subordinates and has a zero or
 * missing balance.
 */
using DataTransfer.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.IRPF
{
    public class SaldosIniciaisIRPFFactory
    {
        public SaldosIniciaisIRPFContainerDTO CriaContainer
        (
            int idEmpresa,
            string nomeDaEmpresa,
            DateTime dataDeReferencia,
            IEnumerable<ContaIRPFBO> contas,
            IEnumerable<SaldoIRPFDTO> saldos
        )
        {
            // ToDictionary throws ArgumentException if two balances share an IdConta; an account
            // with no entry gets null debit and credit.
            var saldosDic = saldos.ToDictionary(s => s.IdConta);

            var retorno = new SaldosIniciaisIRPFContainerDTO();
            retorno.IdEmpresa = idEmpresa;
            retorno.NomeDaEmpresa = nomeDaEmpresa;
            retorno.DataDeReferencia = dataDeReferencia;
            retorno.Saldos = new List<SaldosIniciaisIRPFContainerDTO.Saldo>();

            // Only parentless accounts are taken from contas; their descendants are reached
            // through ContasSubordinadas, so other entries of contas are never read directly.
            var contasRaiz = contas
                .Where(c => !c.IdContaMae.HasValue)
                .OrderBy(c => c.Classificacao)
                .ToList();

            foreach (var conta in contasRaiz)
            {
                var saldo = this.criaSaldo(conta, saldosDic.ContainsKey(conta.Id) ? saldosDic[conta.Id] : null);
                saldo.Saldos = this.carregaSaldosSubordinados(conta, saldosDic);
                retorno.Saldos.Add(saldo);
            }

            return retorno;
        }

        private SaldosIniciaisIRPFContainerDTO.Saldo criaSaldo
            (
                ContaIRPFBO conta,
                SaldoIRPFDTO saldoIRPF
            )
        {
            var retorno = new SaldosIniciaisIRPFContainerDTO.Saldo
            {
                ContaAtiva = conta.Ativa,
                Classificacao = conta.Classificacao,
                CodigoReduzido = conta.CodigoReduzido,
                Grau = conta.Grau,
                IdConta = conta.Id,
                Nome = conta.Nome,
                ValorCredito = saldoIRPF?.ValorCredito,
                ValorDebito = saldoIRPF?.ValorDebito
            };

            return retorno;
        }

        /// <summary>
        /// Returns null rather than an empty list when the account has no subordinates; the filter
        /// below treats null and empty alike.
        /// </summary>
        private List<SaldosIniciaisIRPFContainerDTO.Saldo> carregaSaldosSubordinados
            (
                ContaIRPFBO conta,
                IDictionary<int, SaldoIRPFDTO> saldosDic
            )
        {
            var contas = conta.ContasSubordinadas.OrderBy(c => c.Classificacao).ToList();

            if (!contas.Any())
            {
                return null;
            }

            var retorno = new List<SaldosIniciaisIRPFContainerDTO.Saldo>();

            foreach (var c in contas)
            {
                var saldo = this.criaSaldo(c, saldosDic.ContainsKey(c.Id) ? saldosDic[c.Id] : null);
                saldo.Saldos = this.carregaSaldosSubordinados(c, saldosDic);

                // A child is dropped only when it is inactive, has no kept subordinates, and both
                // balances are null or zero. An inactive parent whose children were all dropped
                // gets an empty list and is dropped as well, so pruning works upward from the
                // leaves; an active account is always kept.
                if ((saldo.Saldos == null || !saldo.Saldos.Any()) && (saldo.ValorDebito ?? 0) == 0 && (saldo.ValorCredito ?? 0) == 0)
                {
                    if (!saldo.ContaAtiva)
                    {
                        continue;
                    }
                }

                retorno.Add(saldo);
            }

            return retorno;
        }
    }
}

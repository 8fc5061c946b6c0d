/*
 * Carries a company's opening IRPF balances at a reference date as a tree of accounts.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class SaldosIniciaisIRPFContainerDTO
    {
        public int IdEmpresa { get; set; }
        public string NomeDaEmpresa { get; set; }
        public DateTime DataDeReferencia { get; set; }
        public List<Saldo> Saldos { get; set; }

        /// <summary>
        /// Recursive: each Saldo lists child Saldo entries in Saldos, so callers walk it as a tree;
        /// debit and credit are nullable.
        /// </summary>
        public class Saldo
        {
            public int IdConta { get; set; }
            public string Classificacao { get; set; }
            public int CodigoReduzido { get; set; }
            public string Nome { get; set; }
            public int Grau { get; set; }
            public bool ContaAtiva { get; set; }
            public decimal? ValorDebito { get; set; }
            public decimal? ValorCredito { get; set; }
            public List<Saldo> Saldos { get; set; }
        }
    }
}

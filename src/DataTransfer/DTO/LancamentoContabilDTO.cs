/*
 * Transfer shape of an accounting entry and its legs. LancamentoContabilBO.Atualiza copies these
 * header fields and rebuilds its own legs from Partidas, keeping each leg's Id.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class LancamentoContabilDTO
    {
        public int Id { get; set; }
        public DateTime? DataReferencia { get; set; }
        public string Historico { get; set; }
        public int IdAnoAgricola { get; set; }
        public int IdEmpresa { get; set; }
        public string NumeroDocumento { get; set; }
        public string Origem { get; set; }
        public byte[] TimeStamp { get; set; }
        /// <summary>
        /// Atualiza enumerates this list without a null check, so it must be set, even if only to
        /// an empty list, before that call.
        /// </summary>
        public List<Partida> Partidas { get; set; }

        public class Partida
        {
            public int Id { get; set; }
            public string Historico { get; set; }
            public int? IdClienteFornecedor { get; set; }
            public int IdContaContabil { get; set; }
            public int? IdImovelRural { get; set; }
            public int? IdVinculo { get; set; }
            public string TipoDeVinculo { get; set; }
            public decimal? Quantidade { get; set; }
            /// <summary>
            /// In the domain copy, a leg counts as debit or credit according to which of these two
            /// values is non-null.
            /// </summary>
            public decimal? ValorCredito { get; set; }
            public decimal? ValorDebito { get; set; }
        }
    }
}

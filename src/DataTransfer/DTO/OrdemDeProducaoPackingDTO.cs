/*
 * Carries a packing-house production order: optional ids for the house, source field, client,
 * product, three technical sheets and importer, a release date, packaging storage place, TimeStamp
 * and the outgoing invoices.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class OrdemDeProducaoPackingDTO
    {
        public int Id { get; set; }
        public int? IdPackingHouse { get; set; }
        public int? IdLavouraDeOrigem { get; set; }
        public int? IdCliente { get; set; }
        public int? IdProduto { get; set; }
        public int? IdFichaTecnica1 { get; set; }
        public int? IdFichaTecnica2 { get; set; }
        public int? IdFichaTecnica3 { get; set; }
        public int? IdImportador { get; set; }
        public string NomeImportador { get; set; }
        public DateTime DataDeLancamento { get; set; }
        public int IdLocalDeArmazenagemEmbalagens { get; set; }
        public byte[] TimeStamp { get; set; }
        public List<NotaFiscalDeSaida> NotasFiscaisDeSaida { get; set; }

        /// <summary>
        /// Wraps only an outgoing-invoice id so the order can list several.
        /// </summary>
        public class NotaFiscalDeSaida
        {
            public int IdNotaFiscalDeSaida { get; set; }
        }
    }
}

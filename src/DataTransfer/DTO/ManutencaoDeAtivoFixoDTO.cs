/*
 * Carries one fixed-asset maintenance record: type, asset, reference date, notes, optional
 * hour-meter or odometer reading, agricultural year, supplier and a TimeStamp, plus a list of
 * nested Item lines.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class ManutencaoDeAtivoFixoDTO
    {
        public string Tipo { get; set; }
        public ItemDeImobilizadoDTO ItemDeImobilizado { get; set; }
        public DateTime DataReferencia { get; set; }
        public string Notas { get; set; }
        /// <summary>
        /// Null when no reading is recorded.
        /// </summary>
        public int? HorimetroOdometro { get; set; }
        public int IdAnoAgricola { get; set; }
        public ClienteFornecedorDTO Fornecedor { get; set; }
        public byte[] TimeStamp { get; set; }
        public List<Item> Itens { get; set; }

        /// <summary>
        /// One line of the maintenance; IdManutencao links it back to the parent record.
        /// </summary>
        public class Item
        {
            public int Id { get; set; }
            public int IdManutencao { get; set; }
            public string Descricao { get; set; }
            public decimal Quantidade { get; set; }
            public string Unidade { get; set; }
            public decimal Valor { get; set; }
        }
    }
}

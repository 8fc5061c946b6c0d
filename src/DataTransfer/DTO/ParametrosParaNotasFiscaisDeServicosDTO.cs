/*
 * Carries a company's service-invoice settings: tax service codes, revenue account, optional unit,
 * place, model, CFOP and due date, billable items and preferences.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataTransfer.DTO
{
    public class ParametrosParaNotasFiscaisDeServicosDTO
    {
        public int IdEmpresa { get; set; }
        public int? IdServicoISS { get; set; }
        public int? IdServicoNbs { get; set; }
        public int IdContaDeReceita { get; set; }
        public int? IdUnidadeDeNegocio { get; set; }
        public int? IdMunicipioDePrestacao { get; set; }
        public int? IdModeloDeDocumento { get; set; }
        public int? IdCfop { get; set; }
        public DateTime? DataDeVencimento { get; set; }
        public string ModoDeDescricaoDosServicos { get; set; }
        public string NaturezaTributacaoMunicipal { get; set; }
        /// <summary>
        /// Computed on each read as a deferred projection of Faturaveis to their ids, so it
        /// reflects later list changes; with items of ids 4 and 7 it yields 4, 7, and reading it
        /// while Faturaveis is null throws ArgumentNullException.
        /// </summary>
        public IEnumerable<int> IdsFaturaveis => Faturaveis.Select(f => f.Id);
        public List<FaturavelDTO> Faturaveis { get; set; }
        public PreferenciasDTO Preferencias { get; set; }

        public class PreferenciasDTO
        {
            public bool IsConsolidarNotasDoMesmoSacado { get; set; }
            public bool IsEditarNotas { get; set; }
        }
    }
}

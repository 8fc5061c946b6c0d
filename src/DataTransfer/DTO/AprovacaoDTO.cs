/*
 * Carries one approval record: integer operation and situation codes, a text payload in Dados,
 * request and evaluation dates, the company, both users and a justification.
 */
using System;

namespace DataTransfer.DTO
{
    public class AprovacaoDTO
    {
        public int Id { get; set; }
        public int CodigoDaOperacao { get; set; }
        public int CodigoDaSituacao { get; set; }
        public string Dados { get; set; }
        public DateTime DataDaSolicitacao { get; set; }
        /// <summary>
        /// Null when no evaluation date is set.
        /// </summary>
        public DateTime? DataDaAvaliacao { get; set; }
        public EmpresaDTO Empresa { get; set; }
        public int? IdOrigem { get; set; }
        public UsuarioDTO UsuarioSolicitante { get; set; }
        public UsuarioDTO UsuarioAvaliador { get; set; }
        public string Justificativa { get; set; }
    }
}

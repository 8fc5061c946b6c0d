/*
 * Carries a process identified by Origem and an optional IdOrigem, its operation and situation as
 * text, a TimeStamp, and the events recorded on it.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class ProcessoDTO
    {
        public string Origem { get; set; }
        public int? IdOrigem { get; set; }
        public string Operacao { get; set; }
        public string Situacao { get; set; }
        public byte[] TimeStamp { get; set; }
        public List<EventoDTO> Eventos { get; set; }

        /// <summary>
        /// Each event points back through IdProcesso and records the user, the moment, and
        /// free-text Dados and Comentarios.
        /// </summary>
        public class EventoDTO
        {
            public int Id { get; set; }
            public int IdProcesso { get; set; }
            public int IdUsuario { get; set; }
            public DateTime DataEHora { get; set; }
            public string Dados { get; set; }
            public string Comentarios { get; set; }
        }
    }
}

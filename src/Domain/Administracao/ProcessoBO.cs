/*
 * Models an approval process that holds a list of events and keeps each event tied to its process.
 * Adding an event stamps it with the process id and repository and subscribes it to the process's
 * PropertyChanged. Later changes to the process's Id or Repositorio then flow into every attached
 * event. Atualiza rebuilds the whole state from a ProcessoDTO. CancelaProcesso adds a cancellation
 * event and sets the status to Cancelado.
 */
namespace Domain.Administracao {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using DataTransfer.DTO;
    using Infra;

    public class ProcessoBO : BasicBO {
        public string Origem { get; set; }
        public int? IdOrigem { get; set; }
        public string Operacao { get; set; }
        public string Situacao { get; set; }
        public string DadosOriginais { get; set; }

        public List<EventoBO> Eventos { get; } = new List<EventoBO>();

        /// <summary>
        /// DadosOriginais is left untouched. Existing events are detached first so that none of
        /// them stays subscribed. DTO events with Id &gt; 0 keep their id, and zero or negative ids
        /// get a fresh one from the repository; for example, ids 7 and 0 become 7 and the next
        /// repository id.
        /// </summary>
        public void Atualiza(ProcessoDTO processoDTO) {
            Origem = processoDTO.Origem;
            IdOrigem = processoDTO.IdOrigem;
            Situacao = processoDTO.Situacao;
            Operacao = processoDTO.Operacao;
            TimeStamp = processoDTO.TimeStamp;
            RemoveEventos();
            foreach (var eventoDTO in processoDTO.Eventos) {
                var evento = new EventoBO {
                    Comentarios = eventoDTO.Comentarios,
                    Dados = eventoDTO.Dados,
                    DataEHora = eventoDTO.DataEHora,
                    Id = eventoDTO.Id > 0 ? eventoDTO.Id : repositorio.Processos.ProximoIdDeEvento(),
                    IdProcesso = eventoDTO.IdProcesso,
                    IdUsuario = eventoDTO.IdUsuario
                };
                AdicionaEvento(evento);
            }
        }

        public void AdicionaEvento(EventoBO evento) 
        {
            Eventos.Add(evento);
            // Overrides any IdProcesso the event already had, so events rebuilt in Atualiza always
            // point at this process.
            evento.IdProcesso = this.Id;
            evento.Repositorio = this.repositorio;
            // Adding the same instance twice lists it twice and subscribes its handler twice. Each
            // RemoveEvento call undoes one of each.
            this.PropertyChanged += evento.ProcessoChanged;
		}

        public void AdicionaEventos(IEnumerable<EventoBO> eventosAAdicionar) 
        {
            foreach (EventoBO evento in eventosAAdicionar)
                AdicionaEvento(evento);
        }

        public void RemoveEvento(EventoBO evento) 
        {
            this.PropertyChanged -= evento.ProcessoChanged;
            Eventos.Remove(evento);
        }

        public void RemoveEventos(IEnumerable<EventoBO> eventos) 
        {
            foreach (EventoBO evento in eventos)
                RemoveEvento(evento);
        }

        public void RemoveEventos() 
        {
            // The list is copied first because RemoveEvento removes from Eventos, and changing a
            // List while enumerating it throws. For the same reason, the overload above must not
            // be given Eventos itself.
            var eventos = Eventos.ToList();
            foreach (EventoBO evento in eventos)
                RemoveEvento(evento);
        }


        public void CancelaProcesso() {
            // Cancelado, Aprovado and Reprovado are final states. Any other value, including null,
            // can be cancelled.
            switch (this.Situacao) {
                case "Cancelado":
                    throw new Exception("Processo já está cancelado!");
                case "Aprovado":
                    throw new Exception("Processo já foi aprovado e não pode ser cancelado!");
                case "Reprovado":
                    throw new Exception("Processo já foi reprovado e não pode ser cancelado!");
            }

            // Throws before any event is created, so a call without a logged-in user leaves the
            // process unchanged.
            var usuarioLogado = this.repositorio.Usuarios.ConsultaUsuarioDaSessao();
            if (usuarioLogado == null) throw new Exception("Usuário não autenticado!");

            var evento = new EventoBO {
                DataEHora = DateTime.Now,
                Id = this.repositorio.Processos.ProximoIdDeEvento(),
                IdProcesso = this.Id,
                IdUsuario = usuarioLogado.Id,
                Comentarios = "CANCELADO PELO USUÁRIO"
            };

            this.AdicionaEvento(evento);
            this.Situacao = "Cancelado";
        }

        public class EventoBO : BasicBO {
            public int IdProcesso { get; set; }

            public int IdUsuario { get; set; }

            public DateTime DataEHora { get; set; }

            public string Dados { get; set; }

            public string Comentarios { get; set; }

            /// <summary>
            /// Expects sender to be the owning ProcessoBO and matches on the property name. For
            /// example, a change named Id copies the process's new Id into IdProcesso.
            /// </summary>
            public void ProcessoChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
                switch (e.PropertyName) {
                    case nameof(this.Id):
                        this.IdProcesso = (sender as ProcessoBO).Id;
                        break;
                    case nameof(this.Repositorio):
                        this.repositorio = (sender as ProcessoBO).Repositorio;
                        break;
                }
            }
        }
    }
}

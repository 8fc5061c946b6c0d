/*
 * Models a purchase requisition, its line items and a text-based approval status. Persisted
 * properties share one pattern: an equality guard, a field write and PropertyChanged
 * notifications. The Id setters also clear a cached related object, which its getter reloads
 * through repositorio. Atualiza copies a DTO in and rebuilds Itens, reusing items by Id. The
 * *ComEvento methods check the status string, move it, append a stamped comment and return an
 * unsaved EventoBO with a JSON payload. Gera* methods build per-recipient e-mail parameters
 * without sending them, while Reporta* methods send one notice and swallow every exception.
 */
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Evento;
using Domain.Imobilizado;
using Infra.Email;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Linq;
using System.Net.Mail;
using System.Text;

namespace Domain.Compras
{
    /// <summary>
    /// Holds the requisition header and owns the items in Itens. Items listen to its
    /// PropertyChanged so that notifications named Id and Repositorio reach them, which only
    /// happens for items added through AdicionaItem.
    /// </summary>
    public class RequisicaoDeCompraBO : BasicBO
    {
        /// <summary>
        /// Every persisted property below returns early when the new value equals the current one,
        /// so assigning the same value raises no PropertyChanged. As a result, Atualiza raises
        /// notifications only for fields the DTO actually changes.
        /// </summary>
        [JsonProperty]
        public DateTime Data
        {
            get { return data; }
            set
            {
                if (data == value)
                {
                    return;
                }
                data = value;
                OnPropertyChanged(nameof(Data));
            }
        }
        [JsonProperty]
        public string Titulo
        {
            get { return titulo; }
            set
            {
                if (titulo == value)
                {
                    return;
                }
                titulo = value;
                OnPropertyChanged(nameof(Titulo));
            }
        }
        /// <summary>
        /// Changing the user Id drops the cached UsuarioBO and announces both Usuario and
        /// IdUsuario, so the next Usuario read queries the repository for the new Id.
        /// </summary>
        [JsonProperty]
        public int IdUsuario
        {
            get { return idUsuario; }
            set
            {
                if (idUsuario == value)
                {
                    return;
                }
                idUsuario = value;
                usuario = null;
                OnPropertyChanged(nameof(Usuario));
                OnPropertyChanged(nameof(IdUsuario));
            }
        }
        /// <summary>
        /// Same cache reset as IdUsuario, here for the cached EmpresaBO.
        /// </summary>
        [JsonProperty]
        public int IdEmpresa
        {
            get { return idEmpresa; }
            set
            {
                if (idEmpresa == value)
                {
                    return;
                }
                idEmpresa = value;
                empresa = null;
                OnPropertyChanged(nameof(Empresa));
                OnPropertyChanged(nameof(IdEmpresa));
            }
        }
        /// <summary>
        /// Nullable: null means no cost center, and in that case the CentroDeCusto getter returns
        /// null without querying.
        /// </summary>
        [JsonProperty]
        public int? IdCentroDeCusto
        {
            get { return idCentroDeCusto; }
            set
            {
                if (idCentroDeCusto == value)
                {
                    return;
                }
                idCentroDeCusto = value;
                centroDeCusto = null;
                OnPropertyChanged(nameof(CentroDeCusto));
                OnPropertyChanged(nameof(IdCentroDeCusto));
            }
        }
        /// <summary>
        /// Holds the workflow status as free text, compared by exact string including accents and
        /// case. The setter does not validate the value, so Atualiza can write any status the DTO
        /// carries, except moving away from Cancelada or Reprovada.
        /// </summary>
        [JsonProperty]
        public string SituacaoDaRequisicao
        {
            get { return situacaoDaRequisicao; }
            set
            {
                if (situacaoDaRequisicao == value)
                {
                    return;
                }
                situacaoDaRequisicao = value;
                // The six Is* flags are computed from this string, so each one is announced here
                // to refresh anything bound to it. There is no Is* flag for 'Aguardando
                // pré-aprovação'; the workflow methods compare that text directly.
                OnPropertyChanged(nameof(IsAguardandoAprovacao));
                OnPropertyChanged(nameof(IsAguardandoProvidenciasParaPreAprovacao));
                OnPropertyChanged(nameof(IsAguardandoProvidenciasParaAprovacao));
                OnPropertyChanged(nameof(IsAprovada));
                OnPropertyChanged(nameof(IsReprovada));
                OnPropertyChanged(nameof(IsCancelada));
                OnPropertyChanged(nameof(SituacaoDaRequisicao));
            }
        }
        [JsonProperty]
        public string NomeDoSolicitante
        {
            get { return nomeDoSolicitante; }
            set
            {
                if (nomeDoSolicitante == value)
                {
                    return;
                }
                nomeDoSolicitante = value;
                OnPropertyChanged(nameof(NomeDoSolicitante));
            }
        }
        /// <summary>
        /// Separate from SituacaoDaRequisicao: the requisition keeps its status while this flag
        /// marks its purchase as closed by hand. AtribuiSituacaoDeCompraEncerrada sets it and
        /// DesfazSituacaoDeCompraEncerrada clears it.
        /// </summary>
        [JsonProperty]
        public bool IsCompraEncerradaManualmente
        {
            get { return isCompraEncerradaManualmente; }
            set
            {
                if (isCompraEncerradaManualmente == value)
                {
                    return;
                }
                isCompraEncerradaManualmente = value;
                OnPropertyChanged(nameof(IsCompraEncerradaManualmente));
            }
        }
        [JsonProperty]
        public bool IsAlteracaoPermitidaAposAprovacao
        {
            get { return isAlteracaoPermitidaAposAprovacao; }
            set
            {
                if (isAlteracaoPermitidaAposAprovacao == value)
                {
                    return;
                }
                isAlteracaoPermitidaAposAprovacao = value;
                OnPropertyChanged(nameof(IsAlteracaoPermitidaAposAprovacao));
            }
        }
        /// <summary>
        /// Accumulates the stamped entries appended by the *ComEvento methods, but Atualiza
        /// replaces it wholesale with the DTO text.
        /// </summary>
        [JsonProperty]
        public string ComentariosDoAvaliador
        {
            get { return comentariosDoAvaliador; }
            set
            {
                if (comentariosDoAvaliador == value)
                {
                    return;
                }
                comentariosDoAvaliador = value;
                OnPropertyChanged(nameof(ComentariosDoAvaliador));
            }
        }
        [JsonProperty]
        public string Tag1
        {
            get { return tag1; }
            set
            {
                if (tag1 == value)
                {
                    return;
                }
                tag1 = value;
                OnPropertyChanged(nameof(Tag1));
            }
        }

        /// <summary>
        /// Lazily loads and caches the requesting user. It throws when the repository returns null
        /// for idUsuario, so reading it for a missing user fails rather than yielding null.
        /// </summary>
        public UsuarioBO Usuario
        {
            get
            {
                if (usuario != null)
                {
                    return usuario;
                }
                usuario = repositorio.Usuarios.Consulta(idUsuario);
                if (usuario == null)
                {
                    throw new Exception(string.Format("Usuario {0} não encontrado!", idUsuario));
                }
                // Keeps a Repositorio the loaded object already has and fills it in only when it
                // is null.
                usuario.Repositorio = usuario.Repositorio ?? repositorio;
                return usuario;
            }
        }
        /// <summary>
        /// Same lazy load, caching and not-found exception as Usuario, keyed by idEmpresa.
        /// </summary>
        public EmpresaBO Empresa
        {
            get
            {
                if (empresa != null)
                {
                    return empresa;
                }
                empresa = repositorio.Empresas.ConsultaEmpresa(idEmpresa);
                if (empresa == null)
                {
                    throw new Exception(string.Format("Empresa {0} não encontrada!", idEmpresa));
                }
                empresa.Repositorio = empresa.Repositorio ?? repositorio;
                return empresa;
            }
        }
        public CentroDeCustoBO CentroDeCusto
        {
            get
            {
                if (centroDeCusto != null)
                {
                    return centroDeCusto;
                }
                // Unlike Usuario and Empresa, a null idCentroDeCusto yields null without touching
                // the repository. Because null is not cached, each such read simply repeats the
                // two checks.
                if (idCentroDeCusto == null)
                {
                    return null;
                }
                centroDeCusto = repositorio.CentrosDeCustos.Consulta(idCentroDeCusto.Value);
                if (centroDeCusto == null)
                {
                    throw new Exception(string.Format("Centro de custo {0} não encontrado!", idCentroDeCusto));
                }
                centroDeCusto.Repositorio = centroDeCusto.Repositorio ?? repositorio;
                return centroDeCusto;
            }
        }
        /// <summary>
        /// Each flag is an exact, case-sensitive comparison against the status text written by the
        /// workflow methods. Any other or differently spelled text makes all six false.
        /// </summary>
        public bool IsAguardandoAprovacao
        {
            get { return SituacaoDaRequisicao == "Aguardando aprovação"; }
        }
        public bool IsAguardandoProvidenciasParaPreAprovacao
        {
            get { return SituacaoDaRequisicao == "Aguardando providências para pré-aprovação"; }
        }
        public bool IsAguardandoProvidenciasParaAprovacao
        {
            get { return SituacaoDaRequisicao == "Aguardando providências para aprovação"; }
        }
        public bool IsAprovada
        {
            get { return SituacaoDaRequisicao == "Aprovada"; }
        }
        public bool IsReprovada
        {
            get { return SituacaoDaRequisicao == "Reprovada"; }
        }
        public bool IsCancelada
        {
            get { return SituacaoDaRequisicao == "Cancelada"; }
        }

        /// <summary>
        /// Registers an item as owned by this requisition: the item joins Itens, takes this
        /// requisition's Id and repositorio, and subscribes to PropertyChanged. Adding the same
        /// instance twice lists it twice and subscribes it twice.
        /// </summary>
        public void AdicionaItem(Item item)
        {
            Itens.Add(item);
            // Copied now so that an item added after the requisition has an Id is linked at once.
            // Later notifications named Id reach the item through RequisicaoChanged.
            item.IdRequisicaoDeCompra = Id;
            item.Repositorio = repositorio;
            // This subscription keeps the item attached to the requisition's event until it is
            // removed. Atualiza unsubscribes every current item before clearing the list.
            PropertyChanged += item.RequisicaoChanged;
        }

        /// <summary>
        /// Adds the items in enumeration order through AdicionaItem, so each gets the same linking.
        /// A null sequence throws before anything is added.
        /// </summary>
        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (Item item in itens)
            {
                AdicionaItem(item);
            }
        }

        /// <summary>
        /// Validates the DTO, then copies its header fields and rebuilds Itens from it. Nothing
        /// changes when a validation check fails. A failure later, during the item rebuild, can
        /// leave the header already updated.
        /// </summary>
        public void Atualiza(RequisicaoDeCompraDTO requisicaoDTO)
        {
            // Checks append to one buffer instead of throwing at once, so a single exception
            // reports every failed rule.
            var msgs = new StringBuilder();
            if (requisicaoDTO.Data <= SqlDateTime.MinValue)
            {
                msgs.AppendLine("Data de emissão inválida!");
            }
            if (requisicaoDTO.IdEmpresa == 0)
            {
                msgs.AppendLine("Empresa não informada!");
            }
            // Cancelled and rejected requisitions cannot change status here: the DTO must carry
            // the same status, so Atualiza cannot reopen them. From any other status, the DTO can
            // set any status, including Cancelada.
            if (IsCancelada && !requisicaoDTO.IsCancelada)
            {
                msgs.AppendLine("Alteração de situação não permitida!");
            }
            if (IsReprovada && !requisicaoDTO.IsReprovada)
            {
                msgs.AppendLine("Alteração de situação não permitida!");
            }
            // Each message ends with a line break, so two failures give a two-line exception
            // message.
            if (msgs.Length > 0) throw new Exception(msgs.ToString());
            ComentariosDoAvaliador = requisicaoDTO.ComentariosDoAvaliador;
            Data = requisicaoDTO.Data;
            // A DTO without a cost center object clears IdCentroDeCusto to null rather than
            // keeping the old value.
            IdCentroDeCusto = requisicaoDTO.CentroDeCusto?.Id;
            IdEmpresa = requisicaoDTO.IdEmpresa;
            IdUsuario = requisicaoDTO.IdUsuario;
            IsAlteracaoPermitidaAposAprovacao = requisicaoDTO.IsAlteracaoPermitidaAposAprovacao;
            IsCompraEncerradaManualmente = requisicaoDTO.IsCompraEncerradaManualmente;
            NomeDoSolicitante = requisicaoDTO.NomeDoSolicitante;
            SituacaoDaRequisicao = requisicaoDTO.SituacaoDaRequisicao;
            Tag1 = requisicaoDTO.Tag1;
            Titulo = requisicaoDTO.Titulo;
            TimeStamp = requisicaoDTO.TimeStamp;

            // Existing items are indexed by Id before the list is cleared, so DTO items with a
            // matching Id update the same instances. ToDictionary throws if two current items
            // share an Id.
            var itensAntigos = Itens.ToDictionary(i => i.Id);
            // Unsubscribing before Clear stops dropped items from receiving this requisition's
            // changes. Kept items are subscribed again by AdicionaItem below.
            foreach (var item in Itens)
                PropertyChanged -= item.RequisicaoChanged;
            Itens.Clear();
            foreach (var itemDTO in requisicaoDTO.Itens)
            {
                // A DTO Id that matches a current item reuses that instance; any other Id gets a
                // fresh Item, and old items absent from the DTO are dropped. Example: current Ids
                // 5 and 6 with DTO Ids 5 and 9 give the old item 5, updated, plus a new item, and
                // item 6 is gone.
                var item = itensAntigos.ContainsKey(itemDTO.Id) ? itensAntigos[itemDTO.Id] : new Item();
                item.Aplicacao = itemDTO.Aplicacao;
                item.Destino = itemDTO.Destino;
                item.IdCentroDeCusto = itemDTO.CentroDeCusto?.Id;
                item.IdContaDebito = itemDTO.ContaDebito?.Id;
                item.IdItemDeEstoque = itemDTO.IdItemDeEstoque;
                item.IdItemDeImobilizado = itemDTO.IdItemDeImobilizado;
                // AdicionaItem below overwrites this with the requisition's own Id, so that Id is
                // the one the item ends up with.
                item.IdRequisicaoDeCompra = itemDTO.IdRequisicaoDeCompra;
                item.IdUnidadeDeMedida = itemDTO.IdUnidadeDeMedida;
                item.NomeDoItem = itemDTO.NomeDoItem;
                item.Observacoes = itemDTO.Observacoes;
                item.Prioridade = itemDTO.Prioridade;
                item.Quantidade = itemDTO.Quantidade;
                item.Referencia = itemDTO.Referencia;
                item.ReferenciaAlternativa = itemDTO.ReferenciaAlternativa;
                // Relinks every item, reused or new, so each item in the rebuilt list has this
                // requisition's repositorio and a fresh subscription.
                AdicionaItem(item);
            }
        }

        /// <summary>
        /// Builds, but does not save, the next version. Its number is the repository's latest
        /// version number for this Id plus one (3 gives 4), and it holds a reference to this live
        /// object, not a copy.
        /// </summary>
        public VersaoDeRequisicaoDeCompraBO GeraVersao()
        {
            var numeroDaVersao = repositorio.VersoesDeRequisicoesDeCompras.ConsultaNumeroDaUltimaVersao(Id);
            return new VersaoDeRequisicaoDeCompraBO
            {
                IdRequisicao = Id,
                NumeroDaVersao = numeroDaVersao + 1,
                Repositorio = repositorio,
                Requisicao = this
            };
        }

        /// <summary>
        /// Moves from 'Aguardando pré-aprovação' to 'Aguardando aprovação' without comments or an
        /// event. PreAprovaComEvento makes the same move and also records both.
        /// </summary>
        public void PreAprova()
        {
            if (SituacaoDaRequisicao != "Aguardando pré-aprovação")
            {
                throw new Exception(string.Format(
                    "Operação não permitida para requisições que se encontram na situação '{0}'!",
                    SituacaoDaRequisicao));
            }
            SituacaoDaRequisicao = "Aguardando aprovação";
        }
        
        /// <summary>
        /// Approves only from 'Aguardando aprovação'. Unlike AprovaComEvento, it does not accept
        /// 'Aguardando providências para aprovação'.
        /// </summary>
        public void Aprova()
        {
            if (SituacaoDaRequisicao != "Aguardando aprovação")
            {
                throw new Exception("Operação permitida apenas para requisições aguardando aprovação!");
            }
            SituacaoDaRequisicao = "Aprovada";
        }

        /// <summary>
        /// Makes the same status move as PreAprova, records the comments and returns an event
        /// describing the move. The status changes before the event is built, so a null
        /// usuarioAvaliador throws with the requisition already moved.
        /// </summary>
        public EventoBO PreAprovaComEvento(UsuarioBO usuarioAvaliador, string comentarios)
        {
            if (SituacaoDaRequisicao != "Aguardando pré-aprovação")
            {
                throw new Exception("Para esta operação a requisição deve estar aguardando pré-aprovação!");
            }
            SituacaoDaRequisicao = "Aguardando aprovação";
            // Blank or whitespace-only comments add nothing to ComentariosDoAvaliador, but they
            // are still copied as given into the event payload.
            if (!string.IsNullOrWhiteSpace(comentarios))
            {
                // Each entry is stamped as [evaluator name, day/month/two-digit year hour:minute]
                // in local time. The separators come from the current culture, because '/' and ':'
                // in a custom format are culture-dependent.
                var comentario = string.Format("[{0}, {1:dd/MM/yy HH:mm}] {2}", usuarioAvaliador.Nome, DateTime.Now,
                    comentarios);
                // The first entry stands alone; later ones are joined with a space, newline and
                // carriage return. Entries therefore accumulate in order and nothing earlier is
                // lost.
                ComentariosDoAvaliador = string.IsNullOrWhiteSpace(ComentariosDoAvaliador)
                    ? comentario
                    : ComentariosDoAvaliador + " \n\r" + comentario;
            }
            // This payload, serialized to JSON below, is what the event carries. Its fields are
            // IdAprovador and NomeDoAprovador, while the rejection and provisions payloads use
            // IdAvaliador and NomeDoAvaliador.
            var rc = new RequisicaoDeCompraPreAprovada
            {
                IdRequisicao = Id,
                IdAprovador = usuarioAvaliador.Id,
                NomeDoAprovador = usuarioAvaliador.Nome,
                Comentarios = comentarios
            };
            // Classe names the payload type as a string, and Origem with IdOrigem points back at
            // this requisition. DataEHoraDaCriacao is local time, like the comment stamp.
            return new EventoBO
            {
                Classe = "RequisicaoDeCompraPreAprovada",
                Dados = JsonConvert.SerializeObject(rc),
                DataEHoraDaCriacao = DateTime.Now,
                IdOrigem = Id,
                IdUsuario = usuarioAvaliador.Id,
                Origem = "RequisicaoDeCompraBO",
                Repositorio = Repositorio
            };
        }

        /// <summary>
        /// Accepts both 'Aguardando aprovação' and 'Aguardando providências para aprovação', so a
        /// requisition returned for provisions can be approved directly without returning to
        /// waiting first.
        /// </summary>
        public EventoBO AprovaComEvento(UsuarioBO usuarioAvaliador, string comentarios)
        {
            if (SituacaoDaRequisicao != "Aguardando aprovação" 
                && SituacaoDaRequisicao != "Aguardando providências para aprovação")
            {
                throw new Exception("Operação permitida apenas para requisições aguardando aprovação!");
            }
            SituacaoDaRequisicao = "Aprovada";
            if (!string.IsNullOrWhiteSpace(comentarios))
            {
                var comentario = string.Format("[{0}, {1:dd/MM/yy HH:mm}] {2}", usuarioAvaliador.Nome, DateTime.Now,
                    comentarios);
                ComentariosDoAvaliador = string.IsNullOrWhiteSpace(ComentariosDoAvaliador)
                    ? comentario
                    : ComentariosDoAvaliador + " \n\r" + comentario;
            }
            var rc = new RequisicaoDeCompraAprovada
            {
                IdRequisicao = Id,
                IdAprovador = usuarioAvaliador.Id,
                NomeDoAprovador = usuarioAvaliador.Nome,
                Comentarios = comentarios
            };
            return new EventoBO
            {
                Classe = "RequisicaoDeCompraAprovada",
                Dados = JsonConvert.SerializeObject(rc),
                DataEHoraDaCriacao = DateTime.Now,
                IdOrigem = Id,
                IdUsuario = usuarioAvaliador.Id,
                Origem = "RequisicaoDeCompraBO",
                Repositorio = Repositorio
            };
        }

        public EventoBO ReprovaComEvento(UsuarioBO usuarioAvaliador, string comentarios)
        {
            // Rejection is allowed from any of the four waiting states, before or after
            // pre-approval. Aprovada, Cancelada, Reprovada and any other text throw.
            if (SituacaoDaRequisicao != "Aguardando aprovação"
                && SituacaoDaRequisicao != "Aguardando providências para aprovação"
                && SituacaoDaRequisicao != "Aguardando pré-aprovação"
                && SituacaoDaRequisicao != "Aguardando providências para pré-aprovação")
            {
                throw new Exception("Operação permitida apenas devido à situação atual da requisição!");
            }
            SituacaoDaRequisicao = "Reprovada";
            if (!string.IsNullOrWhiteSpace(comentarios))
            {
                var comentario = string.Format("[{0}, {1:dd/MM/yy HH:mm}] {2}", usuarioAvaliador.Nome, DateTime.Now,
                    comentarios);
                ComentariosDoAvaliador = string.IsNullOrWhiteSpace(ComentariosDoAvaliador)
                    ? comentario
                    : ComentariosDoAvaliador + " \n\r" + comentario;
            }
            // Uses IdAvaliador and NomeDoAvaliador, not the Aprovador names of the approval
            // payloads.
            var rc = new RequisicaoDeCompraReprovada
            {
                IdRequisicao = Id,
                IdAvaliador = usuarioAvaliador.Id,
                NomeDoAvaliador = usuarioAvaliador.Nome,
                Comentarios = comentarios
            };
            return new EventoBO
            {
                Classe = "RequisicaoDeCompraReprovada",
                Dados = JsonConvert.SerializeObject(rc),
                DataEHoraDaCriacao = DateTime.Now,
                IdOrigem = Id,
                IdUsuario = usuarioAvaliador.Id,
                Origem = "RequisicaoDeCompraBO",
                Repositorio = Repositorio
            };
        }

        /// <summary>
        /// Returns a requisition awaiting pre-approval to its requester. Comments are mandatory
        /// because they carry the requested provisions.
        /// </summary>
        public EventoBO SolicitaProvidenciasParaPreAprovacaoComEvento(UsuarioBO usuarioAvaliador, string comentarios)
        {
            if (SituacaoDaRequisicao != "Aguardando pré-aprovação")
            {
                throw new Exception(string.Format(
                    "Operação não permitida para requisições que se encontram na situação '{0}'!",
                    SituacaoDaRequisicao));
            }
            if (string.IsNullOrWhiteSpace(comentarios))
            {
                throw new Exception("Informe as providências no campo 'Comentários'!");
            }
            SituacaoDaRequisicao = "Aguardando providências para pré-aprovação";
            // By this point comentarios is known to be non-blank, so the stamped entry is always
            // appended.
            if (!string.IsNullOrWhiteSpace(comentarios))
            {
                var comentario = string.Format("[{0}, {1:dd/MM/yy HH:mm}] {2}", usuarioAvaliador.Nome, DateTime.Now,
                    comentarios);
                ComentariosDoAvaliador = string.IsNullOrWhiteSpace(ComentariosDoAvaliador)
                    ? comentario
                    : ComentariosDoAvaliador + " \n\r" + comentario;
            }
            // Shares its payload type and Classe with SolicitaProvidenciasParaAprovacaoComEvento;
            // only the resulting status tells which stage the return came from.
            var rc = new RequisicaoDeCompraRetornadaParaProvidencias
            {
                IdRequisicao = Id,
                IdAvaliador = usuarioAvaliador.Id,
                NomeDoAvaliador = usuarioAvaliador.Nome,
                Comentarios = comentarios
            };
            return new EventoBO
            {
                Classe = "RequisicaoDeCompraRetornadaParaProvidencias",
                Dados = JsonConvert.SerializeObject(rc),
                DataEHoraDaCriacao = DateTime.Now,
                IdOrigem = Id,
                IdUsuario = usuarioAvaliador.Id,
                Origem = "RequisicaoDeCompraBO",
                Repositorio = Repositorio
            };
        }

        /// <summary>
        /// Same as the pre-approval variant, but moves from 'Aguardando aprovação' to 'Aguardando
        /// providências para aprovação'. AprovaComEvento and ReprovaComEvento both accept that
        /// resulting state.
        /// </summary>
        public EventoBO SolicitaProvidenciasParaAprovacaoComEvento(UsuarioBO usuarioAvaliador, string comentarios)
        {
            if (SituacaoDaRequisicao != "Aguardando aprovação")
            {
                throw new Exception(string.Format(
                    "Operação não permitida para requisições que se encontram na situação '{0}'!",
                    SituacaoDaRequisicao));
            }
            if (string.IsNullOrWhiteSpace(comentarios))
            {
                throw new Exception("Informe as providências no campo 'Comentários'!");
            }
            SituacaoDaRequisicao = "Aguardando providências para aprovação";
            if (!string.IsNullOrWhiteSpace(comentarios))
            {
                var comentario = string.Format("[{0}, {1:dd/MM/yy HH:mm}] {2}", usuarioAvaliador.Nome, DateTime.Now,
                    comentarios);
                ComentariosDoAvaliador = string.IsNullOrWhiteSpace(ComentariosDoAvaliador)
                    ? comentario
                    : ComentariosDoAvaliador + " \n\r" + comentario;
            }
            var rc = new RequisicaoDeCompraRetornadaParaProvidencias
            {
                IdRequisicao = Id,
                IdAvaliador = usuarioAvaliador.Id,
                NomeDoAvaliador = usuarioAvaliador.Nome,
                Comentarios = comentarios
            };
            return new EventoBO
            {
                Classe = "RequisicaoDeCompraRetornadaParaProvidencias",
                Dados = JsonConvert.SerializeObject(rc),
                DataEHoraDaCriacao = DateTime.Now,
                IdOrigem = Id,
                IdUsuario = usuarioAvaliador.Id,
                Origem = "RequisicaoDeCompraBO",
                Repositorio = Repositorio
            };
        }

        /// <summary>
        /// Cancels from any status other than Cancelada and Reprovada, so approved requisitions and
        /// those awaiting any step can be cancelled. No event or comment is produced.
        /// </summary>
        public void Cancela()
        {
            if (IsCancelada)
            {
                throw new Exception("Requisição já cancelada anteriormente!");
            }
            if (IsReprovada)
            {
                throw new Exception("Operação não permitida para requisição reprovada!");
            }
            SituacaoDaRequisicao = "Cancelada";
        }

        /// <summary>
        /// Only a cancelled requisition is refused. Calling it again while the flag is already true
        /// changes nothing and raises no notification.
        /// </summary>
        public void AtribuiSituacaoDeCompraEncerrada()
        {
            if (IsCancelada)
            {
                throw new Exception(string.Format(
                    "Operação não permitida para requisição na situação '{0}'!",
                    SituacaoDaRequisicao));
            }
            IsCompraEncerradaManualmente = true;
        }

        /// <summary>
        /// Throws unless the flag is set, so undoing twice in a row fails the second time.
        /// </summary>
        public void DesfazSituacaoDeCompraEncerrada()
        {
            if (!IsCompraEncerradaManualmente)
            {
                throw new Exception("A requisição não se encontra na situação de compra encerrada!");
            }
            IsCompraEncerradaManualmente = false;
        }


        /// <summary>
        /// Builds one unsent e-mail per recipient asking for pre-approval. A missing template, base
        /// URL or recipient throws before any message is built.
        /// </summary>
        public List<ParametrosParaEMail> GeraSolicitacoesDePreAprovacao(IEnumerable<int> idsUsuarios)
        {
            // The template is looked up by a fixed name within this requisition's company, so each
            // company needs its own template.
            var modelo = repositorio.ModelosDeEmails.Consulta("Solicitação de pré-aprovação de requisição de compra", IdEmpresa);
            if (modelo == null)
            {
                throw new Exception("Modelo de e-mail de solicitação não encontrado!");
            }
            // Repositorio is assigned before modelo.Conta is read below.
            modelo.Repositorio = repositorio;
            // URL_BASE prefixes the link; an empty or missing value throws instead of producing a
            // link without a base.
            var urlBase = repositorio.ParametrosDeSistema.ValorDeParametro("URL_BASE");
            if (string.IsNullOrEmpty(urlBase))
            {
                throw new Exception("Url base não parametrizada!");
            }
            var usuarios = repositorio.Usuarios.ListaUsuarios(idsUsuarios);
            // Only counts are compared: if the repository finds fewer users than Ids were
            // requested, the whole batch fails. Count() enumerates idsUsuarios a second time.
            if (usuarios.Count != idsUsuarios.Count())
            {
                throw new Exception("Usuário(s) de destino não encontrado(s)!");
            }
            var parametros = new List<ParametrosParaEMail>();
            foreach (var usuario in usuarios)
            {
                // Host, port, credentials, token and SSL setting all come from the template's
                // account, and the sender address is the account's user name. Only the recipient
                // differs per message.
                ParametrosParaEMail parametro = new ParametrosParaEMail
                {
                    Host = modelo.Conta.ServidorSMTP,
                    Porta = modelo.Conta.Porta,
                    NomeDoUsuario = modelo.Conta.Usuario,
                    Senha = modelo.Conta.Senha,
                    Token = modelo.Conta.Token,
                    IsSslHabilitado = modelo.Conta.IsSslHabilitado,
                    Remetente = modelo.Conta.Usuario,
                    Destinatarios = new List<string> { usuario.Email },
                    EmailsParaResposta = modelo.Conta.EmailParaResposta,
                    Assunto = modelo.Assunto.Replace("[Número da RC]", Id.ToString()),
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'>" + modelo.Texto
                };
                // Newlines in the template text become <br/> before placeholders are replaced, so
                // the inserted number and link are not affected.
                parametro.Texto = parametro.Texto.Replace("\n", "<br/>");
                // Replacement is exact and case-sensitive; with Id 57, 'RC [Número da RC]' becomes
                // 'RC 57'. The approval method uses a different placeholder.
                parametro.Texto = parametro.Texto.Replace("[Número da RC]", Id.ToString());
                // The link path combines the base URL, the database name, this requisition's Uid
                // and the recipient's user Id, so each recipient gets a distinct link into the
                // pre-approval form.
                parametro.Texto = parametro.Texto.Replace("[Link]",
                    string.Format("<a href={0}/Documentos/RequisicoesDeCompras/FormularioDePreAprovacao/{1}/{2}/{3}>Ver detalhes da requisição</a>",
                    urlBase, repositorio.DatabaseName, Uid, usuario.Id));
                parametro.Texto = parametro.Texto + "</body>";
                parametros.Add(parametro);
            }
            return parametros;
        }

        /// <summary>
        /// Mirrors GeraSolicitacoesDePreAprovacao but uses the approval template, the '[Número da
        /// Requisição]' placeholder in both subject and body, and the FormularioDeAprovacao path.
        /// </summary>
        public List<ParametrosParaEMail> GeraSolicitacoesDeAprovacao(IEnumerable<int> idsUsuarios)
        {
            var modelo = repositorio.ModelosDeEmails.Consulta("Solicitação de aprovação de requisição de compra", IdEmpresa);
            if (modelo == null)
            {
                throw new Exception("Modelo de e-mail de solicitação não encontrado!");
            }
            modelo.Repositorio = repositorio;
            var urlBase = repositorio.ParametrosDeSistema.ValorDeParametro("URL_BASE");
            if (string.IsNullOrEmpty(urlBase))
            {
                throw new Exception("Url base não parametrizada!");
            }
            var usuarios = repositorio.Usuarios.ListaUsuarios(idsUsuarios);
            if (usuarios.Count != idsUsuarios.Count())
            {
                throw new Exception("Usuário(s) de destino não encontrado(s)!");
            }
            var parametros = new List<ParametrosParaEMail>();
            foreach (var usuario in usuarios)
            {
                ParametrosParaEMail parametro = new ParametrosParaEMail
                {
                    Host = modelo.Conta.ServidorSMTP,
                    Porta = modelo.Conta.Porta,
                    NomeDoUsuario = modelo.Conta.Usuario,
                    Senha = modelo.Conta.Senha,
                    Token = modelo.Conta.Token,
                    IsSslHabilitado = modelo.Conta.IsSslHabilitado,
                    Remetente = modelo.Conta.Usuario,
                    Destinatarios = new List<string> { usuario.Email },
                    EmailsParaResposta = modelo.Conta.EmailParaResposta,
                    Assunto = modelo.Assunto.Replace("[Número da Requisição]", Id.ToString()),
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'>" + modelo.Texto
                };
                parametro.Texto = parametro.Texto.Replace("\n", "<br/>");
                parametro.Texto = parametro.Texto.Replace("[Número da Requisição]", Id.ToString());
                parametro.Texto = parametro.Texto.Replace("[Link]",
                    string.Format("<a href={0}/Documentos/RequisicoesDeCompras/FormularioDeAprovacao/{1}/{2}/{3}>Ver detalhes da requisição</a>",
                    urlBase, repositorio.DatabaseName, Uid, usuario.Id));
                parametro.Texto = parametro.Texto + "</body>";
                parametros.Add(parametro);
            }
            return parametros;
        }

        /// <summary>
        /// Notifies whoever last requested pre-approval that it was granted. Every early return and
        /// every exception, including a send failure, ends the method quietly, so callers cannot
        /// tell whether a message went out.
        /// </summary>
        public void ReportaPreAprovacao(string nomeDoAvaliador, string comentarios)
        {
            try
            {
                // The matching transaction with the highest Id decides the requester. Module and
                // action are matched by exact text.
                var transacao = repositorio.TransacoesRealizadas.ListaTransacoes("REQUISIÇÕES DE COMPRAS", Id)
                    .Where(t => t.Transacao == "SOLICITAÇÃO DE PRÉ-APROVAÇÃO")
                    .OrderByDescending(t => t.Id).FirstOrDefault();
                if (transacao == null)
                {
                    return;
                }
                // The requester is looked up by the user name stored on the transaction, not by
                // the requisition's IdUsuario.
                var solicitante = repositorio.Usuarios.Consulta(transacao.NomeDoUsuario);
                if (solicitante == null || string.IsNullOrWhiteSpace(solicitante.Email))
                {
                    return;
                }
                // The template supplies only the SMTP account here; its subject and text are
                // unused because both are built inline below.
                var modelo = repositorio.ModelosDeEmails
                .Consulta("Solicitação de pré-aprovação de requisição de compra", IdEmpresa);
                if (modelo == null)
                {
                    return;
                }
                modelo.Repositorio = repositorio;
                ParametrosParaEMail parametro = new ParametrosParaEMail
                {
                    Host = modelo.Conta.ServidorSMTP,
                    Porta = modelo.Conta.Porta,
                    NomeDoUsuario = modelo.Conta.Usuario,
                    Senha = modelo.Conta.Senha,
                    Token = modelo.Conta.Token,
                    IsSslHabilitado = modelo.Conta.IsSslHabilitado,
                    Remetente = modelo.Conta.Usuario,
                    Destinatarios = new List<string> { solicitante.Email },
                    EmailsParaResposta = modelo.Conta.EmailParaResposta,
                    Assunto = string.Format("Requisição de compra {0} pré-aprovada", Id),
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'><br/><br/>"
                };
                // Body lines follow a fixed order: requisition, evaluator, status, then comments
                // only when they are non-blank.
                parametro.Texto += string.Format("Requisicao: {0}<br/>", Id);
                parametro.Texto += "Avaliador: " + nomeDoAvaliador + "<br/>";
                parametro.Texto += "Situação: Pré-aprovada<br/>";
                if (!string.IsNullOrWhiteSpace(comentarios))
                {
                    parametro.Texto += "Comentários: " + comentarios + "<br/>";
                }
                parametro.Texto += "</body>";
                // The send runs inside the try, so any exception it throws is swallowed by the
                // empty catch below.
                new EmailSender().Send(parametro);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as ReportaPreAprovacao, but it uses the latest 'SOLICITAÇÃO DE APROVAÇÃO'
        /// transaction and puts Aprovada in the subject and body.
        /// </summary>
        public void ReportaAprovacao(string nomeDoAvaliador, string comentarios)
        {
            try
            {
                var transacao = repositorio.TransacoesRealizadas.ListaTransacoes("REQUISIÇÕES DE COMPRAS", Id)
                    .Where(t => t.Transacao == "SOLICITAÇÃO DE APROVAÇÃO")
                    .OrderByDescending(t => t.Id).FirstOrDefault();
                if (transacao == null)
                {
                    return;
                }
                var solicitante = repositorio.Usuarios.Consulta(transacao.NomeDoUsuario);
                if (solicitante == null || string.IsNullOrWhiteSpace(solicitante.Email))
                {
                    return;
                }
                var modelo = repositorio.ModelosDeEmails
                .Consulta("Solicitação de aprovação de requisição de compra", IdEmpresa);
                if (modelo == null)
                {
                    return;
                }
                modelo.Repositorio = repositorio;
                ParametrosParaEMail parametro = new ParametrosParaEMail
                {
                    Host = modelo.Conta.ServidorSMTP,
                    Porta = modelo.Conta.Porta,
                    NomeDoUsuario = modelo.Conta.Usuario,
                    Senha = modelo.Conta.Senha,
                    Token = modelo.Conta.Token,
                    IsSslHabilitado = modelo.Conta.IsSslHabilitado,
                    Remetente = modelo.Conta.Usuario,
                    Destinatarios = new List<string> { solicitante.Email },
                    EmailsParaResposta = modelo.Conta.EmailParaResposta,
                    Assunto = string.Format("Requisição de compra {0} aprovada", Id),
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'><br/><br/>"
                };
                parametro.Texto += string.Format("Requisicao: {0}<br/>", Id);
                parametro.Texto += "Avaliador: " + nomeDoAvaliador + "<br/>";
                parametro.Texto += "Situação: Aprovada<br/>";
                if (!string.IsNullOrWhiteSpace(comentarios))
                {
                    parametro.Texto += "Comentários: " + comentarios + "<br/>";
                }
                parametro.Texto += "</body>";
                new EmailSender().Send(parametro);
            }
            catch
            {
            }
        }

        public void ReportaReprovacao(string nomeDoAvaliador, string comentarios)
        {
            try
            {
                // Looks at both kinds of request and takes the newest, since a rejection can come
                // before or after pre-approval. The SMTP account still comes from the approval
                // template.
                var transacao = repositorio.TransacoesRealizadas.ListaTransacoes("REQUISIÇÕES DE COMPRAS", Id)
                    .Where(t => t.Transacao == "SOLICITAÇÃO DE APROVAÇÃO"
                    || t.Transacao == "SOLICITAÇÃO DE PRÉ-APROVAÇÃO")
                    .OrderByDescending(t => t.Id).FirstOrDefault();
                if (transacao == null)
                {
                    return;
                }
                var solicitante = repositorio.Usuarios.Consulta(transacao.NomeDoUsuario);
                if (solicitante == null || string.IsNullOrWhiteSpace(solicitante.Email))
                {
                    return;
                }
                var modelo = repositorio.ModelosDeEmails
                .Consulta("Solicitação de aprovação de requisição de compra", IdEmpresa);
                if (modelo == null)
                {
                    return;
                }
                modelo.Repositorio = repositorio;
                ParametrosParaEMail parametro = new ParametrosParaEMail
                {
                    Host = modelo.Conta.ServidorSMTP,
                    Porta = modelo.Conta.Porta,
                    NomeDoUsuario = modelo.Conta.Usuario,
                    Senha = modelo.Conta.Senha,
                    Token = modelo.Conta.Token,
                    IsSslHabilitado = modelo.Conta.IsSslHabilitado,
                    Remetente = modelo.Conta.Usuario,
                    Destinatarios = new List<string> { solicitante.Email },
                    EmailsParaResposta = modelo.Conta.EmailParaResposta,
                    Assunto = string.Format("Requisição de compra {0} reprovada", Id),
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'><br/><br/>"
                };
                parametro.Texto += string.Format("Requisicao: {0}<br/>", Id);
                parametro.Texto += "Avaliador: " + nomeDoAvaliador + "<br/>";
                parametro.Texto += "Situação: Reprovada<br/>";
                if (!string.IsNullOrWhiteSpace(comentarios))
                {
                    parametro.Texto += "Comentários: " + comentarios + "<br/>";
                }
                parametro.Texto += "</body>";
                new EmailSender().Send(parametro);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Like ReportaReprovacao, it finds the newest request of either kind. It then picks the
        /// template matching that request's kind.
        /// </summary>
        public void ReportaSolicitacaoDeProvidencias(string nomeDoAvaliador, string comentarios)
        {
            try
            {
                var transacao = repositorio.TransacoesRealizadas.ListaTransacoes("REQUISIÇÕES DE COMPRAS", Id)
                    .Where(t => t.Transacao == "SOLICITAÇÃO DE APROVAÇÃO" 
                    || t.Transacao == "SOLICITAÇÃO DE PRÉ-APROVAÇÃO")
                    .OrderByDescending(t => t.Id).FirstOrDefault();
                if (transacao == null)
                {
                    return;
                }
                var solicitante = repositorio.Usuarios.Consulta(transacao.NomeDoUsuario);
                if (solicitante == null || string.IsNullOrWhiteSpace(solicitante.Email))
                {
                    return;
                }
                // A return during pre-approval uses the pre-approval template's account; any other
                // match uses the approval template's.
                var modelo = transacao.Transacao == "SOLICITAÇÃO DE PRÉ-APROVAÇÃO"
                    ? repositorio.ModelosDeEmails.Consulta("Solicitação de pré-aprovação de requisição de compra", IdEmpresa)
                    : repositorio.ModelosDeEmails.Consulta("Solicitação de aprovação de requisição de compra", IdEmpresa);
                if (modelo == null)
                {
                    return;
                }
                modelo.Repositorio = repositorio;
                ParametrosParaEMail parametro = new ParametrosParaEMail
                {
                    Host = modelo.Conta.ServidorSMTP,
                    Porta = modelo.Conta.Porta,
                    NomeDoUsuario = modelo.Conta.Usuario,
                    Senha = modelo.Conta.Senha,
                    Token = modelo.Conta.Token,
                    IsSslHabilitado = modelo.Conta.IsSslHabilitado,
                    Remetente = modelo.Conta.Usuario,
                    Destinatarios = new List<string> { solicitante.Email },
                    EmailsParaResposta = modelo.Conta.EmailParaResposta,
                    Assunto = string.Format("Requisição de compra {0} retornada para providências", Id),
                    Texto = "<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'><br/><br/>"
                };
                parametro.Texto += string.Format("Requisicao: {0}<br/>", Id);
                parametro.Texto += "Avaliador: " + nomeDoAvaliador + "<br/>";
                parametro.Texto += "Situação: Retornada para providências<br/>";
                if (!string.IsNullOrWhiteSpace(comentarios))
                {
                    parametro.Texto += "Comentários: " + comentarios + "<br/>";
                }
                parametro.Texto += "</body>";
                new EmailSender().Send(parametro);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Itens is created by its initializer, so a new requisition starts with an empty list and
        /// no item subscriptions.
        /// </summary>
        public RequisicaoDeCompraBO()
        {
        }

        private DateTime data;
        private string titulo;
        private int idUsuario;
        private int idEmpresa;
        private int? idCentroDeCusto;
        /// <summary>
        /// Caches for the lazy getters; the setter of the matching Id resets each one to null.
        /// </summary>
        private UsuarioBO usuario;
        private EmpresaBO empresa;
        private CentroDeCustoBO centroDeCusto;
        private string situacaoDaRequisicao;
        private string nomeDoSolicitante;
        private bool isCompraEncerradaManualmente;
        private bool isAlteracaoPermitidaAposAprovacao;
        private string comentariosDoAvaliador;
        private string tag1;


        /// <summary>
        /// Get-only, so the list instance never changes and Atualiza edits it in place. Items
        /// placed in it directly, such as by JSON population, bypass AdicionaItem and get no
        /// subscription or repositorio.
        /// </summary>
        [JsonProperty]
        public List<Item> Itens { get; } = new List<Item>();


        /// <summary>
        /// A requisition line item that can reference a stock item and a fixed-asset item through
        /// nullable Ids. Its unit-of-measure getter throws when the unit is not found. It learns
        /// its requisition's Id and repository through RequisicaoChanged.
        /// </summary>
        public class Item : BasicBO
        {
            [JsonProperty]
            public int? IdItemDeEstoque
            {
                get { return idItemDeEstoque; }
                set
                {
                    if (idItemDeEstoque == value)
                    {
                        return;
                    }
                    // Clearing the cached object makes ItemDeEstoque reload for the new Id on its
                    // next read.
                    idItemDeEstoque = value;
                    itemDeEstoque = null;
                    OnPropertyChanged(nameof(ItemDeEstoque));
                    OnPropertyChanged(nameof(IdItemDeEstoque));
                }
            }
            [JsonProperty]
            public int IdRequisicaoDeCompra
            {
                get { return idRequisicaoDeCompra; }
                set
                {
                    if (idRequisicaoDeCompra == value)
                    {
                        return;
                    }
                    idRequisicaoDeCompra = value;
                    OnPropertyChanged(nameof(IdRequisicaoDeCompra));
                }
            }
            [JsonProperty]
            public string Prioridade
            {
                get { return prioridade; }
                set
                {
                    if (prioridade == value)
                    {
                        return;
                    }
                    prioridade = value;
                    OnPropertyChanged(nameof(Prioridade));
                }
            }
            [JsonProperty]
            public decimal Quantidade
            {
                get { return quantidade; }
                set
                {
                    if (quantidade == value)
                    {
                        return;
                    }
                    quantidade = value;
                    OnPropertyChanged(nameof(Quantidade));
                }
            }
            [JsonProperty]
            public string Referencia
            {
                get { return referencia; }
                set
                {
                    if (referencia == value)
                    {
                        return;
                    }
                    referencia = value;
                    OnPropertyChanged(nameof(Referencia));
                }
            }
            [JsonProperty]
            public string Observacoes
            {
                get { return observacoes; }
                set
                {
                    if (observacoes == value)
                    {
                        return;
                    }
                    observacoes = value;
                    OnPropertyChanged(nameof(Observacoes));
                }
            }
            [JsonProperty]
            public string NomeDoItem
            {
                get { return nomeDoItem; }
                set
                {
                    if (nomeDoItem == value)
                    {
                        return;
                    }
                    nomeDoItem = value;
                    OnPropertyChanged(nameof(NomeDoItem));
                }
            }
            [JsonProperty]
            public int IdUnidadeDeMedida
            {
                get { return idUnidadeDeMedida; }
                set
                {
                    if (idUnidadeDeMedida == value)
                    {
                        return;
                    }
                    idUnidadeDeMedida = value;
                    unidadeDeMedida = null;
                    OnPropertyChanged(nameof(UnidadeDeMedida));
                    OnPropertyChanged(nameof(IdUnidadeDeMedida));
                }
            }
            [JsonProperty]
            public string Aplicacao
            {
                get { return aplicacao; }
                set
                {
                    if (aplicacao == value)
                    {
                        return;
                    }
                    aplicacao = value;
                    OnPropertyChanged(nameof(Aplicacao));
                }
            }
            [JsonProperty]
            public int? IdItemDeImobilizado
            {
                get { return idItemDeImobilizado; }
                set
                {
                    if (idItemDeImobilizado == value)
                    {
                        return;
                    }
                    // Same cache reset as IdItemDeEstoque, here for the fixed-asset item.
                    idItemDeImobilizado = value;
                    itemDeImobilizado = null;
                    OnPropertyChanged(nameof(ItemDeImobilizado));
                    OnPropertyChanged(nameof(IdItemDeImobilizado));
                }
            }
            [JsonProperty]
            public string ReferenciaAlternativa
            {
                get { return referenciaAlternativa; }
                set
                {
                    if (referenciaAlternativa == value)
                    {
                        return;
                    }
                    referenciaAlternativa = value;
                    OnPropertyChanged(nameof(ReferenciaAlternativa));
                }
            }
            [JsonProperty]
            public string Destino
            {
                get { return destino; }
                set
                {
                    if (destino == value)
                    {
                        return;
                    }
                    destino = value;
                    OnPropertyChanged(nameof(Destino));
                }
            }
            /// <summary>
            /// Neither the debit account nor the item's cost center has a cached object or lazy
            /// getter; only the Ids are kept.
            /// </summary>
            [JsonProperty]
            public int? IdContaDebito
            {
                get { return idContaDebito; }
                set
                {
                    if (idContaDebito == value)
                    {
                        return;
                    }
                    idContaDebito = value;
                    OnPropertyChanged(nameof(IdContaDebito));
                }
            }
            [JsonProperty]
            public int? IdCentroDeCusto
            {
                get { return idCentroDeCusto; }
                set
                {
                    if (idCentroDeCusto == value)
                    {
                        return;
                    }
                    idCentroDeCusto = value;
                    OnPropertyChanged(nameof(IdCentroDeCusto));
                }
            }

            /// <summary>
            /// Lazy loader like the requisition's CentroDeCusto: a null Id yields null, and a
            /// missing record throws.
            /// </summary>
            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    if (itemDeEstoque != null)
                    {
                        return itemDeEstoque;
                    }
                    if (idItemDeEstoque == null)
                    {
                        return null;
                    }
                    itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque.Value);
                    if (itemDeEstoque == null)
                    {
                        throw new Exception(string.Format("Item de estoque {0} não encontrado!", idItemDeEstoque));
                    }
                    // Unlike UnidadeDeMedida, this replaces any Repositorio the loaded object
                    // already had with the item's own.
                    itemDeEstoque.Repositorio = repositorio;
                    return itemDeEstoque;
                }
            }
            /// <summary>
            /// idUnidadeDeMedida is not nullable, so an item whose unit was never set queries with
            /// 0 and throws if no such unit exists.
            /// </summary>
            public UnidadeDeMedidaBO UnidadeDeMedida
            {
                get
                {
                    if (unidadeDeMedida != null)
                    {
                        return unidadeDeMedida;
                    }
                    unidadeDeMedida = repositorio.UnidadesDeMedida.ConsultaUnidade(idUnidadeDeMedida);
                    if (unidadeDeMedida == null)
                    {
                        throw new Exception(string.Format("Unidade de medida {0} não encontrada!", idUnidadeDeMedida));
                    }
                    unidadeDeMedida.Repositorio = unidadeDeMedida.Repositorio ?? repositorio;
                    return unidadeDeMedida;
                }
            }
            public ItemDeImobilizadoBO ItemDeImobilizado
            {
                get
                {
                    if (itemDeImobilizado != null)
                    {
                        return itemDeImobilizado;
                    }
                    if (idItemDeImobilizado == null)
                    {
                        return null;
                    }
                    itemDeImobilizado = repositorio.ItensDoImobilizado.Consulta(idItemDeImobilizado.Value);
                    if (itemDeImobilizado == null)
                    {
                        throw new Exception(string.Format("Item de imobilizado {0} não encontrado!", idItemDeImobilizado));
                    }
                    itemDeImobilizado.Repositorio = repositorio;
                    return itemDeImobilizado;
                }
            }

            /// <summary>
            /// Handler attached by AdicionaItem. It reacts only to notifications named Id and
            /// Repositorio and ignores all others, including status and header changes.
            /// </summary>
            public void RequisicaoChanged(object sender, PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        // The sender is cast with as, so a sender of another type causes a
                        // NullReferenceException here.
                        IdRequisicaoDeCompra = (sender as RequisicaoDeCompraBO).Id;
                        break;
                    case "Repositorio":
                        // Writes the field directly, so the item raises no PropertyChanged for it,
                        // and already cached related objects keep the repository they were loaded
                        // with.
                        repositorio = (sender as RequisicaoDeCompraBO).Repositorio;
                        break;
                    default:
                        break;
                }
            }

            /// <summary>
            /// Backing fields for the item properties; the last three cache the objects loaded by
            /// the lazy getters.
            /// </summary>
            private int? idItemDeEstoque;
            private int idRequisicaoDeCompra;
            private string prioridade;
            private decimal quantidade;
            private string referencia;
            private string observacoes;
            private string nomeDoItem;
            private int idUnidadeDeMedida;
            private string aplicacao;
            private int? idItemDeImobilizado;
            private string referenciaAlternativa;
            private string destino;
            private int? idContaDebito;
            private int? idCentroDeCusto;
            private ItemDeEstoqueBO itemDeEstoque;
            private UnidadeDeMedidaBO unidadeDeMedida;
            private ItemDeImobilizadoBO itemDeImobilizado;
        }
    }
}

/*
 * Holds one approval request as a change-notifying business object: who asked, for which company,
 * which operation code, its serialized data and its evaluation status. Each setter stores its
 * value and raises change events only when the value differs. The code setters also announce the
 * derived Is* flags so bound views refresh them. The requesting user is loaded lazily from the
 * repository and cached until its id changes. Atualiza copies a DTO in: every field for a new
 * request, or only the evaluation fields for an existing one.
 */
using Constants;
using Constants.VO;
using DataTransfer.DTO;
using System;

namespace Domain.Administracao
{
    public class AprovacaoBO : BasicBO
    {
        private int idUsuarioSolicitante;
        /// <summary>
        /// Cache for UsuarioSolicitante. Null means the user is not loaded yet, and it is reset
        /// whenever IdUsuarioSolicitante changes.
        /// </summary>
        private UsuarioBO usuarioSolicitante;
        private int idEmpresa;
        private DateTime dataDaSolicitacao;
        private int codigoDaOperacao;
        private int? idOrigem;
        private string dados;
        private int codigoDaSituacao;
        private int? idUsuarioAvaliador;
        private DateTime? dataDaAvaliacao;
        private string justificativa;

        public int IdEmpresa 
        { 
            get { return idEmpresa; }
            set
            {
                if (idEmpresa != value)
                {
                    idEmpresa = value;
                    OnPropertyChanged(nameof(IdEmpresa));
                }
            }
        }
        public int IdUsuarioSolicitante 
        { 
            get { return idUsuarioSolicitante; }
            set
            {
                if (idUsuarioSolicitante != value)
                {
                    idUsuarioSolicitante = value;
                    // Drops the cached user so the next UsuarioSolicitante read queries the
                    // repository for the new id. UsuarioSolicitante is announced too, because its
                    // value changes with the id even though it is loaded lazily.
                    usuarioSolicitante = null;
                    OnPropertyChanged(nameof(UsuarioSolicitante));
                    OnPropertyChanged(nameof(IdUsuarioSolicitante));
                }
            }
        }
        public DateTime DataDaSolicitacao 
        { 
            get { return dataDaSolicitacao; }
            set
            {
                // DateTime equality compares ticks only, so a change of Kind alone with the same
                // ticks raises no event.
                if (!DateTime.Equals(dataDaSolicitacao, value))
                {
                    dataDaSolicitacao = value;
                    OnPropertyChanged(nameof(DataDaSolicitacao));
                }
            }
        }
        public int CodigoDaOperacao 
        { 
            get { return codigoDaOperacao; }
            set
            {
                if (codigoDaOperacao != value)
                {
                    codigoDaOperacao = value;
                    // Each Is* operation flag is computed from CodigoDaOperacao, so all eight are
                    // announced here. A new flag added below needs its own line here, or bound
                    // views will show a stale value.
                    OnPropertyChanged(nameof(IsAlteracaoDeVencimentoDeContaAPagar));
                    OnPropertyChanged(nameof(IsAlteracaoDeVencimentoDeContaAReceber));
                    OnPropertyChanged(nameof(IsAlteracaoDeDuplicatasDeFaturaDeVenda));
                    OnPropertyChanged(nameof(IsAlteracaoDeDuplicatasDeNFDeVenda));
                    OnPropertyChanged(nameof(IsAjusteDeEstoque));
                    OnPropertyChanged(nameof(IsCompraSemOrdem));
                    OnPropertyChanged(nameof(IsMedicaoAcimaDaContratada));
                    OnPropertyChanged(nameof(IsPagamentoDeTituloComAcrescimo));
                    OnPropertyChanged(nameof(CodigoDaOperacao));
                }
            }
        }
        public int? IdOrigem 
        { 
            get { return idOrigem; }
            set
            {
                if (idOrigem != value)
                {
                    idOrigem = value;
                    OnPropertyChanged(nameof(IdOrigem));
                }
            }
        }
        public string Dados 
        {
            get { return dados; }
            set
            {
                // Ordinal comparison means a change of letter case alone counts as a change, and
                // null and the empty string are treated as different values.
                if (!string.Equals(dados, value, StringComparison.Ordinal))
                {
                    dados = value;
                    OnPropertyChanged(nameof(Dados));

                }
            }
        }
        public int CodigoDaSituacao 
        { 
            get 
            { 
                return codigoDaSituacao; 
            }
            set
            {
                if (codigoDaSituacao != value)
                {
                    codigoDaSituacao = value;

                    // The four status flags derive from CodigoDaSituacao and are announced after
                    // the new code is stored, so a listener reading any of them sees the new
                    // value.
                    OnPropertyChanged(nameof(IsPendente));
                    OnPropertyChanged(nameof(IsAprovada));
                    OnPropertyChanged(nameof(IsIndeferida));
                    OnPropertyChanged(nameof(IsCancelada));
                    OnPropertyChanged(nameof(CodigoDaSituacao));
                }
            }
        }
        public int? IdUsuarioAvaliador 
        { 
            get { return idUsuarioAvaliador; }
            set
            {
                if (idUsuarioAvaliador != value)
                {
                    idUsuarioAvaliador = value;
                    OnPropertyChanged(nameof(IdUsuarioAvaliador));
                }
            }
        }
        public DateTime? DataDaAvaliacao 
        { 
            get { return dataDaAvaliacao; }
            set
            {
                // Both sides are nullable, so this call binds to object.Equals. Two nulls compare
                // equal and raise nothing, while null against a date raises a change.
                if (!DateTime.Equals(dataDaAvaliacao, value))
                {
                    dataDaAvaliacao = value;
                    OnPropertyChanged(nameof(DataDaAvaliacao));
                }
            }
        }

        public string Justificativa
        {
            get { return justificativa; }
            set 
            {
                if (!string.Equals(justificativa, value, StringComparison.Ordinal))
                {
                    justificativa = value;
                    OnPropertyChanged(nameof(Justificativa));

                }
            }
        }
    
        /// <summary>
        /// Loads the requesting user through the repository on first read and keeps it until
        /// IdUsuarioSolicitante changes. An id with no matching user throws instead of returning
        /// null.
        /// </summary>
        public UsuarioBO UsuarioSolicitante 
        { 
            get
            {
                if (usuarioSolicitante == null)
                {
                    usuarioSolicitante = repositorio.Usuarios.Consulta(idUsuarioSolicitante);
                    if (usuarioSolicitante == null)
                        throw new Exception($"Usuário {idUsuarioSolicitante} não encontrado!");

                    // A loaded user with no repository of its own is given this object's, so its
                    // own lazy properties can query too. A user that already has a repository
                    // keeps it.
                    usuarioSolicitante.Repositorio = usuarioSolicitante.Repositorio ?? repositorio;
                }
                
                return usuarioSolicitante;
            }
        }

        /// <summary>
        /// Status flags compare the raw code with the SituacaoDeAprovacaoVO constants. A code
        /// matching none of them leaves all four false.
        /// </summary>
        public bool IsPendente => CodigoDaSituacao == SituacaoDeAprovacaoVO.Pendente.Codigo;
        public bool IsAprovada => CodigoDaSituacao == SituacaoDeAprovacaoVO.Aprovada.Codigo;
        public bool IsIndeferida => CodigoDaSituacao == SituacaoDeAprovacaoVO.Indeferida.Codigo;
        public bool IsCancelada => CodigoDaSituacao == SituacaoDeAprovacaoVO.Cancelada.Codigo;

        /// <summary>
        /// Operation flags compare the raw code with the OperacaoAAprovarVO constants. A code
        /// matching none of them leaves every flag false.
        /// </summary>
        public bool IsAlteracaoDeVencimentoDeContaAPagar => CodigoDaOperacao == OperacaoAAprovarVO.AlteracaoDeVencimentoDeContaAPagar.Codigo;
        public bool IsAlteracaoDeVencimentoDeContaAReceber => CodigoDaOperacao == OperacaoAAprovarVO.AlteracaoDeVencimentoDeContaAReceber.Codigo;
        public bool IsAlteracaoDeDuplicatasDeFaturaDeVenda => CodigoDaOperacao == OperacaoAAprovarVO.AlteracaoDeDuplicatasDeFaturaDeVenda.Codigo;
        public bool IsAlteracaoDeDuplicatasDeNFDeVenda => CodigoDaOperacao == OperacaoAAprovarVO.AlteracaoDeDuplicatasDeNFDeVenda.Codigo;
        public bool IsAjusteDeEstoque => CodigoDaOperacao == OperacaoAAprovarVO.AjusteDeEstoque.Codigo;
        public bool IsCompraSemOrdem => CodigoDaOperacao == OperacaoAAprovarVO.CompraSemOrdem.Codigo;
        public bool IsMedicaoAcimaDaContratada => CodigoDaOperacao == OperacaoAAprovarVO.MedicaoAcimaDaContratada.Codigo;
        public bool IsPagamentoDeTituloComAcrescimo => CodigoDaOperacao == OperacaoAAprovarVO.PagamentoDeTituloComAcrescimo.Codigo;
      
        /// <summary>
        /// Copies a DTO into this object through the setters, so only fields whose values differ
        /// raise change events.
        /// </summary>
        public void Atualiza(AprovacaoDTO aprovacaoDTO)
        {
            // A positive Id marks an existing request, so only its status, evaluation date and
            // evaluator are taken, and UsuarioAvaliador must be non-null because it is
            // dereferenced directly. For example, a DTO with Id 7 updates those three fields and
            // returns, leaving operation, data and requester as they were.
            if (aprovacaoDTO.Id > 0)
            {
                CodigoDaSituacao = aprovacaoDTO.CodigoDaSituacao;
                DataDaAvaliacao = aprovacaoDTO.DataDaAvaliacao;
                IdUsuarioAvaliador = aprovacaoDTO.UsuarioAvaliador.Id;
                return;
            }

            // Otherwise every field is copied. Empresa and UsuarioSolicitante must be non-null,
            // while a null UsuarioAvaliador just leaves IdUsuarioAvaliador null.
            CodigoDaOperacao = aprovacaoDTO.CodigoDaOperacao;
            CodigoDaSituacao = aprovacaoDTO.CodigoDaSituacao;
            Dados = aprovacaoDTO.Dados;
            DataDaAvaliacao = aprovacaoDTO.DataDaAvaliacao;
            DataDaSolicitacao = aprovacaoDTO.DataDaSolicitacao;
            IdEmpresa = aprovacaoDTO.Empresa.Id;
            IdOrigem = aprovacaoDTO.IdOrigem;
            IdUsuarioAvaliador = aprovacaoDTO.UsuarioAvaliador?.Id;
            // When this id differs from the current one, the setter also drops any cached
            // UsuarioSolicitante.
            IdUsuarioSolicitante = aprovacaoDTO.UsuarioSolicitante.Id;
            Justificativa = aprovacaoDTO.Justificativa;
        }
    }
}

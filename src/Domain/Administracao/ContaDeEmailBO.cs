/*
 * Holds the settings of one outgoing e-mail account as a change-notifying business object: SMTP
 * server, port, domain, credentials, SSL flag, token and reply address. Each setter stores its
 * value and raises a change event only when the new value differs, using ordinal comparison for
 * strings. Atualiza copies a DTO into the object through these setters, including the inherited Id
 * and TimeStamp.
 */
using DataTransfer.DTO;
using System;

namespace Domain.Administracao
{
    public class ContaDeEmailBO : BasicBO
    {
        private string descricao;
        private string servidorSMTP;
        private int porta;
        private string dominio;
        private string usuario;
        private string senha;
        private bool isSslHabilitado;
        private string token;
        private string emailParaResposta;

        public string Descricao
        {
            get { return descricao; }
            set
            {
                // Ordinal, case-sensitive comparison: changing only the case of the text raises an
                // event, and null and the empty string count as different values.
                if (!string.Equals(descricao, value, StringComparison.Ordinal))
                {
                    descricao = value;
                    OnPropertyChanged(nameof(Descricao));

                }
            }
        }
        public string ServidorSMTP
        {
            get { return servidorSMTP; }
            set
            {
                if (!string.Equals(servidorSMTP, value, StringComparison.Ordinal))
                {
                    servidorSMTP = value;
                    OnPropertyChanged(nameof(ServidorSMTP));

                }
            }
        }
        public int Porta
        {
            get { return porta; }
            set
            {
                // The port is a plain int with no range check here, so any value, including zero
                // or a negative number, is stored and announced.
                if (porta != value)
                {
                    porta = value;
                    OnPropertyChanged(nameof(Porta));

                }
            }
        }
        public string Dominio
        {
            get { return dominio; }
            set
            {
                if (!string.Equals(dominio, value, StringComparison.Ordinal))
                {
                    dominio = value;
                    OnPropertyChanged(nameof(Dominio));

                }
            }
        }
        public string Usuario
        {
            get { return usuario; }
            set
            {
                if (!string.Equals(usuario, value, StringComparison.Ordinal))
                {
                    usuario = value;
                    OnPropertyChanged(nameof(Usuario));

                }
            }
        }
        public string Senha
        {
            get { return senha; }
            set
            {
                if (!string.Equals(senha, value, StringComparison.Ordinal))
                {
                    senha = value;
                    OnPropertyChanged(nameof(Senha));

                }
            }
        }
        public bool IsSslHabilitado
        { 
            get { return isSslHabilitado; }
            set
            {
                // A plain bool comparison, so setting the same flag again raises nothing.
                if (isSslHabilitado != value)
                {
                    isSslHabilitado = value;
                    OnPropertyChanged(nameof(IsSslHabilitado));
                }
            }
        }
        public string Token
        {
            get { return token; }
            set
            {
                if (!string.Equals(token, value, StringComparison.Ordinal))
                {
                    token = value;
                    OnPropertyChanged(nameof(Token));

                }
            }
        }
        public string EmailParaResposta
        {
            get { return emailParaResposta; }
            set
            {
                if (!string.Equals(emailParaResposta, value, StringComparison.Ordinal))
                {
                    emailParaResposta = value;
                    OnPropertyChanged(nameof(EmailParaResposta));

                }
            }
        }

        /// <summary>
        /// Copies every field from the DTO through the setters, so each field raises a change event
        /// only if its value differs. contaDTO must be non-null.
        /// </summary>
        public void Atualiza(ContaDeEmailDTO contaDTO)
        {
            Descricao = contaDTO.Descricao;
            Dominio = contaDTO.Dominio;
            EmailParaResposta = contaDTO.EmailParaResposta;
            // Id and TimeStamp go through the inherited BasicBO members, whose notification
            // behaviour is defined there rather than in this class.
            Id = contaDTO.Id;
            IsSslHabilitado = contaDTO.IsSslHabilitado;
            Porta = contaDTO.Porta;
            Senha = contaDTO.Senha;
            ServidorSMTP = contaDTO.ServidorSMTP;
            TimeStamp = contaDTO.TimeStamp;
            Token = contaDTO.Token;
            Usuario = contaDTO.Usuario;
        }
    }
}

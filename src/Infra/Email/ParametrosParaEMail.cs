/*
 * Holds the settings for sending one e-mail as plain settable properties: server host and port,
 * user name with password or token, an SSL flag, the sender, a recipient list, a reply-to string,
 * and the subject and body text.
 */
using System.Collections.Generic;

namespace Infra.Email
{
    public class ParametrosParaEMail
    {
        public string Host { get; set; }
        public int Porta { get; set; }
        public string NomeDoUsuario { get; set; }
        public string Senha { get; set; }
        public string Token { get; set; }
        public bool IsSslHabilitado { get; set; }
        public string Remetente { get; set; }
        public List<string> Destinatarios { get; set; }
        public string EmailsParaResposta { get; set; }
        public string Assunto { get; set; }
        public string Texto { get; set; }
    }
}

/*
 * Builds an HTML MIME message from a parameter object and sends it over SMTP with MailKit. Send
 * fills in the sender, recipients, optional reply-to list, subject and body first. It then
 * connects, authenticates only if the server offers it, sends the message and disconnects, all
 * within one call.
 */
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace Infra.Email
{
    public class EmailSender
    {
        public void Send(ParametrosParaEMail parametros)
        {
            var mensagem = new MimeMessage();
            mensagem.From.Add(MailboxAddress.Parse(parametros.Remetente));
            foreach (var destinatario in parametros.Destinatarios)
                mensagem.To.Add(MailboxAddress.Parse(destinatario));
            if (!string.IsNullOrEmpty(parametros.EmailsParaResposta))
                mensagem.ReplyTo.AddRange(InternetAddressList.Parse(parametros.EmailsParaResposta));
            mensagem.Subject = parametros.Assunto;
            mensagem.Body = new TextPart("html") { Text = parametros.Texto };

            using (var cliente = new SmtpClient())
            {
                // With SSL on, port 465 gets implicit TLS at connect and any other port upgrades
                // through STARTTLS; with SSL off, the connection stays plain.
                cliente.Connect(parametros.Host, parametros.Porta, !parametros.IsSslHabilitado ? SecureSocketOptions.None
                    : parametros.Porta == 465 ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTls);
                if (cliente.Capabilities.HasFlag(SmtpCapabilities.Authentication))
                {
                    // A token selects OAuth2, otherwise a user name selects password login; with
                    // neither, the message is sent without authentication.
                    if (!string.IsNullOrEmpty(parametros.Token))
                        cliente.Authenticate(new SaslMechanismOAuth2(parametros.NomeDoUsuario, parametros.Token));
                    else if (!string.IsNullOrEmpty(parametros.NomeDoUsuario))
                        cliente.Authenticate(parametros.NomeDoUsuario, parametros.Senha);
                }
                cliente.Send(mensagem);
                cliente.Disconnect(true);
            }
        }
    }
}

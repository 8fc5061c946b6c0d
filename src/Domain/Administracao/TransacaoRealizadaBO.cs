/*
 * Domain record holding a transaction name and a user name as text.
 */
namespace Domain.Administracao
{
    public class TransacaoRealizadaBO : BasicBO
    {
        public string Transacao { get; set; }
        public string NomeDoUsuario { get; set; }
    }
}

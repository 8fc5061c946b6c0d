/*
 * User domain object with Nome and Email, on top of BasicBO's identity.
 */
namespace Domain.Administracao
{
    public class UsuarioBO : BasicBO
    {
        public string Nome { get; set; }
        public string Email { get; set; }
    }
}

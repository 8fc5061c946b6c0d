/*
 * Carries only a user id, nested by AprovacaoDTO for requester and evaluator.
 */
namespace DataTransfer.DTO
{
    public class UsuarioDTO
    {
        public int Id { get; set; }
    }
}

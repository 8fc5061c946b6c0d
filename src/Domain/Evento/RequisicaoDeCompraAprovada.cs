/*
 * Plain event payload: request id, approver id and name, and comments; no behavior.
 */
namespace Domain.Evento
{
    public class RequisicaoDeCompraAprovada
    {
        public int IdRequisicao { get; set; }
        public int IdAprovador { get; set; }
        public string NomeDoAprovador { get; set; }
        public string Comentarios { get; set; }
    }
}

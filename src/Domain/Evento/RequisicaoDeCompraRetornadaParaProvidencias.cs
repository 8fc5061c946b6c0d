/*
 * Plain event payload: request id, IdAvaliador, NomeDoAvaliador and comments; it has no behavior.
 */
namespace Domain.Evento
{
    public class RequisicaoDeCompraRetornadaParaProvidencias
    {
        public int IdRequisicao { get; set; }
        public int IdAvaliador { get; set; }
        public string NomeDoAvaliador { get; set; }
        public string Comentarios { get; set; }
    }
}

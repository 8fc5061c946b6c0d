/*
 * Carries only the id of a note for a purchase made without an order.
 */
namespace DataTransfer.DTO
{
    public class ProtocoloDeCompraSemOrdemDTO
    {
        public int IdNota { get; set; }
    }
}

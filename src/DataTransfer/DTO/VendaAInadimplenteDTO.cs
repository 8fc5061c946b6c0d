/*
 * Carries a company id and an optional origin id.
 */
namespace DataTransfer.DTO
{
    public class VendaAInadimplenteDTO
    {
        public int IdEmpresa { get; set; }
        public int? IdOrigem { get; set; }
    }
}

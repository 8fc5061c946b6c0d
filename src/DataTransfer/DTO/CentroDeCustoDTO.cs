/*
 * Carries only a cost-center id, nested by RequisicaoDeCompraDTO as a reference.
 */
namespace DataTransfer.DTO
{
    public class CentroDeCustoDTO
    {
        public int Id { get; set; }
    }
}

/*
 * Empty data carrier; it has no members, so it holds no data.
 */
namespace DataTransfer.DTO
{
    public class MovimentoDeEstoqueDTO
    {
    }
}

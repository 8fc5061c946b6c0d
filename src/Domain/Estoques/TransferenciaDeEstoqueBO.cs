/*
 * Empty domain type; everything it has comes from BasicBO alone.
 */
namespace Domain.Estoques
{
    public class TransferenciaDeEstoqueBO : BasicBO
    {
    }
}

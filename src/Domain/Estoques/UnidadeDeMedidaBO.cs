/*
 * Empty domain type with no members beyond those of BasicBO.
 */
namespace Domain.Estoques
{
    public class UnidadeDeMedidaBO : BasicBO
    {
    }
}

/*
 * Empty domain type; only BasicBO members are available on it.
 */
namespace Domain.Imobilizado
{
    public class ItemDeImobilizadoBO : BasicBO
    {
    }
}

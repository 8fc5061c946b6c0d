/*
 * Empty domain type; it relies entirely on what BasicBO provides.
 */
namespace Domain.Financeiro
{
    public class TributoSobreFolhaBO : BasicBO
    {
    }
}

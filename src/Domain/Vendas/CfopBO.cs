/*
 * Declares an empty business-object type that extends BasicBO without adding members.
 */
namespace Domain.Vendas
{
    public class CfopBO : BasicBO
    {
    }
}

/*
 * Empty domain type; it carries only what it inherits from BasicBO.
 */
namespace Domain.Estoques
{
    public class RequisicaoDeMaterialBO : BasicBO
    {
    }
}

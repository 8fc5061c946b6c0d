/*
 * Adds no members of its own; all it has comes from BasicBO.
 */
namespace Domain.Servicos
{
    public class TaxaDeAdministracaoFrotasBO : BasicBO
    {
    }
}

/*
 * Empty domain type that adds nothing to BasicBO.
 */
namespace Domain.Integracao
{
    public class TokenDeAutenticacaoBO : BasicBO
    {
    }
}

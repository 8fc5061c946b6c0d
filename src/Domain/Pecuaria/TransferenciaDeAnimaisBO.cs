/*
 * Empty domain type; it exposes only inherited BasicBO members.
 */
namespace Domain.Pecuaria
{
    public class TransferenciaDeAnimaisBO : BasicBO
    {
    }
}

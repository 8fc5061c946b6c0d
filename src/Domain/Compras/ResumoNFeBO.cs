/*
 * Adds nothing to BasicBO's id, repository, timestamp and Uid.
 */
namespace Domain.Compras
{
    public class ResumoNFeBO : BasicBO
    {
    }
}

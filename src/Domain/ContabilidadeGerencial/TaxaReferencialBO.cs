/*
 * Adds nothing to BasicBO's id, repository, timestamp and Uid.
 */
namespace Domain.ContabilidadeGerencial
{
    public class TaxaReferencialBO : BasicBO
    {
    }
}

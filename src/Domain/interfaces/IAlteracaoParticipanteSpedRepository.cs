/*
 * Declares no members, so any class can implement it without adding methods.
 */
namespace Domain.interfaces
{
    public interface IAlteracaoParticipanteSpedRepository
    {
    }
}

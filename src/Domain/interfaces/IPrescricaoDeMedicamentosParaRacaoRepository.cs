/*
 * Declares a repository interface that has no members to implement.
 */
namespace Domain.interfaces
{
    public interface IPrescricaoDeMedicamentosParaRacaoRepository
    {
    }
}

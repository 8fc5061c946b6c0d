/*
 * Declares an empty interface; implementing it adds no required members.
 */
namespace Domain.interfaces
{
    public interface IPlanoDiarioDeProducaoDeRacoesRepository
    {
    }
}

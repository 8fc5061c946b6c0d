/*
 * Declares an interface with no members, so implementers need provide nothing.
 */
namespace Domain.interfaces
{
    public interface IInutilizacaoDeNFesRepository
    {
    }
}

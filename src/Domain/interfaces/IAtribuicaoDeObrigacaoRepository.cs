/*
 * An interface with no members; implementing it requires no methods at all.
 */
namespace Domain.interfaces
{
    public interface IAtribuicaoDeObrigacaoRepository
    {
    }
}

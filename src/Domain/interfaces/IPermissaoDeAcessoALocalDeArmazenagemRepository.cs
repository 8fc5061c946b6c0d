/*
 * Defines a member-less interface that any class can implement without code.
 */
namespace Domain.interfaces
{
    public interface IPermissaoDeAcessoALocalDeArmazenagemRepository
    {
    }
}

/*
 * Declares one lookup returning a UnidadeDeMedidaBO for an integer id.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IUnidadeDeMedidaRepository
    {
        UnidadeDeMedidaBO ConsultaUnidade(int idUnidade);
    }
}

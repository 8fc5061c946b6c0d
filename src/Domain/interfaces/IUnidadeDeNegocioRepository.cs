/*
 * Declares one lookup returning a UnidadeDeNegocioBO for an integer id.
 */
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IUnidadeDeNegocioRepository
    {
        UnidadeDeNegocioBO ConsultaUnidade(int idUnidade);
    }
}

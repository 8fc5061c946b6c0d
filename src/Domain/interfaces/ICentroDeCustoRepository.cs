/*
 * Contract to fetch one cost center by its id.
 */
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface ICentroDeCustoRepository
    {
        CentroDeCustoBO Consulta(int idCentroDeCusto);
    }
}

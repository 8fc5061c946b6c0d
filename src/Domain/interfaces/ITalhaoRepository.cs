/*
 * Reads a TalhaoBO by id; CriaPool is a parameterless call with no result.
 */
using Domain.PlanejamentoAgricola;

namespace Domain.interfaces
{
    public interface ITalhaoRepository
    {
        void CriaPool();
        TalhaoBO ConsultaTalhao(int idTalhao);
    }
}

/*
 * Declares two operations keyed by idEmpresa: CriaPool, which returns nothing, and ListaImpostos,
 * which returns ImpostoBO objects.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IImpostoRepository
    {
        void CriaPool(int idEmpresa);
        List<ImpostoBO> ListaImpostos(int idEmpresa);
    }
}

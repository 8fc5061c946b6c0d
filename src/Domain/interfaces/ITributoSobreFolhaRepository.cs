/*
 * Lists TributoSobreFolhaBO either by ids or by idEmpresa plus competence year and month, passed
 * as separate ints. It reads and saves one tributo at a time and deletes a batch by ids.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface ITributoSobreFolhaRepository
    {
        List<TributoSobreFolhaBO> ListaTributos(IEnumerable<int> idsTributos);
        List<TributoSobreFolhaBO> ListaTributos(int idEmpresa, int anoDeCompetencia, int mesDeCompetencia);
        TributoSobreFolhaBO ConsultaTributo(int idTributo);
        void SalvaTributo(TributoSobreFolhaBO tributo);
        void ExcluiTributos(IEnumerable<int> idsTributos);
    }
}

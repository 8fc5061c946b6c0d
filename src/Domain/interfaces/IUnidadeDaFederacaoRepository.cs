/*
 * Reads UnidadeDaFederacaoBO by id through two methods, one named as skipping a cache, and saves
 * or deletes by id.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IUnidadeDaFederacaoRepository
    {
        UnidadeDaFederacaoBO ConsultaUnidade(int idUnidadeDaFederacao);
        UnidadeDaFederacaoBO ConsultaUnidadeSemUsarCache(int idUnidade);

        void SalvaUnidade(UnidadeDaFederacaoBO unidade);
        void ExcluiUnidade(int idUnidade);
    }
}

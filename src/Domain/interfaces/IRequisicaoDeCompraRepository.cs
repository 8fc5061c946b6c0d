/*
 * Loads, saves and deletes RequisicaoDeCompraBO objects, fetching one by integer id or string uid,
 * or lists them by their own ids or by the ids of items they contain.
 */
using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IRequisicaoDeCompraRepository
    {
        List<RequisicaoDeCompraBO> ListaRequisicoes(IEnumerable<int> idsRequisicoes);
        List<RequisicaoDeCompraBO> ListaRequisicoesContendo(IEnumerable<int> idsItensDeRequisicoes);
        RequisicaoDeCompraBO ConsultaRequisicao(int idRequisicao);
        RequisicaoDeCompraBO ConsultaRequisicao(string uidRequisicao);
        void SalvaRequisicao(RequisicaoDeCompraBO requisicao);
        void SalvaRequisicoes(IEnumerable<RequisicaoDeCompraBO> requisicoes);
        void ExcluiRequisicao(int idRequisicao);
    }
}

/*
 * Declares LancamentoContabilBO lookups by id or by an origem string plus origin id, a batch list
 * over many origin ids, and a delete by origem and id.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface ILancamentoContabilRepository
    {
        LancamentoContabilBO Consulta(int idLancamento);
        LancamentoContabilBO Consulta(string origem, int idOrigem);
        List<LancamentoContabilBO> Lista(string origem, IEnumerable<int> idsOrigens);
        void Exclui(string origem, int idOrigem);
    }
}

/*
 * Contract for fetching supplier advances tied to financial movements: one for a single movement
 * id, or a list for many ids in one call.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IAdiantamentoAFornecedorRepository
    {
        AdiantamentoAFornecedorBO ConsultaAdiantamentoVinculadoAMovimentacaoFinanceira(int idMovimentacaoFinanceira);
        List<AdiantamentoAFornecedorBO> ListaAdiantamentosVinculadosAMovimentacoesFinanceiras(IEnumerable<int> idsMovimentacoesFinanceiras);
    }
}

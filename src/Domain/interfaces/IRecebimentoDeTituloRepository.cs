/*
 * Declares one query that lists RecebimentoDeTituloBO entries for an idMovimentacaoFinanceira
 * value.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IRecebimentoDeTituloRepository
    {
        List<RecebimentoDeTituloBO> ListaRecebimentosDaMovimentacao(int idMovimentacaoFinanceira);
    }
}

/*
 * Fetches one receivable by id; CarregaPool takes many receivable ids and returns nothing.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IContaAReceberRepository
    {
        ContaAReceberBO Consulta(int idContaAReceber);
        void CarregaPool(IEnumerable<int> idsContasAReceber);
    }
}

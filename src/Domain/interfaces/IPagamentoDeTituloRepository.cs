/*
 * Declares saving a PagamentoDeTituloBO and listing PagamentoDeTituloBO entries for one
 * idMovimentacaoFinanceira or, in a single batch call, for many.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IPagamentoDeTituloRepository
    {
        void SalvaPagamento(PagamentoDeTituloBO pagamento);
        List<PagamentoDeTituloBO> ListaPagamentosDaMovimentacao(int idMovimentacaoFinanceira);
        List<PagamentoDeTituloBO> ListaPagamentosDasMovimentacoes(IEnumerable<int> idsMovimentacoesFinanceiras);
    }
}

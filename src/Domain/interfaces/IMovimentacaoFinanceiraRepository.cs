/*
 * Declares saving a MovimentacaoFinanceiraBO and listing MovimentacaoFinanceiraBO entries for an
 * idContaCorrente and a vencimento DateTime.
 */
using System;
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IMovimentacaoFinanceiraRepository
    {
        void SalvaMovimentacao(MovimentacaoFinanceiraBO movimentacao);
        List<MovimentacaoFinanceiraBO> ListaPagamentosDaContaEVencimento(int idContaCorrente, DateTime vencimento);
    }
}

/*
 * Fetches a ledger account by numeric id or by a parameter name string.
 */
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface IContaContabilRepository
    {
        ContaContabilBO ConsultaConta(int idConta);
        ContaContabilBO ConsultaContaParametrizada(string nomeDoParametro);
    }
}

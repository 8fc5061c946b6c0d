/*
 * Contract to fetch one advance account by its id.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IContaDeAdiantamentoRepository
    {
        ContaDeAdiantamentoBO ConsultaConta(int idConta);
    }
}

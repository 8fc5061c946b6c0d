/*
 * Contract to fetch one checking account by its id.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IContaCorrenteRepository
    {
        ContaCorrenteBO ConsultaConta(int idConta);
    }
}

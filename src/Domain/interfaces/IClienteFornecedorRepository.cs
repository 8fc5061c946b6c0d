/*
 * Contract to fetch one client or supplier by its id.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IClienteFornecedorRepository
    {
        ClienteFornecedorBO Consulta(int idClienteFornecedor);
    }
}

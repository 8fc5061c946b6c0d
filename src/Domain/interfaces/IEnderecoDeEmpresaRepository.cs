/*
 * Contract to fetch one company address by its id.
 */
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IEnderecoDeEmpresaRepository
    {
        EnderecoDeEmpresaBO Consulta(int idEndereco);
    }
}

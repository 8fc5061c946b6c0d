/*
 * Contract to fetch one company by its id.
 */
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IEmpresaRepository
    {
        EmpresaBO ConsultaEmpresa(int idEmpresa);
    }
}

/*
 * Contract to fetch one services contract by its id.
 */
using Domain.Servicos;

namespace Domain.interfaces
{
    public interface IContratoDeServicosRepository
    {
        ContratoDeServicosBO Consulta(int idContrato);
    }
}

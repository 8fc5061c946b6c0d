/*
 * Contract to fetch one IRPF account by its id.
 */
using Domain.IRPF;

namespace Domain.interfaces
{
    public interface IContaIRPFRepository
    {
        ContaIRPFBO ConsultaConta(int idConta);
    }
}

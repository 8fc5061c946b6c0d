/*
 * Reads and saves ServicoISSBO by id; CriaPool takes no input and returns nothing.
 */
using Domain.Servicos;

namespace Domain.interfaces
{
    public interface IServicoISSRepository
    {
        void CriaPool();
        ServicoISSBO ConsultaServico(int idServico);
        void SalvaServico(ServicoISSBO servico);
    }
}

/*
 * Reads a ServicoNbsBO by integer id and saves one; no delete exists.
 */
using Domain.Servicos;

namespace Domain.interfaces
{
    public interface IServicoNbsRepository
    {
        ServicoNbsBO ConsultaServico(int id);
        void SalvaServico(ServicoNbsBO servico);
    }
}

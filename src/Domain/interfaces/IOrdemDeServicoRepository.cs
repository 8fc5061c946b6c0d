/*
 * Declares one lookup returning an OrdemDeServicoBO for an integer id.
 */
using Domain.Servicos;

namespace Domain.interfaces
{
    public interface IOrdemDeServicoRepository
    {
        OrdemDeServicoBO Consulta(int idOrdemDeServico);
    }
}

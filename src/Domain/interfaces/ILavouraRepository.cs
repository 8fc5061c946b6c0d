/*
 * Declares one lookup returning a LavouraBO for an integer id.
 */
using Domain.PlanejamentoAgricola;

namespace Domain.interfaces
{
    public interface ILavouraRepository
    {
        LavouraBO Consulta(int idLavoura);
    }
}

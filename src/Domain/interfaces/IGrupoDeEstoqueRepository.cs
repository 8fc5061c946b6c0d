/*
 * Declares one lookup that returns a GrupoDeEstoqueBO for an integer id.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IGrupoDeEstoqueRepository
    {
        GrupoDeEstoqueBO Consulta(int idGrupo);
    }
}

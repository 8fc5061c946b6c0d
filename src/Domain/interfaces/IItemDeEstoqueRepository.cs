/*
 * Declares one lookup returning an ItemDeEstoqueBO for an integer id.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IItemDeEstoqueRepository
    {
        ItemDeEstoqueBO Consulta(int idItem);
    }
}

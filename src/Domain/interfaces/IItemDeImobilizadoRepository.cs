/*
 * Declares one lookup returning an ItemDeImobilizadoBO for an integer id.
 */
using Domain.Imobilizado;

namespace Domain.interfaces
{
    public interface IItemDeImobilizadoRepository
    {
        ItemDeImobilizadoBO Consulta(int idItem);
    }
}

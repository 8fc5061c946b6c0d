/*
 * Contract to fetch one tax class by its id.
 */
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface IClasseTributariaRepository
    {
        ClasseTributariaBO Consulta(int idClasseTributaria);
    }
}

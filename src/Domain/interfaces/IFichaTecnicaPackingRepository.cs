/*
 * Declares one lookup returning a FichaTecnicaPackingBO for an integer id.
 */
using Domain.Packing;

namespace Domain.interfaces
{
    public interface IFichaTecnicaPackingRepository
    {
        FichaTecnicaPackingBO Consulta(int idFichaTecnica);
    }
}

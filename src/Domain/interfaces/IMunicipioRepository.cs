/*
 * Declares one lookup returning a MunicipioBO for an integer id.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IMunicipioRepository
    {
        MunicipioBO ConsultaMunicipio(int idMunicipio);
    }
}

/*
 * Lists RomaneioBO objects by ids or by matching a DocumentosDeRomaneioDTO, and deletes one by id;
 * saving is not part of this contract.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Graos;

namespace Domain.interfaces
{
    public interface IRomaneioRepository
    {
        List<RomaneioBO> Lista(IEnumerable<int> idsRomaneios);
        List<RomaneioBO> ListaRomaneiosCoincidentes(DocumentosDeRomaneioDTO documentosDeRomaneio);

        void ExcluiRomaneio(int idRomaneio);
    }
}

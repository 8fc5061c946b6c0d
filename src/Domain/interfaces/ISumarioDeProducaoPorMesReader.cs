/*
 * Returns SumarioDeProducaoPorMesDTO rows filtered by idEmpresa, idAnoAgricola and idCultura; no
 * write members exist.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
   public interface ISumarioDeProducaoPorMesReader
    {
        List<SumarioDeProducaoPorMesDTO> ListaSumarios(int idEmpresa, int idAnoAgricola, int idCultura);
    }
}

/*
 * Returns SumarioDeVendasPorMesDTO rows filtered by the same three ids as the production summary
 * reader; read-only.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
   public interface ISumarioDeVendasPorMesReader
    {
        List<SumarioDeVendasPorMesDTO> ListaSumarios(int idEmpresa, int idAnoAgricola, int idCultura);
    }
}

/*
 * Read-only query returning SaldoEmEstoquePorMesDTO rows for one idEmpresa and one idCultura.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
   public  interface ISaldoEmEstoquePorAnoDeBalancoReader
    {
        List<SaldoEmEstoquePorMesDTO> ListaSaldos(int idEmpresa, int idCultura);
    }
}

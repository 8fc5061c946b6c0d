/*
 * Lists the credit rows of receivables as DTOs, either for one receivable id or for many ids in
 * one call.
 */
using System.Collections.Generic;
using DataTransfer.DTO;

namespace Domain.interfaces
{
    public interface ICreditoDeContaAReceberRepository
    {
        List<CreditoDeContaAReceberDTO> ListaCreditosDeContaAReceber(int idContaAReceber);
        List<CreditoDeContaAReceberDTO> ListaCreditosDeContasAReceber(IEnumerable<int> idsContasAReceber);
    }
}

/*
 * Reads one TransferenciaDeAnimaisBO by id and saves one or many. It deletes either by a list of
 * ids or all transfers tied to a single idPesagemVacinacao.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Pecuaria;

namespace Domain.interfaces
{
    public interface ITransferenciaDeAnimaisRepository
    {
        TransferenciaDeAnimaisBO ConsultaTransferencia(int idTransferencia);
        void SalvaTransferencia(TransferenciaDeAnimaisBO transferencia);
        void SalvaTransferencias(IEnumerable<TransferenciaDeAnimaisBO> transferencias);
        void ExcluiTransferencias(IEnumerable<int> idsTransferencias);
        void ExcluiTransferenciasRelacionadasAPesagemVacinacao(int idPesagemVacinacao);
    }
}

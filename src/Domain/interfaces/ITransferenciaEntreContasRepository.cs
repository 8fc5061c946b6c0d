/*
 * Reads, saves and deletes TransferenciaEntreContasBO by id. AlteraData takes just an id and a
 * DateTime, so the date can be set without passing the whole object.
 */
using System;
using DataTransfer.DTO;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface ITransferenciaEntreContasRepository
    {
        TransferenciaEntreContasBO Consulta(int idTransferencia);
        void SalvaTransferencia(TransferenciaEntreContasBO transferencia);
        void ExcluiTransferencia(int idTransferencia);
        void AlteraData(int idTransferencia, DateTime data);
    }
}

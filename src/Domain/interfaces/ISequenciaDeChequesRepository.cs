/*
 * Gives the lowest and highest cheque numbers for a conta corrente id and saves a
 * SequenciaDeChequesBO.
 */
using DataTransfer.DTO;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface ISequenciaDeChequesRepository
    {
        int MenorNumeroDeChequeDaConta(int idContaCorrente);
        int MaiorNumeroDeChequeDaConta(int idContaCorrente);
        void Salva(SequenciaDeChequesBO sequencia);
    }
}

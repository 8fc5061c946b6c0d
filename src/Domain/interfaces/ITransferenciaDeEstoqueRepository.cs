/*
 * Read, save and delete by id for TransferenciaDeEstoqueBO, with no list operation.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface ITransferenciaDeEstoqueRepository
    {
        TransferenciaDeEstoqueBO Consulta(int idTransferencia);
        void Salva(TransferenciaDeEstoqueBO transferencia);
        void Exclui(int idTransferencia);
    }
}

/*
 * Contract to fetch one balance reconciliation by its id.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IConciliacaoDeSaldoRepository
    {
        ConciliacaoDeSaldoBO ConsultaConciliacao(int idConciliacao);
    }
}

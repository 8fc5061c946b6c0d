/*
 * Adds only IdContaCorrente to BasicBO; it has no behavior of its own.
 */
namespace Domain.Financeiro
{
    public class ConciliacaoDeSaldoBO : BasicBO
    {
        public int IdContaCorrente { get; set; }
    }
}

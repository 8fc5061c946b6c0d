/*
 * Closed set of financial operations: because the constructor is private, the two static fields,
 * with Id 1 and 2, are the only instances.
 */
namespace Constants.VO
{
    public class OperacaoFinanceiraVO
    {
        public static readonly OperacaoFinanceiraVO AdiantamentoDeCliente = new OperacaoFinanceiraVO(1);
        public static readonly OperacaoFinanceiraVO LiberacaoDeFinanciamento = new OperacaoFinanceiraVO(2);

        private OperacaoFinanceiraVO(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }
}

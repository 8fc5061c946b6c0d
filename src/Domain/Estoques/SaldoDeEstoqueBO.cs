/*
 * Stock balance with quantity, value and average cost; nothing derives one from another.
 */
namespace Domain.Estoques
{
    public class SaldoDeEstoqueBO : BasicBO
    {
        public decimal Quantidade { get; set; }
        public decimal Valor { get; set; }
        public decimal CustoMedio { get; set; }
    }
}

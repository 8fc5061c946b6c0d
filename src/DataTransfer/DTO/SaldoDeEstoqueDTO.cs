/*
 * Carries an item's stock quantity, total value and average cost.
 */
namespace DataTransfer.DTO
{
    public class SaldoDeEstoqueDTO
    {
        public int IdItem { get; set; }
        public decimal Quantidade { get; set; }
        public decimal Valor { get; set; }
        public decimal CustoMedio { get; set; }

        /// <summary>
        /// Empty nested class with no members.
        /// </summary>
        public class ChaveLocalItem
        {
        }
    }
}

/*
 * Carries nullable debit and credit amounts for one account id.
 */
namespace DataTransfer.DTO
{
    public class SaldoIRPFDTO
    {
        public int IdConta { get; set; }
        public decimal? ValorDebito { get; set; }
        public decimal? ValorCredito { get; set; }
    }
}

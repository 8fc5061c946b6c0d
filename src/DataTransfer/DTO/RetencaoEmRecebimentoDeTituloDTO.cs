/*
 * Carries one retention deducted on receiving a title: invoice id, ledger account, discount name
 * and amount.
 */
namespace DataTransfer.DTO
{
    public class RetencaoEmRecebimentoDeTituloDTO
    {
        public int IdFatura { get; set; }
        public int IdContaContabil { get; set; }
        public string NomeDoDesconto { get; set; }
        public decimal ValorDaRetencao { get; set; }
    }
}

/*
 * Version of a purchase requisition: its number, plus the requisition as both an id and a
 * reference.
 */
namespace Domain.Compras
{
    public class VersaoDeRequisicaoDeCompraBO : BasicBO
    {
        public int IdRequisicao { get; set; }
        public int NumeroDaVersao { get; set; }
        public RequisicaoDeCompraBO Requisicao { get; set; }
    }
}

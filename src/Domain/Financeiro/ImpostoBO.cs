/*
 * Plain tax record with a name, an active flag and five decimal rate or value fields; no behavior.
 */
namespace Domain.Financeiro
{
    public class ImpostoBO : BasicBO
    {
        public string Nome { get; set; }
        public bool Ativo { get; set; }
        public decimal Aliquota { get; set; }
        public decimal Retencao { get; set; }
        public decimal ValorMinimoRetencao { get; set; }
        public decimal AliquotaFormacaoDePreco { get; set; }
    }
}

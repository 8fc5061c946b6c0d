/*
 * Extends BasicBO with a single string property, Cst, as an auto-property.
 */
namespace Domain.Vendas
{
    public class SituacaoTributariaBO : BasicBO
    {
        public string Cst { get; set; }
    }
}

/*
 * Extends BasicBO with a single string property, Codigo, as an auto-property.
 */
namespace Domain.Vendas
{
    public class ClasseTributariaBO : BasicBO
    {
        public string Codigo { get; set; }
    }
}

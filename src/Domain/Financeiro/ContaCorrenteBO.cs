/*
 * Adds an optional IdContaContabil and DiaDeVencimento to BasicBO; no behavior.
 */
namespace Domain.Financeiro
{
    public class ContaCorrenteBO : BasicBO
    {
        public int? IdContaContabil { get; set; }
        public int? DiaDeVencimento { get; set; }
    }
}

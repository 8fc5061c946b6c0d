/*
 * Adds only the IdTitular id to BasicBO; it has no behavior of its own.
 */
namespace Domain.Financeiro
{
    public class ContaDeAdiantamentoBO : BasicBO
    {
        public int IdTitular { get; set; }
    }
}

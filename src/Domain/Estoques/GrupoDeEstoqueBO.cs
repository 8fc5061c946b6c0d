/*
 * Stock group domain object that links to an accounting account by plain id.
 */
namespace Domain.Estoques
{
    public class GrupoDeEstoqueBO : BasicBO
    {
        public int IdContaContabil { get; set; }
    }
}

/*
 * Business unit domain object: BasicBO's identity plus a plain Nome.
 */
namespace Domain.ContabilidadeGerencial
{
    public class UnidadeDeNegocioBO : BasicBO
    {
        public string Nome { get; set; }
    }
}

/*
 * Empty domain type; all it has is inherited from BasicBO.
 */
namespace Domain.Racoes
{
    public class ToleranciasPesagemIngredientesParaRacoesBO : BasicBO
    {
    }
}

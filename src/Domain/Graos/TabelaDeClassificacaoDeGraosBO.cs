/*
 * Empty domain type; nothing is added on top of BasicBO.
 */
namespace Domain.Graos
{
    public class TabelaDeClassificacaoDeGraosBO : BasicBO
    {
    }
}

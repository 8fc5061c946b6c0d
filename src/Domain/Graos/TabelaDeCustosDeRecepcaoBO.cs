/*
 * Empty domain type carrying only what BasicBO defines.
 */
namespace Domain.Graos
{
    public class TabelaDeCustosDeRecepcaoBO : BasicBO
    {
    }
}

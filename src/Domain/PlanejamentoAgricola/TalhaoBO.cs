/*
 * Empty domain type with no members of its own.
 */
namespace Domain.PlanejamentoAgricola
{
    public class TalhaoBO : BasicBO
    {
    }
}

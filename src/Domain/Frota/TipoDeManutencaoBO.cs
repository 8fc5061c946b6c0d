/*
 * Empty domain type with nothing beyond its BasicBO base.
 */
namespace Domain.Frota
{
    public class TipoDeManutencaoBO : BasicBO
    {
    }
}

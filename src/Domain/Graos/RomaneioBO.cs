/*
 * Empty domain type; it has only the inherited BasicBO members.
 */
namespace Domain.Graos
{
    public class RomaneioBO : BasicBO
    {
    }
}

/*
 * Empty domain type whose members all come from BasicBO.
 */
namespace Domain.Graos
{
    public class RomaneioDeEntradaBO : BasicBO
    {
    }
}

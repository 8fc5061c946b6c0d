/*
 * Empty domain type; all its members come from BasicBO.
 */
namespace Domain.Financeiro
{
    public class SequenciaDeChequesBO : BasicBO
    {
    }
}

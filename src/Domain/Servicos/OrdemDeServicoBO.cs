/*
 * Adds only the integer NumeroDaOS to BasicBO; no behavior of its own.
 */
namespace Domain.Servicos
{
    public class OrdemDeServicoBO : BasicBO
    {
        public int NumeroDaOS { get; set; }
    }
}

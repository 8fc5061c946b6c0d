/*
 * Adds only IdAnoAgricola to BasicBO; it has no behavior of its own.
 */
namespace Domain.PlanejamentoAgricola
{
    public class LavouraBO : BasicBO
    {
        public int IdAnoAgricola { get; set; }
    }
}

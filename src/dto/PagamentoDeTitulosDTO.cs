/*
 * A data transfer object holding one string property, Justificativa, and nothing else.
 */
namespace dto
{
    public class PagamentoDeTitulosDTO
    {
        public string Justificativa { get; set; }
    }
}

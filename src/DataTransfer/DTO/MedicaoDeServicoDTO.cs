/*
 * Data carrier holding only a Justificativa text.
 */
namespace DataTransfer.DTO
{
    public class MedicaoDeServicoDTO
    {
        public string Justificativa { get; set; }
    }
}

/*
 * Data carrier holding only IdOrigem, which may be null.
 */
namespace DataTransfer.DTO
{
    public class AlteracaoDeDuplicatasDTO
    {
        public int? IdOrigem { get; set; }
    }
}

/*
 * Data carrier holding only an integer Id and nothing else.
 */
namespace DataTransfer.DTO
{
    public class ContaContabilDTO
    {
        public int Id { get; set; }
    }
}

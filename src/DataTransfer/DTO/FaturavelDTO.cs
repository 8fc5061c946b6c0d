/*
 * Data carrier holding only an integer Id and nothing else.
 */
namespace DataTransfer.DTO
{
    public class FaturavelDTO
    {
        public int Id { get; set; }
    }
}

/*
 * Data carrier holding only an integer Id and nothing else.
 */
namespace DataTransfer.DTO
{
    public class ClienteFornecedorDTO
    {
        public int Id { get; set; }
    }
}

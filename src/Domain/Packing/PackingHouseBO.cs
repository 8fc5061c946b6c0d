/*
 * Adds IdEmpresa and an optional IdLocalDeArmazenagem to BasicBO; no behavior.
 */
namespace Domain.Packing
{
    public class PackingHouseBO : BasicBO
    {
        public int IdEmpresa { get; set; }
        public int? IdLocalDeArmazenagem { get; set; }
    }
}

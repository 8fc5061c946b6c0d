/*
 * Adds only a NumeroContrato string to BasicBO; no behavior of its own.
 */
namespace Domain.Servicos
{
    public class ContratoDeServicosBO : BasicBO
    {
        public string NumeroContrato { get; set; }
    }
}

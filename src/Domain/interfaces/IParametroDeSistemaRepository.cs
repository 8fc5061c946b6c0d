/*
 * Declares reads of a named parameter as a string or an int.
 */
namespace Domain.interfaces
{
    public interface IParametroDeSistemaRepository
    {
        string ValorDeParametro(string nome);
        int ValorDeParametroAsInt(string nome);
    }
}

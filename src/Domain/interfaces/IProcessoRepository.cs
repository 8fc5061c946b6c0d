/*
 * Declares ProximoIdDeEvento, a parameterless call that returns an int.
 */
namespace Domain.interfaces
{
    public interface IProcessoRepository
    {
        int ProximoIdDeEvento();
    }
}

/*
 * A contract for fetching a configuration object whose type T the caller chooses.
 */
namespace Infra.ADO
{
    public interface IConfigurations
    {
        T GetConfig<T>();
    }
}

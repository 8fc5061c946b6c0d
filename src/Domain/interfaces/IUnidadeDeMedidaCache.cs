/*
 * Exposes UnidadeDeMedidaBO objects both as a list and as a dictionary keyed by integer id.
 */
using System.Collections.Generic;
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IUnidadeDeMedidaCache
    {
        List<UnidadeDeMedidaBO> Unidades { get; }
        Dictionary<int, UnidadeDeMedidaBO> UnidadesPorId { get; }
    }
}

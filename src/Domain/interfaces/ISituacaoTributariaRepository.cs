/*
 * Read-only: lists SituacaoTributariaBO codes with no filter parameter or fetches one by id.
 */
using System.Collections.Generic;
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface ISituacaoTributariaRepository
    {
        List<SituacaoTributariaBO> ListaCodigosDeSituacaoTributaria();
        SituacaoTributariaBO ConsultaSituacaoTributaria(int idCodigo);
    }
}

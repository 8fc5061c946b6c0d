/*
 * Saves a RequisicaoDeMaterialBO and reads one back by integer id; no list or delete exists.
 */
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IRequisicaoDeMaterialRepository
    {
		void SalvaRequisicao(RequisicaoDeMaterialBO requisicao);
		RequisicaoDeMaterialBO ConsultaRequisicao(int idRequisicao);
    }
}

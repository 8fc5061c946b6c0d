/*
 * Declares one query that returns an int for a given idRequisicao.
 */
namespace Domain.interfaces
{
    public interface IVersaoDeRequisicaoDeCompraRepository
    {
        int ConsultaNumeroDaUltimaVersao(int idRequisicao);
    }
}

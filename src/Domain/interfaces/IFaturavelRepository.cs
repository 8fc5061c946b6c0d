/*
 * Declares two batch queries over a set of ids, returning FaturavelBO objects or Reembolso entries
 * for two given stock item ids.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Servicos;

namespace Domain.interfaces
{
    public interface IFaturavelRepository
    {
        List<FaturavelBO> Lista(IEnumerable<int> idsFaturaveis);
        List<NotaFiscalDeServicosDTO.Reembolso> ListaReembolsos(IEnumerable<int> idsFaturaveis, int idItemDeEstoquePecas, int idItemDeEstoqueServicos);
    }
}

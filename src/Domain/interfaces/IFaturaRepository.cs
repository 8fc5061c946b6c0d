/*
 * Fetches an invoice by id and lists title-receipt retentions as DTOs, looked up either by
 * receivable id or by financial movement id.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IFaturaRepository
    {
        FaturaBO Consulta(int idFatura);
        List<RetencaoEmRecebimentoDeTituloDTO> ListaRetencoesDeContaAReceber(int idContaAReceber);
        List<RetencaoEmRecebimentoDeTituloDTO> ListaRetencoesDeMovimentacaoFinanceira(int idMovimentacaoFinanceira);
    }
}

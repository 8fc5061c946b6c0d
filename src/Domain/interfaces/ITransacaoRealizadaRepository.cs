/*
 * Reads and batch-saves TransacaoRealizadaBO records addressed by a tela string, a transacao
 * string and an integer origin id. ConsultaUltimaTransacao narrows by tela and transacao, while
 * ConsultaIdDaUltimaTransacao returns an int with no filter.
 */
using Domain.Administracao;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ITransacaoRealizadaRepository
    {
        TransacaoRealizadaBO Consulta( string tela, string transacao, int idOrigem );
        TransacaoRealizadaBO ConsultaUltimaTransacao( string tela, string transacao );
        List<TransacaoRealizadaBO> Lista( string tela, IEnumerable<int> idsOrigens );
        List<TransacaoRealizadaBO> ListaTransacoes(string tela, int idOrigem);
        int ConsultaIdDaUltimaTransacao();
        void SalvaTransacoes( IEnumerable<TransacaoRealizadaBO> transacoes );
    }
}

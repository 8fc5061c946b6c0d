/*
 * Reads, saves and deletes TabelaDeClassificacaoDeGraosBO, with reads and deletes addressed by
 * integer table id.
 */
using Domain.Graos;

namespace Domain.interfaces
{
    public interface ITabelaDeClassificacaoDeGraosRepository
    {
        TabelaDeClassificacaoDeGraosBO ConsultaTabela(int idTabela);
        void SalvaTabela(TabelaDeClassificacaoDeGraosBO tabela);
        void ExcluiTabela(int idTabela);
    }
}

/*
 * Lists ResumoNFeBO records by integer ids or by chave de acesso strings, reads one by id, and
 * saves either a single resumo or a batch.
 */
using System.Collections.Generic;
using Domain.Administracao;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IResumoNFeRepository
    {
        List<ResumoNFeBO> ListaResumos(IEnumerable<int> ids);
        List<ResumoNFeBO> ListaResumosUsandoChaveDeAcesso(IEnumerable<string> chaveDeAcesso);
        ResumoNFeBO ConsultaResumo(int id);
        void SalvaResumo(ResumoNFeBO resumo);
        void SalvaResumos(IEnumerable<ResumoNFeBO> resumos);
    }
}

/*
 * Reads stock balances for a place, an item and an optional lot, as SaldoDeEstoqueBO or
 * SaldoDeEstoqueDTO, and validates stock movements. Methods named Atual take no date, while the
 * others take a reference DateTime.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface ISaldoDeEstoqueRepository
    {
        /// <summary>
        /// idLote is nullable, so a balance can be requested without naming a lot.
        /// </summary>
        SaldoDeEstoqueBO ConsultaSaldoAtual(int idLocal, int idItem, int? idLote);
        SaldoDeEstoqueBO ConsultaSaldo(int idLocal, int idItem, int? idLote, DateTime dataReferencia);

        List<SaldoDeEstoqueDTO> ListaSaldosAtuaisDoLocal(int idLocal, IEnumerable<int> idsItens);
        /// <summary>
        /// The result is a dictionary keyed by SaldoDeEstoqueDTO.ChaveLocalItem, so callers look up
        /// one local/item pair directly instead of scanning a list. A Dictionary cannot hold two
        /// entries with the same key.
        /// </summary>
        Dictionary<SaldoDeEstoqueDTO.ChaveLocalItem, SaldoDeEstoqueDTO> ListaSaldosAtuais(IEnumerable<int> idsLocais, IEnumerable<int> idsItens);

        List<SaldoDeEstoqueBO> ListaSaldosAtuais(int idLocal, IEnumerable<int> idsItens);
        List<SaldoDeEstoqueBO> ListaSaldos(int idLocal, IEnumerable<int> idsItens, DateTime data);
        List<SaldoDeEstoqueBO> ListaSaldos(List<LocalItemLoteDTO> locaisItensLotes, DateTime data);
        List<SaldoDeEstoqueBO> ListaSaldosDaEmpresa(int idEmpresa, DateTime dataReferencia);
        List<SaldoDeEstoqueBO> ListaSaldosDaCultura(int idCultura, DateTime dataReferencia, IEnumerable<int> idsLocaisDeArmazenagem);
        List<SaldoDeEstoqueBO> ListaSaldosDosLocaisEItens(IEnumerable<int> idsLocais, IEnumerable<int> idsItens, DateTime data);

        /// <summary>
        /// Valida has overloads for one MovimentoDeEstoqueBO, a sequence of them, and a sequence of
        /// MovimentoDeEstoqueDTO. All return void, so a rejection can only reach the caller as an
        /// exception or a side effect.
        /// </summary>
        void Valida(IEnumerable<MovimentoDeEstoqueBO> movimentos);
        void Valida(IEnumerable<MovimentoDeEstoqueDTO> movimentos);
        void Valida(MovimentoDeEstoqueBO movimento);
    }
}

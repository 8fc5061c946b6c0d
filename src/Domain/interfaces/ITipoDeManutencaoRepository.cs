/*
 * Read by id, unfiltered list, save and delete by id for TipoDeManutencaoBO, using short method
 * names.
 */
using Domain.Frota;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ITipoDeManutencaoRepository
    {
        TipoDeManutencaoBO Consulta(int idTipo);
        List<TipoDeManutencaoBO> Lista();
        void Salva(TipoDeManutencaoBO tipo);
        void Exclui(int idTipo);
    }
}

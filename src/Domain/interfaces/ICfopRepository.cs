/*
 * Fetches a CFOP by id or lists those usable in NFSe.
 */
using System.Collections.Generic;
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface ICfopRepository
    {
        CfopBO Consulta(int idCfop);
        List<CfopBO> ListaCfopsUtilizaveisEmNFSe();
    }
}

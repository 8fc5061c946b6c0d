/*
 * List, read, save and delete contract for TaxaReferencialBO; ListaTaxas takes no filter, while
 * read and delete use an integer id.
 */
using System.Collections.Generic;
using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
    public interface ITaxaReferencialRepository
    {
        List<TaxaReferencialBO> ListaTaxas();
        TaxaReferencialBO ConsultaTaxa(int idTaxa);
        void SalvaTaxa(TaxaReferencialBO taxaReferencial);
        void ExcluiTaxa(int idTaxa);
    }
}

/*
 * List, read, save and delete operations for TagBO, with reads and deletes keyed by integer id.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface ITagRepository
    {
        List<TagBO> ListaTags();
        TagBO ConsultaTag( int idTag );
        void SalvaTag( TagBO tag );
        void ExcluiTag( int idTag );
    }
}

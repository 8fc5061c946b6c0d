/*
 * Declares UsuarioBO lookups by integer id or by user name, a parameterless
 * ConsultaUsuarioDaSessao, and a batch list by ids.
 */
using System.Collections.Generic;
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IUsuarioRepository
    {
        UsuarioBO Consulta(int idUsuario);
        UsuarioBO Consulta(string nomeDoUsuario);
        UsuarioBO ConsultaUsuarioDaSessao();
        List<UsuarioBO> ListaUsuarios(IEnumerable<int> idsUsuarios);
    }
}

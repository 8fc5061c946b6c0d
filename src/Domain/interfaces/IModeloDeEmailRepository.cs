/*
 * Declares one lookup of a ModeloDeEmailBO by tipo string and idEmpresa.
 */
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IModeloDeEmailRepository
    {
        ModeloDeEmailBO Consulta(string tipo, int idEmpresa);
    }
}

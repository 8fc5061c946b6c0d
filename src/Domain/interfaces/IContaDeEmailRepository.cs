/*
 * Contract to fetch one email account by its id.
 */
using Domain.Administracao;

namespace Domain.interfaces
{
    public interface IContaDeEmailRepository
    {
        ContaDeEmailBO ConsultaConta(int idConta);
    }
}

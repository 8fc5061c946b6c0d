/*
 * Checks that ContaDeEmailBO.Atualiza copies every field of a ContaDeEmailDTO onto the business
 * object, including the password, the token and the TimeStamp bytes.
 */
using DataTransfer.DTO;
using Domain.Administracao;
using Xunit;

namespace Domain.Tests
{
    public class ContaDeEmailBOTests
    {
        [Fact]
        public void AtualizaCopiaOsCampos()
        {
            var dto = new ContaDeEmailDTO
            {
                Id = 2, Descricao = "Compras", ServidorSMTP = "smtp.fazenda.com.br", Porta = 587, Dominio = "fazenda.com.br", Usuario = "compras",
                Senha = "segredo", IsSslHabilitado = true, Token = "token", EmailParaResposta = "resposta@fazenda.com.br", TimeStamp = new byte[] { 1 }
            };
            // A fresh BO holds only default values, so each matching field shows that Atualiza
            // copied it.
            var conta = new ContaDeEmailBO();

            conta.Atualiza(dto);

            // Eleven fields on each side are packed into value tuples so that one assertion
            // compares them all, in the same order.
            Assert.Equal((dto.Id, dto.Descricao, dto.ServidorSMTP, dto.Porta, dto.Dominio, dto.Usuario, dto.Senha, dto.IsSslHabilitado, dto.Token, dto.EmailParaResposta, dto.TimeStamp),
                (conta.Id, conta.Descricao, conta.ServidorSMTP, conta.Porta, conta.Dominio, conta.Usuario, conta.Senha, conta.IsSslHabilitado, conta.Token, conta.EmailParaResposta, conta.TimeStamp));
        }
    }
}

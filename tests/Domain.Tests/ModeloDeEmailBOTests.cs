/*
 * Checks that ModeloDeEmailBO copies its DTO and how its Conta property works. Conta is looked up
 * through the repository's ContasDeEmails.ConsultaConta by IdConta. A change of IdConta must make
 * listeners see the new account.
 */
using System;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.interfaces;
using Moq;
using Xunit;

namespace Domain.Tests
{
    public class ModeloDeEmailBOTests
    {
        [Fact]
        public void AtualizaCopiaOsCamposEAContaEConsultadaPeloIdConta()
        {
            var conta = new ContaDeEmailBO { Id = 2 };
            var repositorio = new Mock<IRepositorio>();
            // Moq sets up the chained call in one expression. Any id other than 2 returns null
            // from the loose mock.
            repositorio.Setup(r => r.ContasDeEmails.ConsultaConta(2)).Returns(conta);
            var modelo = new ModeloDeEmailBO { Repositorio = repositorio.Object };
            var dto = new ModeloDeEmailDTO { Tipo = "Aprovacao", IdEmpresa = 3, IdConta = 2, Assunto = "Requisição", Texto = "<p>[Link]</p>", TimeStamp = new byte[] { 1 } };

            modelo.Atualiza(dto);

            Assert.Equal((dto.Tipo, dto.IdEmpresa, dto.IdConta, dto.Assunto, dto.Texto, dto.TimeStamp), (modelo.Tipo, modelo.IdEmpresa, modelo.IdConta, modelo.Assunto, modelo.Texto, modelo.TimeStamp));
            Assert.Same(conta, modelo.Conta);
            // The account that was found also receives the template's repository.
            Assert.Same(repositorio.Object, conta.Repositorio);

            // Id 5 is unknown to the mock, so reading Conta must throw instead of returning null
            // or keeping the earlier account.
            dto.IdConta = 5;
            modelo.Atualiza(dto);
            Assert.Equal("Conta de e-mail não encontrada!", Assert.Throws<Exception>(() => modelo.Conta).Message);
        }

        [Fact]
        public void IdConta_QuemOuveAContaLeANova()
        {
            var repositorio = new Mock<IRepositorio>();
            // Every id yields a new account carrying that id, so the Id read inside the handler
            // shows which lookup it saw.
            repositorio.Setup(r => r.ContasDeEmails.ConsultaConta(It.IsAny<int>())).Returns((int id) => new ContaDeEmailBO { Id = id });
            var modelo = new ModeloDeEmailBO { Repositorio = repositorio.Object, IdConta = 2 };
            Assert.Equal(2, modelo.Conta.Id);
            var lida = 0;
            modelo.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(modelo.Conta)) lida = modelo.Conta.Id; };

            // The Conta notification raised by this change must come when reading Conta already
            // returns account 5, not the earlier 2.
            modelo.IdConta = 5;

            Assert.Equal(5, lida);
        }
    }
}

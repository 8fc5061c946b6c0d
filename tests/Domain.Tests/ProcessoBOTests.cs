/*
 * Covers the process object's Atualiza and CancelaProcesso against a repository mock whose next
 * event id is always 9 and whose session user is configurable. Atualiza is expected to replace the
 * event list with the DTO's events, giving id 9 only to events without an id. Events reflect the
 * process Id and Repositorio even when they are set after the update. Cancellation checks the
 * state before the user, and a refused cancellation adds no event, keeps the state and draws no
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.interfaces;
using Moq;
using Xunit;

namespace Domain.Tests
{
    public class ProcessoBOTests
    {
        private static Mock<IRepositorio> Repositorio(UsuarioBO usuarioDaSessao = null)
        {
            var repositorio = new Mock<IRepositorio>();
            repositorio.Setup(r => r.Processos.ProximoIdDeEvento()).Returns(9);
            // A null user means no one is logged in, which the "Pendente" row relies on.
            repositorio.Setup(r => r.Usuarios.ConsultaUsuarioDaSessao()).Returns(usuarioDaSessao);
            return repositorio;
        }

        [Fact]
        public void AtualizaTrocaOsEventosEDaOProximoIdSoAosNovos()
        {
            var repositorio = Repositorio();
            var processo = new ProcessoBO { Repositorio = repositorio.Object };
            // The update drops this earlier event, and its IdProcesso stays 0.
            var antigo = new ProcessoBO.EventoBO { Id = 1 };
            processo.AdicionaEvento(antigo);

            var dto = new ProcessoDTO
            {
                Origem = "RequisicaoDeCompra", IdOrigem = 30, Operacao = "Aprovacao", Situacao = "Pendente", TimeStamp = new byte[] { 1 },
                Eventos = new List<ProcessoDTO.EventoDTO>
                {
                    new ProcessoDTO.EventoDTO { Id = 4, IdUsuario = 7, DataEHora = new DateTime(2025, 3, 4), Comentarios = "criado" },
                    new ProcessoDTO.EventoDTO { IdUsuario = 8, Dados = "{}" }
                }
            };

            processo.Atualiza(dto);
            // The Id and repository assigned here, after Atualiza, still show up on the events.
            processo.Id = 21;
            var outroRepositorio = new Mock<IRepositorio>().Object;
            processo.Repositorio = outroRepositorio;

            Assert.Equal("RequisicaoDeCompra 30 Aprovacao Pendente", $"{processo.Origem} {processo.IdOrigem} {processo.Operacao} {processo.Situacao}");
            Assert.Same(dto.TimeStamp, processo.TimeStamp);
            Assert.Equal(new[] { "4 21 7 4 criado", "9 21 8 1 {}" },
                processo.Eventos.Select(e => $"{e.Id} {e.IdProcesso} {e.IdUsuario} {e.DataEHora.Day} {e.Comentarios}{e.Dados}"));
            Assert.All(processo.Eventos, e => Assert.Same(outroRepositorio, e.Repositorio));
            Assert.Equal(0, antigo.IdProcesso);
            // Only the event without an id draws an id, so ProximoIdDeEvento runs once.
            repositorio.Verify(r => r.Processos.ProximoIdDeEvento(), Times.Once());
        }

        [Fact]
        public void CancelaProcessoAdicionaEventoDoUsuarioLogado()
        {
            var inicio = DateTime.Now;
            var processo = new ProcessoBO { Id = 21, Situacao = "Pendente", Repositorio = Repositorio(new UsuarioBO { Id = 7 }).Object };

            processo.CancelaProcesso();

            var evento = Assert.Single(processo.Eventos);
            Assert.Equal((9, 21, 7, "CANCELADO PELO USUÁRIO"), (evento.Id, evento.IdProcesso, evento.IdUsuario, evento.Comentarios));
            // The event time is taken during the call, so it falls between the start and now.
            Assert.InRange(evento.DataEHora, inicio, DateTime.Now);
            Assert.Same(processo.Repositorio, evento.Repositorio);
            Assert.Equal("Cancelado", processo.Situacao);
        }

        /// <summary>
        /// The state checks run before the user check, so "Pendente" passes them and fails only
        /// because the session has no user.
        /// </summary>
        [Theory]
        [InlineData("Cancelado", "Processo já está cancelado!")]
        [InlineData("Aprovado", "Processo já foi aprovado e não pode ser cancelado!")]
        [InlineData("Reprovado", "Processo já foi reprovado e não pode ser cancelado!")]
        [InlineData("Pendente", "Usuário não autenticado!")]
        public void CancelaProcessoRecusaProcessoEncerradoESessaoSemUsuario(string situacao, string mensagem)
        {
            var repositorio = Repositorio();
            var processo = new ProcessoBO { Situacao = situacao, Repositorio = repositorio.Object };

            Assert.Equal(mensagem, Assert.Throws<Exception>(processo.CancelaProcesso).Message);
            Assert.Empty(processo.Eventos);
            Assert.Equal(situacao, processo.Situacao);
            repositorio.Verify(r => r.Processos.ProximoIdDeEvento(), Times.Never());
        }
    }
}

/*
 * Tests AprovacaoBO on four points: copying an AprovacaoDTO through Atualiza, loading the
 * requesting user through a mocked IRepositorio, change notification when the requester id
 * changes, and the flags derived from operation and situation codes. Test DTOs give every field a
 * distinct value, and one pipe-joined summary string checks those fields together.
 */
using System;
using System.Linq;
using Constants.VO;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.interfaces;
using Moq;
using Xunit;
using static Constants.VO.OperacaoAAprovarVO;
using static Constants.VO.SituacaoDeAprovacaoVO;

namespace Domain.Tests
{
    public class AprovacaoBOTests
    {
        /// <summary>
        /// Every Dto date is offset from this base, so the day of the month shows which DTO a date
        /// came from.
        /// </summary>
        private static readonly DateTime data = new DateTime(2025, 3, 1);

        /// <summary>
        /// All fields derive from numero, so each has a distinct value: with numero 10, empresa is
        /// 10, origem 11, solicitante 12 and avaliador 13, the solicitação falls on day 11 and the
        /// avaliação on day 12.
        /// </summary>
        private static AprovacaoDTO Dto(int id, OperacaoAAprovarVO operacao, SituacaoDeAprovacaoVO situacao, int numero, string texto) => new AprovacaoDTO
        {
            Id = id, CodigoDaOperacao = operacao.Codigo, CodigoDaSituacao = situacao.Codigo, Dados = texto, Justificativa = "por " + texto,
            DataDaSolicitacao = data.AddDays(numero), DataDaAvaliacao = data.AddDays(numero + 1), Empresa = new EmpresaDTO { Id = numero },
            IdOrigem = numero + 1, UsuarioSolicitante = new UsuarioDTO { Id = numero + 2 }, UsuarioAvaliador = new UsuarioDTO { Id = numero + 3 }
        };

        /// <summary>
        /// Joins the copied fields in a fixed order; a null DataDaAvaliacao becomes an empty
        /// segment.
        /// </summary>
        private static string Resumo(AprovacaoBO a) => string.Join("|", a.IdEmpresa, a.IdOrigem, a.IdUsuarioSolicitante, a.IdUsuarioAvaliador,
            a.DataDaSolicitacao.Day, a.DataDaAvaliacao?.Day, a.Dados, a.Justificativa);

        [Fact]
        public void AtualizaDeAprovacaoNovaCopiaTudoESolicitanteEConsultadoOuFaltaComErro()
        {
            var solicitante = new UsuarioBO { Id = 12 };
            var repositorio = new Mock<IRepositorio>();
            // Recursive setup: Moq builds the Usuarios mock, which answers only id 12.
            repositorio.Setup(r => r.Usuarios.Consulta(12)).Returns(solicitante);
            var aprovacao = new AprovacaoBO { Repositorio = repositorio.Object };

            aprovacao.Atualiza(Dto(0, CompraSemOrdem, Aprovada, 10, "a"));

            Assert.True(aprovacao.IsCompraSemOrdem && aprovacao.IsAprovada);
            Assert.Equal("10|11|12|13|11|12|a|por a", Resumo(aprovacao));
            Assert.Same(solicitante, aprovacao.UsuarioSolicitante);
            // The loaded user is given the approval's repository.
            Assert.Same(repositorio.Object, solicitante.Repositorio);
            aprovacao.IdUsuarioSolicitante = 7;
            // Changing the id drops the cached user; id 7 has no setup, so the mock returns null
            // and the getter throws an error naming the id.
            Assert.Equal("Usuário 7 não encontrado!", Assert.Throws<Exception>(() => aprovacao.UsuarioSolicitante).Message);
        }

        [Fact]
        public void IdUsuarioSolicitante_QuemOuveOSolicitanteLeONovo()
        {
            var repositorio = new Mock<IRepositorio>();
            repositorio.Setup(r => r.Usuarios.Consulta(It.IsAny<int>())).Returns((int id) => new UsuarioBO { Id = id });
            var aprovacao = new AprovacaoBO { Repositorio = repositorio.Object, IdUsuarioSolicitante = 12 };
            Assert.Equal(12, aprovacao.UsuarioSolicitante.Id);
            var lido = 0;
            // Reading the user inside the handler fails the test if the event fires before the old
            // cached user is dropped.
            aprovacao.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(aprovacao.UsuarioSolicitante)) lido = aprovacao.UsuarioSolicitante.Id; };

            aprovacao.IdUsuarioSolicitante = 7;

            Assert.Equal(7, lido);
        }

        [Fact]
        public void AtualizaDeAprovacaoExistenteSoMudaSituacaoDataEAvaliador()
        {
            var aprovacao = new AprovacaoBO();
            aprovacao.Atualiza(Dto(0, CompraSemOrdem, Pendente, 10, "a"));

            // From this second DTO only the evaluator (20 + 3 = 23), the evaluation day (base plus
            // 21 days, which is day 22) and Indeferida are kept; the operation stays
            // CompraSemOrdem.
            aprovacao.Atualiza(Dto(5, AjusteDeEstoque, Indeferida, 20, "b"));

            Assert.True(aprovacao.IsCompraSemOrdem && aprovacao.IsIndeferida);
            Assert.Equal("10|11|12|23|11|22|a|por a", Resumo(aprovacao));
        }

        [Fact]
        public void CadaCodigoLigaSoOSeuIndicador()
        {
            // The order matches the flag array below, so code i must set only flag i.
            var operacoes = new[] { AlteracaoDeVencimentoDeContaAPagar, AlteracaoDeVencimentoDeContaAReceber, AlteracaoDeDuplicatasDeFaturaDeVenda,
                AlteracaoDeDuplicatasDeNFDeVenda, AjusteDeEstoque, CompraSemOrdem, MedicaoAcimaDaContratada, PagamentoDeTituloComAcrescimo };
            for (int i = 0; i < operacoes.Length; i++)
            {
                var a = new AprovacaoBO { CodigoDaOperacao = operacoes[i].Codigo };
                Assert.Equal(operacoes.Select(o => o == operacoes[i]), new[] { a.IsAlteracaoDeVencimentoDeContaAPagar, a.IsAlteracaoDeVencimentoDeContaAReceber,
                    a.IsAlteracaoDeDuplicatasDeFaturaDeVenda, a.IsAlteracaoDeDuplicatasDeNFDeVenda, a.IsAjusteDeEstoque, a.IsCompraSemOrdem, a.IsMedicaoAcimaDaContratada, a.IsPagamentoDeTituloComAcrescimo });
            }
            var situacoes = new[] { Pendente, Aprovada, Indeferida, Cancelada };
            foreach (var situacao in situacoes)
            {
                var a = new AprovacaoBO { CodigoDaSituacao = situacao.Codigo };
                Assert.Equal(situacoes.Select(s => s == situacao), new[] { a.IsPendente, a.IsAprovada, a.IsIndeferida, a.IsCancelada });
            }
        }
    }
}

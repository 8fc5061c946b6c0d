/*
 * Checks that every AprovacaoBuilder Gera method yields a pending AprovacaoBO with the expected
 * operation code, empresa 3, requester 7, origin and justification, a solicitation time inside the
 * test run, and Dados holding the input object as JSON.
 */
using System;
using Constants.VO;
using DataTransfer.DTO;
using Domain.Administracao;
using Newtonsoft.Json;
using Xunit;
using static Constants.VO.OperacaoAAprovarVO;

namespace Domain.Tests
{
    public class AprovacaoBuilderTests
    {
        [Fact]
        public void CadaGeraDaAprovacaoPendenteComSuaOperacaoOrigemJustificativaEDados()
        {
            var builder = new AprovacaoBuilder();
            var vencimento = new AlteracaoDeVencimentoDTO { IdOrigem = 11 };
            var duplicatas = new AlteracaoDeDuplicatasDTO { IdOrigem = 12 };
            // This builder call takes the empresa from the DTO, so IdEmpresa 3 keeps the shared
            // assertion valid.
            var venda = new VendaAInadimplenteDTO { IdEmpresa = 3, IdOrigem = 13 };
            var medicao = new MedicaoDeServicoDTO { Justificativa = "medido acima" };
            var lote = new dto.PagamentoDeTitulosDTO { Justificativa = "juros de atraso" };
            // Taken before any builder runs, so every DataDaSolicitacao must fall between this
            // value and the moment it is checked.
            var inicio = DateTime.Now;
            // Each row holds the built approval, its expected operation, origin, justification and
            // Dados object; the CompraSemOrdem row expects the builder to set IdNota 14 on the
            // protocol, and the payment row expects origin 0.
            var casos = new (AprovacaoBO aprovacao, OperacaoAAprovarVO operacao, int? origem, string justificativa, object dados)[]
            {
                (builder.GeraAlteracaoDeVencimentoDeContaAPagarAAprovar(3, 7, vencimento), AlteracaoDeVencimentoDeContaAPagar, 11, null, vencimento),
                (builder.GeraAlteracaoDeVencimentoDeContaAReceberAAprovar(3, 7, vencimento), AlteracaoDeVencimentoDeContaAReceber, 11, null, vencimento),
                (builder.GeraAlteracaoDeDuplicatasDeFaturaDeVenda(3, 7, duplicatas), AlteracaoDeDuplicatasDeFaturaDeVenda, 12, null, duplicatas),
                (builder.GeraAlteracaoDeDuplicatasDeNFDeVenda(3, 7, duplicatas), AlteracaoDeDuplicatasDeNFDeVenda, 12, null, duplicatas),
                (builder.GeraSolicitacaoDeVendaAInadimplente(7, venda), VendaAInadimplente, 13, null, venda),
                (builder.GeraCompraSemOrdemAAprovar(3, 7, 14, new ProtocoloDeCompraSemOrdemDTO()), CompraSemOrdem, 14, null, new ProtocoloDeCompraSemOrdemDTO { IdNota = 14 }),
                (builder.GeraMedicaoAcimaDaContratada(3, 7, 15, medicao), MedicaoAcimaDaContratada, 15, "medido acima", medicao),
                (builder.GeraPagamentoDeTituloComAcrescimo(3, 7, lote), PagamentoDeTituloComAcrescimo, 0, "juros de atraso", lote)
            };

            foreach (var caso in casos)
            {
                var aprovacao = caso.aprovacao;
                Assert.True(aprovacao.IsPendente);
                Assert.Equal((caso.operacao.Codigo, 3, 7, caso.justificativa), (aprovacao.CodigoDaOperacao, aprovacao.IdEmpresa, aprovacao.IdUsuarioSolicitante, aprovacao.Justificativa));
                Assert.Equal(caso.origem, aprovacao.IdOrigem);
                Assert.InRange(aprovacao.DataDaSolicitacao, inicio, DateTime.Now);
                // Round-trips Dados through the expected type, so only that type's values are
                // compared, whatever the stored formatting.
                var dados = JsonConvert.DeserializeObject(aprovacao.Dados, caso.dados.GetType());
                Assert.Equal(JsonConvert.SerializeObject(caso.dados), JsonConvert.SerializeObject(dados));
            }
        }
    }
}

/*
 * Exercises MovimentacaoFinanceiraBO against a mocked IRepositorio. It covers copying and saving,
 * passing on its Id, status and reconciliation rules, and changing the payee or bank account. It
 * also covers building the accounting entry and the IRPF entry derived from it. The shared mock
 * ties accounting account n to IRPF account 100+n and bank account n to accounting account 10+n,
 * so each expected line can be traced back to its source. Most tests start from movement 9 on bank
 * account 1 for client/supplier 5.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.interfaces;
using Domain.IRPF;
using Moq;
using Xunit;

namespace Domain.Tests
{
    public class MovimentacaoFinanceiraBOTests
    {
        /// <summary>
        /// Every lookup builds a new object from the requested id, so no table of accounts is
        /// needed. Accounting account n points to IRPF account 100+n, IRPF account n gets a name
        /// built from n, and bank account n posts to accounting account 10+n with due day 15. The
        /// Exclui setup only accepts the call.
        /// </summary>
        private static Mock<IRepositorio> criaRepositorio()
        {
            var repositorio = new Mock<IRepositorio>();
            repositorio.Setup(r => r.ContasContabeis.ConsultaConta(It.IsAny<int>())).Returns((int id) => new ContaContabilBO { Id = id, IdContaIRPF = 100 + id });
            repositorio.Setup(r => r.ContasIRPF.ConsultaConta(It.IsAny<int>())).Returns((int id) => new ContaIRPFBO { Id = id, Nome = "Conta " + id });
            repositorio.Setup(r => r.ContasCorrentes.ConsultaConta(It.IsAny<int>())).Returns((int id) => new ContaCorrenteBO { Id = id, IdContaContabil = 10 + id, DiaDeVencimento = 15 });
            repositorio.Setup(r => r.LancamentosContabeis.Exclui(It.IsAny<string>(), It.IsAny<int>()));
            return repositorio;
        }

        /// <summary>
        /// Bank account 1 maps to accounting account 11 through the mock. Origem picks the path
        /// under test: null, "Adiantamento", "Contas a pagar" or "Contas a receber".
        /// </summary>
        private static MovimentacaoFinanceiraBO criaMovimentacao(Mock<IRepositorio> repositorio, string natureza, string origem, decimal valor = 100m) =>
            new MovimentacaoFinanceiraBO(repositorio.Object) { Id = 9, IdContaCorrente = 1, IdClienteFornecedor = 5, Natureza = natureza, Origem = origem, Valor = valor };

        private static LancamentoContabilBO.Partida criaPartida(int idContaContabil, decimal? debito, decimal? credito, int? idCliente = null) =>
            new LancamentoContabilBO.Partida { IdContaContabil = idContaContabil, ValorDebito = debito, ValorCredito = credito, IdClienteFornecedor = idCliente };

        /// <summary>
        /// Builds an existing accounting entry with Id 50 and the given lines. The IRPF tests
        /// expect 50 to reappear as the IRPF entry's IdOrigem.
        /// </summary>
        private static LancamentoContabilBO criaLancamento(IRepositorio repositorio, decimal valor, params LancamentoContabilBO.Partida[] partidas)
        {
            var lancamento = new LancamentoContabilBO { Id = 50, Repositorio = repositorio, DataReferencia = new DateTime(2025, 3, 10), Historico = "Movimento", Valor = valor };
            foreach (var partida in partidas)
                lancamento.AdicionaPartida(partida);
            return lancamento;
        }

        /// <summary>
        /// Renders an IRPF entry as "Valor = account/client:debit|credit ..." with an empty slot
        /// for a null side. For example, "102/5:70.00|" is a 70 debit on IRPF account 102 for
        /// client 5.
        /// </summary>
        private static string descreve(LancamentoIRPFBO lancamento) =>
            FormattableString.Invariant($"{lancamento.Valor:0.00} = ") + string.Join(" ", lancamento.Partidas.Select(p => FormattableString.Invariant($"{p.IdContaIRPF}/{p.IdClienteFornecedor}:{p.ValorDebito:0.00}|{p.ValorCredito:0.00}")));

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Atualiza_E_Salva_EntregaAoRepositorioESubmeteQuandoPedido(bool submete)
        {
            var repositorio = new Mock<IRepositorio>();
            var movimentacao = new MovimentacaoFinanceiraBO(repositorio.Object);
            // The save is expected with this very instance. Verifiable makes the parameterless
            // Verify below fail if Salva never hands it over.
            repositorio.Setup(r => r.MovimentacoesFinanceiras.SalvaMovimentacao(movimentacao)).Verifiable();

            // ENTRADA, transfer id 3 and the client-advance operation are what should make the
            // three flags true.
            movimentacao.Atualiza(new MovimentacaoFinanceiraDTO { IdContaCorrente = 2, Valor = 150m, Descricao = "Adiantamento", Natureza = "ENTRADA", IdTransferencia = 3, IdOperacao = OperacaoFinanceiraVO.AdiantamentoDeCliente.Id, Situacao = "P" });
            movimentacao.Salva(submete);

            Assert.Equal((2, 150m, "Adiantamento", "P"), (movimentacao.IdContaCorrente, movimentacao.Valor, movimentacao.Descricao, movimentacao.Situacao));
            Assert.True(movimentacao.IsEntrada && movimentacao.IsTransferencia && movimentacao.IsAdiantamentoDeCliente);
            repositorio.Verify();
            // SubmitChanges must run exactly once when Salva gets true, and never when it gets
            // false.
            repositorio.Verify(r => r.SubmitChanges(), Times.Exactly(submete ? 1 : 0));
        }

        [Fact]
        public void Id_NovoChegaAoLancamentoEAosPagamentos()
        {
            var pagamento = new PagamentoDeTituloBO();
            // Setting Id after the entry and the payments are attached must push the value into
            // the entry's IdOrigem and into each payment's IdMovimentacaoFinanceira.
            var movimentacao = new MovimentacaoFinanceiraBO { LancamentoContabil = new LancamentoContabilBO(), PagamentosDeTitulos = new List<PagamentoDeTituloBO> { pagamento } };

            movimentacao.Id = 9;

            Assert.Equal(9, movimentacao.LancamentoContabil.IdOrigem);
            Assert.Equal(9, pagamento.IdMovimentacaoFinanceira);
        }

        /// <summary>
        /// With "R" the linked reconciliation 4 is kept; with "C" it is cleared. The bank document
        /// number is written in both cases.
        /// </summary>
        [Theory]
        [InlineData("R", 4)]
        [InlineData("C", null)]
        public void AlteraSituacao_SoMantemAConciliacaoQuandoConciliada(string situacao, int? idConciliacao)
        {
            var movimentacao = new MovimentacaoFinanceiraBO { IdConciliacaoDeSaldo = 4 };

            movimentacao.AlteraSituacao(situacao, "DOC-1");

            Assert.Equal((situacao, "DOC-1", idConciliacao), (movimentacao.Situacao, movimentacao.NumeroDoDocumentoBancario, movimentacao.IdConciliacaoDeSaldo));
        }

        [Fact]
        public void VinculaConciliacao_AceitaADaPropriaContaERecusaADeOutra()
        {
            var repositorio = criaRepositorio();
            // Reconciliation 4 belongs to bank account 1, which is the movement's own account;
            // reconciliation 5 belongs to account 2.
            repositorio.Setup(r => r.ConciliacoesDeSaldos.ConsultaConciliacao(4)).Returns(new ConciliacaoDeSaldoBO { IdContaCorrente = 1 });
            repositorio.Setup(r => r.ConciliacoesDeSaldos.ConsultaConciliacao(5)).Returns(new ConciliacaoDeSaldoBO { IdContaCorrente = 2 });
            var movimentacao = criaMovimentacao(repositorio, "SAIDA", null);

            // A refused link leaves IdConciliacaoDeSaldo null. An accepted one also sets Situacao
            // to "R".
            Assert.Equal("A conciliação informada pertence a outra conta corrente!", Assert.Throws<Exception>(() => movimentacao.VinculaConciliacao(5)).Message);
            Assert.Null(movimentacao.IdConciliacaoDeSaldo);
            movimentacao.VinculaConciliacao(4);
            Assert.Equal((4, "R"), (movimentacao.IdConciliacaoDeSaldo.Value, movimentacao.Situacao));
        }

        [Fact]
        public void VinculaClienteFornecedor_TrocaOFavorecidoNaDescricao()
        {
            var repositorio = criaRepositorio();
            // The current client/supplier 5 is looked up so that its name can be found in the
            // description and replaced by the new payee's name.
            repositorio.Setup(r => r.ClientesFornecedores.Consulta(5)).Returns(new ClienteFornecedorBO { Id = 5, Nome = "JOAO" });
            var movimentacao = criaMovimentacao(repositorio, "SAIDA", null);
            movimentacao.Descricao = "Pagamento a JOAO";

            movimentacao.VinculaClienteFornecedor(new ClienteFornecedorBO { Id = 6, Nome = "MARIA" });

            Assert.Equal(("Pagamento a MARIA", 6, "MARIA"), (movimentacao.Descricao, movimentacao.IdClienteFornecedor, movimentacao.NomeFavorecido));
        }

        /// <summary>
        /// Movements coming from advances, payables or receivables refuse a new payee. They keep
        /// client/supplier 5, and the message names the kind of operation.
        /// </summary>
        [Theory]
        [InlineData("Adiantamento", "adiantamentos")]
        [InlineData("Contas a pagar", "pagamentos de títulos")]
        [InlineData("Contas a receber", "recebimentos de títulos")]
        public void VinculaClienteFornecedor_RecusaTitulosEAdiantamentos(string origem, string operacao)
        {
            var movimentacao = criaMovimentacao(criaRepositorio(), "SAIDA", origem);

            var excecao = Assert.Throws<Exception>(() => movimentacao.VinculaClienteFornecedor(new ClienteFornecedorBO { Id = 6 }));

            Assert.Equal($"Operação não permitida para {operacao}!", excecao.Message);
            Assert.Equal(5, movimentacao.IdClienteFornecedor);
        }

        [Theory]
        [InlineData("ENTRADA", "Contas a receber")]
        [InlineData("SAIDA", "Contas a pagar")]
        public void MoveParaOutraContaCorrente_LevaAPartidaDoBancoEOsTitulosParaANovaConta(string natureza, string origem)
        {
            // The bank line uses account 11, the accounting account of bank account 1. After the
            // move it must use 12 (bank account 2), while the counterpart on 6 stays put.
            var repositorio = criaRepositorio();
            var entrada = natureza == "ENTRADA";
            var banco = criaPartida(11, entrada ? 100m : null, entrada ? null : 100m);
            var contrapartida = criaPartida(6, entrada ? null : 100m, entrada ? 100m : null);
            var pagamento = new PagamentoDeTituloBO();
            var recebimento = new RecebimentoDeTituloBO();
            // The entry is found by origin type MovimentacaoFinanceira and movement Id 9.
            repositorio.Setup(r => r.LancamentosContabeis.Consulta("MovimentacaoFinanceira", 9)).Returns(criaLancamento(null, 100m, banco, contrapartida));
            repositorio.Setup(r => r.PagamentosDeTitulos.ListaPagamentosDaMovimentacao(9)).Returns(new List<PagamentoDeTituloBO> { pagamento });
            repositorio.Setup(r => r.RecebimentosDeTitulos.ListaRecebimentosDaMovimentacao(9)).Returns(new List<RecebimentoDeTituloBO> { recebimento });
            var movimentacao = criaMovimentacao(repositorio, natureza, origem);
            // Reading ContaCorrente here confirms the mock mapping from 1 to 11 before the move.
            Assert.Equal(11, movimentacao.ContaCorrente.IdContaContabil);

            movimentacao.MoveParaOutraContaCorrente(2);

            // Title payments follow the new account for a SAIDA, and title receipts follow it for
            // an ENTRADA. The other list is left null.
            Assert.Equal((2, 12, 6), (movimentacao.IdContaCorrente, banco.IdContaContabil, contrapartida.IdContaContabil));
            Assert.Equal(entrada ? null : 2, pagamento.IdContaCorrente);
            Assert.Equal(entrada ? 2 : null, recebimento.IdContaCorrente);
        }

        /// <summary>
        /// Refusals, in case order: the destination is the current account 1, the movement belongs
        /// to transfer 3, or the default mock returns no accounting entry.
        /// </summary>
        [Theory]
        [InlineData(1, null, "A movimentação já pertence à conta informada!")]
        [InlineData(2, 3, "Operação não permitida para transferências!")]
        [InlineData(2, null, "Lançamento contábil não encontrado!")]
        public void MoveParaOutraContaCorrente_Recusa(int idContaDestino, int? idTransferencia, string mensagem)
        {
            var movimentacao = criaMovimentacao(criaRepositorio(), "SAIDA", null);
            movimentacao.IdTransferencia = idTransferencia;

            Assert.Equal(mensagem, Assert.Throws<Exception>(() => movimentacao.MoveParaOutraContaCorrente(idContaDestino)).Message);
        }

        /// <summary>
        /// The movement starts as an ENTRADA of 50, and its entry as a single 50 debit on account
        /// 99. The update must write date and value to both the movement and the entry. It must
        /// also rewrite the line to account 11 with 80 on the side matching the new Natureza: debit
        /// for ENTRADA, credit for SAIDA.
        /// </summary>
        [Theory]
        [InlineData("ENTRADA", 80, null)]
        [InlineData("SAIDA", null, 80)]
        public void AtualizaImplantacaoDeSaldo_ReescreveOLancamento(string natureza, int? debito, int? credito)
        {
            var repositorio = criaRepositorio();
            var partida = criaPartida(99, 50m, null);
            var lancamento = criaLancamento(null, 50m, partida);
            // The entry is looked up by the opening-balance origin type and movement Id 9, and the
            // same instance is expected back.
            repositorio.Setup(r => r.LancamentosContabeis.Consulta("Implantação de saldo em c/c", 9)).Returns(lancamento);
            var movimentacao = criaMovimentacao(repositorio, "ENTRADA", null, 50m);
            var data = new DateTime(2025, 1, 2);

            Assert.Same(lancamento, movimentacao.AtualizaImplantacaoDeSaldo(new ImplantacaoDeSaldoEmContaCorrenteDTO { Data = data, Natureza = natureza, Valor = 80m }));

            Assert.Equal((data, 80m, natureza), (movimentacao.Data, movimentacao.Valor, movimentacao.Natureza));
            Assert.Equal((data, 80m), (lancamento.DataReferencia.Value, lancamento.Valor.Value));
            Assert.Equal((11, (decimal?)debito, (decimal?)credito), (partida.IdContaContabil, partida.ValorDebito, partida.ValorCredito));
        }

        [Fact]
        public void Contabiliza_RecalculaOLancamentoAoValorDaMovimentacao()
        {
            var repositorio = criaRepositorio();
            // The existing entry 50 has one line of 100 on account 99. The DTO brings debits of 60
            // and 40 against a credit of 100, while the movement is worth 150. Scaling by 150/100
            // gives debits of 90 and 60 and a credit of 150. The DTO's lines replace the existing
            // ones, and Historico and IdOrigem 9 are set as well.
            var existente = criaLancamento(null, 100m, criaPartida(99, 100m, null));
            repositorio.Setup(r => r.LancamentosContabeis.Consulta(50)).Returns(existente);
            LancamentoContabilDTO.Partida partida(int idContaContabil, decimal? debito, decimal? credito) =>
                new LancamentoContabilDTO.Partida { IdContaContabil = idContaContabil, ValorDebito = debito, ValorCredito = credito };
            var partidas = new List<LancamentoContabilDTO.Partida> { partida(6, 60m, null), partida(7, 40m, null), partida(1, null, 100m) };

            var lancamento = criaMovimentacao(repositorio, "SAIDA", null, 150m).Contabiliza(new LancamentoContabilDTO { Id = 50, Historico = "Pagamento", Partidas = partidas });

            Assert.Same(existente, lancamento);
            Assert.Equal((9, 150m, "Pagamento"), (lancamento.IdOrigem.Value, lancamento.Valor.Value, lancamento.Historico));
            Assert.Equal(new decimal?[] { 90m, 60m, null }, lancamento.Partidas.Select(p => p.ValorDebito));
            Assert.Equal(new decimal?[] { null, null, 150m }, lancamento.Partidas.Select(p => p.ValorCredito));
        }

        [Fact]
        public void Contabiliza_PartidaUnicaZerada_RecebeOValorDaMovimentacao()
        {
            // Both lines are zero, so there is no proportion to scale by. Each side's single line
            // is expected to receive the full 250 instead.
            var partidas = new List<LancamentoContabilDTO.Partida>
            {
                new LancamentoContabilDTO.Partida { IdContaContabil = 611, ValorDebito = 0m },
                new LancamentoContabilDTO.Partida { IdContaContabil = 101, ValorCredito = 0m }
            };

            var lancamento = criaMovimentacao(criaRepositorio(), "SAIDA", null, 250m).Contabiliza(new LancamentoContabilDTO { Partidas = partidas });

            Assert.Equal((611, 250m), (Assert.Single(lancamento.Debitos).IdContaContabil, lancamento.Debitos.Single().ValorDebito.Value));
            Assert.Equal((101, 250m), (Assert.Single(lancamento.Creditos).IdContaContabil, lancamento.Creditos.Single().ValorCredito.Value));
        }

        [Fact]
        public void Contabiliza_AdiantamentoDeCliente_DebitaOBancoContraAContaDeAdiantamentos()
        {
            var repositorio = criaRepositorio();
            // Client advances are credited to the parameterised account for customer advances,
            // mocked as account 30.
            repositorio.Setup(r => r.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_ADIANTAMENTOS_DE_CLIENTES")).Returns(new ContaContabilBO { Id = 30 });
            var movimentacao = criaMovimentacao(repositorio, "ENTRADA", null);
            movimentacao.IdOperacao = OperacaoFinanceiraVO.AdiantamentoDeCliente.Id;
            movimentacao.IdContratoDeVendaDeGraos = 12;

            // The DTO is empty, so the entry is built from scratch after the old entry for origin
            // MovimentacaoFinanceira 9 is deleted.
            var lancamento = movimentacao.Contabiliza(new LancamentoContabilDTO());

            repositorio.Verify(r => r.LancamentosContabeis.Exclui("MovimentacaoFinanceira", 9));
            Assert.Equal((9, 100m), (lancamento.IdOrigem.Value, lancamento.Valor.Value));
            var debito = Assert.Single(lancamento.Debitos);
            var credito = Assert.Single(lancamento.Creditos);
            // Bank account 11 is debited with 100. Account 30 is credited with 100 for client 5,
            // and the credit line is linked to grain sale contract 12.
            Assert.Equal((11, 100m), (debito.IdContaContabil, debito.ValorDebito.Value));
            Assert.Equal((30, 5, 12, "Contrato de venda de grãos", 100m), (credito.IdContaContabil, credito.IdClienteFornecedor.Value, credito.IdVinculo.Value, credito.TipoDeVinculo, credito.ValorCredito.Value));
        }

        /// <summary>
        /// Each case trips one guard. A client advance with client 0 fails first. A client advance
        /// fails when the parameterised account is not mocked. An ordinary movement fails because
        /// the mock has no entry for DTO Id 8.
        /// </summary>
        [Theory]
        [InlineData(1, 0, "Cliente não informado!")]
        [InlineData(1, 5, "Conta contábil de adiantamentos de clientes não encontrada!")]
        [InlineData(0, 5, "Lançamento contábil não encontrado!")]
        public void Contabiliza_Recusa(int idOperacao, int idCliente, string mensagem)
        {
            var movimentacao = criaMovimentacao(criaRepositorio(), "ENTRADA", null);
            movimentacao.IdOperacao = idOperacao == 1 ? OperacaoFinanceiraVO.AdiantamentoDeCliente.Id : 0;
            movimentacao.IdClienteFornecedor = idCliente;

            Assert.Equal(mensagem, Assert.Throws<Exception>(() => movimentacao.Contabiliza(new LancamentoContabilDTO { Id = 8 })).Message);
        }

        [Fact]
        public void ContabilizaIRPF_DeTransferencia_CopiaAsPartidasSemAsZeradas()
        {
            var repositorio = criaRepositorio();
            repositorio.Setup(r => r.TransferenciasEntreContas.Consulta(3)).Returns(new TransferenciaEntreContasBO { Id = 3 });
            var movimentacao = criaMovimentacao(repositorio, "SAIDA", null);
            movimentacao.IdTransferencia = 3;

            var irpf = movimentacao.ContabilizaIRPF(criaLancamento(repositorio.Object, 100m, criaPartida(2, 100m, null), criaPartida(3, 0m, null), criaPartida(1, null, 100m)));

            // IdOrigem takes the accounting entry's Id, 50, not the movement's 9.
            Assert.Equal(50, irpf.IdOrigem);
            Assert.Equal("100.00 = 102/5:100.00| 101/:|100.00", descreve(irpf));
        }

        [Fact]
        public void ContabilizaIRPF_DeContasAPagar_DebitaAsContasDoTituloContraOBanco()
        {
            // The single payment of 100 on payable 4 is spread over that payable's debit accounts:
            // 70 on account 2 and 30 on account 3, both for supplier 5. Together they replace the
            // accounting debit on 6, and the bank credit on 1 becomes 101.
            var repositorio = criaRepositorio();
            repositorio.Setup(r => r.PagamentosDeTitulos.ListaPagamentosDaMovimentacao(9)).Returns(new List<PagamentoDeTituloBO> { new PagamentoDeTituloBO { IdContaAPagar = 4, IdFornecedor = 5, ValorPrincipal = 100m } });
            repositorio.Setup(r => r.DebitosDeContasAPagar.ListaDebitosDeContasAPagar(It.IsAny<IEnumerable<int>>())).Returns(new List<DebitoDeContaAPagarDTO>
            {
                new DebitoDeContaAPagarDTO { IdContaAPagar = 4, IdContaContabil = 2, Valor = 70m },
                new DebitoDeContaAPagarDTO { IdContaAPagar = 4, IdContaContabil = 3, Valor = 30m }
            });

            var irpf = criaMovimentacao(repositorio, "SAIDA", "Contas a pagar").ContabilizaIRPF(criaLancamento(repositorio.Object, 100m, criaPartida(6, 100m, null, 5), criaPartida(1, null, 100m)));

            Assert.Equal("100.00 = 102/5:70.00| 103/5:30.00| 101/:|100.00", descreve(irpf));
        }

        [Fact]
        public void ContabilizaIRPF_DeContasAReceber_CreditaAsContasDoTituloContraOBanco()
        {
            var repositorio = criaRepositorio();
            // With coefficient 1 and no withholdings listed, the full 100 of receivable 4 is
            // expected as a credit on its account 2 (IRPF 102). Client 5 is read from the
            // receivable itself. This credit replaces the accounting credit on 6, and the bank
            // debit becomes 101.
            var recebimento = new RecebimentoDeTituloBO { Repositorio = repositorio.Object, IdContaAReceber = 4, ValorPrincipal = 100m, CoeficienteDeRetencao = 1m };
            repositorio.Setup(r => r.RecebimentosDeTitulos.ListaRecebimentosDaMovimentacao(9)).Returns(new List<RecebimentoDeTituloBO> { recebimento });
            repositorio.Setup(r => r.ContasAReceber.Consulta(4)).Returns(new ContaAReceberBO { IdCliente = 5 });
            repositorio.Setup(r => r.CreditosDeContasAReceber.ListaCreditosDeContasAReceber(It.IsAny<IEnumerable<int>>()))
                .Returns(new List<CreditoDeContaAReceberDTO> { new CreditoDeContaAReceberDTO { IdContaAReceber = 4, IdContaContabil = 2, Valor = 100m } });
            repositorio.Setup(r => r.Faturas.ListaRetencoesDeMovimentacaoFinanceira(9)).Returns(new List<RetencaoEmRecebimentoDeTituloDTO>());

            var irpf = criaMovimentacao(repositorio, "ENTRADA", "Contas a receber").ContabilizaIRPF(criaLancamento(repositorio.Object, 100m, criaPartida(1, 100m, null), criaPartida(6, null, 100m, 5)));

            Assert.Equal("100.00 = 102/5:|100.00 101/:100.00|", descreve(irpf));
        }

        /// <summary>
        /// Sets up the payment of a card bill. Transfer 3 is marked as a card payment towards
        /// account 2. The setup expects the payments due on account 2 to be looked up on a date
        /// that keeps DataVencimento's month but takes that account's due day 15. The only payment
        /// found, 31, has a purchase entry whose given debits run against a credit on 12, the card
        /// account's accounting account. Advances, title payments and payable debits return empty
        /// lists unless a test overrides them.
        /// </summary>
        private static MovimentacaoFinanceiraBO criaPagamentoDeCartao(Mock<IRepositorio> repositorio, decimal valor, params LancamentoContabilBO.Partida[] debitosDaCompra)
        {
            repositorio.Setup(r => r.TransferenciasEntreContas.Consulta(3)).Returns(new TransferenciaEntreContasBO { Id = 3, IsPagamentoDeCartao = true, IdContaDeDestino = 2 });
            repositorio.Setup(r => r.MovimentacoesFinanceiras.ListaPagamentosDaContaEVencimento(2, new DateTime(2025, 3, 15)))
                .Returns(new List<MovimentacaoFinanceiraBO> { new MovimentacaoFinanceiraBO { Id = 31, Valor = 100m, IdClienteFornecedor = 8 } });
            // Purchase lines sum to 100 in every caller, matching the 100 credit on 12.
            var lancamentoDaCompra = criaLancamento(repositorio.Object, 100m, debitosDaCompra.Append(criaPartida(12, null, 100m)).ToArray());
            lancamentoDaCompra.IdOrigem = 31;
            repositorio.Setup(r => r.LancamentosContabeis.Lista("MovimentacaoFinanceira", It.IsAny<IEnumerable<int>>())).Returns(new List<LancamentoContabilBO> { lancamentoDaCompra });
            repositorio.Setup(r => r.LancamentosContabeis.Lista("Adiantamento", It.IsAny<IEnumerable<int>>())).Returns(new List<LancamentoContabilBO>());
            repositorio.Setup(r => r.PagamentosDeTitulos.ListaPagamentosDasMovimentacoes(It.IsAny<IEnumerable<int>>())).Returns(new List<PagamentoDeTituloBO>());
            repositorio.Setup(r => r.DebitosDeContasAPagar.ListaDebitosDeContasAPagar(It.IsAny<IEnumerable<int>>())).Returns(new List<DebitoDeContaAPagarDTO>());
            var movimentacao = criaMovimentacao(repositorio, "SAIDA", null, valor);
            movimentacao.IdTransferencia = 3;
            movimentacao.DataVencimento = new DateTime(2025, 3, 1);
            return movimentacao;
        }

        [Fact]
        public void ContabilizaIRPF_DePagamentoDeCartao_DebitaAsComprasDoVencimentoContraOBanco()
        {
            var repositorio = criaRepositorio();
            var movimentacao = criaPagamentoDeCartao(repositorio, 100m, criaPartida(7, 100m, null));

            // The 100 bill is broken down into the purchase's debit on 7 (IRPF 107), for payment
            // 31's client 8, against the bank credit on 101. The debit on the card account 12
            // itself does not appear.
            var irpf = movimentacao.ContabilizaIRPF(criaLancamento(repositorio.Object, 100m, criaPartida(12, 100m, null), criaPartida(1, null, 100m)));

            Assert.Equal("100.00 = 107/8:100.00| 101/:|100.00", descreve(irpf));
        }

        [Fact]
        public void ContabilizaIRPF_DePagamentoDeCartaoComTitulo_RateiaCadaCompraUmaVez()
        {
            // Two payments fall due on the bill. Purchase 31 is 100, split as 33.33, 33.33 and
            // 33.34 over accounts 7, 8 and 9 for client 8. Payable 32 is 200, paid to supplier 6
            // on account 3. Each purchase line must appear exactly once with its own amount, and
            // the lines add up to the 300 bill.
            var repositorio = criaRepositorio();
            var movimentacao = criaPagamentoDeCartao(repositorio, 300m, criaPartida(7, 33.33m, null), criaPartida(8, 33.33m, null), criaPartida(9, 33.34m, null));
            repositorio.Setup(r => r.MovimentacoesFinanceiras.ListaPagamentosDaContaEVencimento(2, new DateTime(2025, 3, 15))).Returns(new List<MovimentacaoFinanceiraBO>
            {
                new MovimentacaoFinanceiraBO { Id = 31, Valor = 100m, IdClienteFornecedor = 8 },
                new MovimentacaoFinanceiraBO { Id = 32, Valor = 200m, Origem = "Contas a pagar" }
            });
            repositorio.Setup(r => r.PagamentosDeTitulos.ListaPagamentosDasMovimentacoes(It.IsAny<IEnumerable<int>>())).Returns(new List<PagamentoDeTituloBO> { new PagamentoDeTituloBO { IdContaAPagar = 4, IdFornecedor = 6, ValorPrincipal = 200m } });
            repositorio.Setup(r => r.DebitosDeContasAPagar.ListaDebitosDeContasAPagar(It.IsAny<IEnumerable<int>>())).Returns(new List<DebitoDeContaAPagarDTO> { new DebitoDeContaAPagarDTO { IdContaAPagar = 4, IdContaContabil = 3, Valor = 200m } });

            var irpf = movimentacao.ContabilizaIRPF(criaLancamento(repositorio.Object, 300m, criaPartida(12, 300m, null), criaPartida(1, null, 300m)));

            Assert.Equal("300.00 = 107/8:33.33| 108/8:33.33| 109/8:33.34| 103/6:200.00| 101/:|300.00", descreve(irpf));
        }

        [Fact]
        public void ContabilizaIRPF_DePagamentoDeCartaoComDescontoESemTitulos_LevaOCreditoDoDesconto()
        {
            var repositorio = criaRepositorio();
            // The bank pays 95 on a bill whose purchases total 100. The accounting entry carries
            // the other 5 as a credit on account 30.
            var movimentacao = criaPagamentoDeCartao(repositorio, 95m, criaPartida(7, 100m, null));

            var irpf = movimentacao.ContabilizaIRPF(criaLancamento(repositorio.Object, 100m, criaPartida(12, 100m, null), criaPartida(1, null, 95m), criaPartida(30, null, 5m)));

            // The purchase debit keeps its full 100, and the 5 credit carries over as 130. The
            // IRPF entry therefore still balances at 100 on each side.
            Assert.Equal("100.00 = 107/8:100.00| 130/:|5.00 101/:|95.00", descreve(irpf));
        }

        [Fact]
        public void ContabilizaIRPF_ContaSemContaIRPF_LancaOErroEmVezDeDevolverNulo()
        {
            var repositorio = criaRepositorio();
            // Account 3 is overridden so that it has no IRPF account. Building the IRPF entry of
            // an advance must then throw InvalidOperationException rather than produce a line
            // without one.
            repositorio.Setup(r => r.ContasContabeis.ConsultaConta(3)).Returns(new ContaContabilBO { Id = 3 });

            Assert.Throws<InvalidOperationException>(() => criaMovimentacao(repositorio, "SAIDA", "Adiantamento").ContabilizaIRPF(criaLancamento(repositorio.Object, 100m, criaPartida(3, 100m, null), criaPartida(1, null, 100m))));
        }

        [Fact]
        public void IdClienteFornecedorEIdTransferencia_QuemOuveOAvisoLeOCadastroNovo()
        {
            var repositorio = criaRepositorio();
            repositorio.Setup(r => r.ClientesFornecedores.Consulta(It.IsAny<int>())).Returns((int id) => new ClienteFornecedorBO { Id = id });
            repositorio.Setup(r => r.TransferenciasEntreContas.Consulta(It.IsAny<int>())).Returns((int id) => new TransferenciaEntreContasBO { Id = id });
            var movimentacao = criaMovimentacao(repositorio, "SAIDA", null);
            movimentacao.IdTransferencia = 3;
            // Reading both objects first means each is already loaded when its id changes.
            Assert.Equal((5, 3), (movimentacao.ClienteFornecedor.Id, movimentacao.Transferencia.Id));
            var lidos = new List<int>();
            movimentacao.PropertyChanged += (s, e) => lidos.Add(e.PropertyName == nameof(movimentacao.ClienteFornecedor) ? movimentacao.ClienteFornecedor.Id : movimentacao.Transferencia.Id);

            movimentacao.IdClienteFornecedor = 6;
            movimentacao.IdTransferencia = 4;

            // Each id change raises two notifications, and any notification not named
            // ClienteFornecedor makes the handler read Transferencia. So 6 then 3 means the
            // ClienteFornecedor notification already sees the new client, while the other still
            // sees transfer 3. Then 4 and 4 means both notifications after the IdTransferencia
            // change see the new transfer.
            Assert.Equal(new[] { 6, 3, 4, 4 }, lidos);
        }
    }
}

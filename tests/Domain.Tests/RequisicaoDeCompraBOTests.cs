/*
 * Checks RequisicaoDeCompraBO, a purchase requisition. The tests cover updates from a DTO and
 * lazily loaded related records that are re-read when an id changes. They also cover the status
 * workflow and the events it emits, versioning, building approval-request e-mails, and e-mail
 * reports sent over SMTP. The constructor points every repository property the class reads to
 * per-test mocks. The requisicao helper supplies a requisition with fixed id, uid and company, so
 * the expected links, log lookups and event ids can be written as constants. The reporting tests
 * capture the real SMTP exchange with ServidorSmtpDeTeste and parse the message with MimeKit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.Compras;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Evento;
using Domain.Imobilizado;
using Domain.interfaces;
using MimeKit;
using Moq;
using Newtonsoft.Json;
using Xunit;

namespace Domain.Tests
{
    public class RequisicaoDeCompraBOTests
    {
        /// <summary>
        /// Shared by an InlineData attribute and a test body, so both stay on the template type
        /// that the approval-request code looks up.
        /// </summary>
        private const string ModeloDeAprovacao = "Solicitação de aprovação de requisição de compra";
        private readonly Mock<IRepositorio> repositorio = new Mock<IRepositorio>();
        private readonly Mock<IUsuarioRepository> usuarios = new Mock<IUsuarioRepository>();
        private readonly Mock<IModeloDeEmailRepository> modelos = new Mock<IModeloDeEmailRepository>();
        private readonly Mock<IParametroDeSistemaRepository> parametros = new Mock<IParametroDeSistemaRepository>();
        private readonly Mock<ITransacaoRealizadaRepository> transacoes = new Mock<ITransacaoRealizadaRepository>();
        /// <summary>
        /// xUnit creates a new class instance for each test, so the port, token and SSL changes
        /// that some tests make to this account never reach other tests.
        /// </summary>
        private readonly ContaDeEmailBO conta = new ContaDeEmailBO
        {
            Id = 3, ServidorSMTP = "127.0.0.1", Porta = 25, Usuario = "compras@fazenda.com.br", Senha = "segredo",
            EmailParaResposta = "suprimentos@fazenda.com.br"
        };

        public RequisicaoDeCompraBOTests()
        {
            var contas = new Mock<IContaDeEmailRepository>();
            contas.Setup(c => c.ConsultaConta(3)).Returns(conta);
            repositorio.Setup(r => r.Usuarios).Returns(usuarios.Object);
            repositorio.Setup(r => r.ModelosDeEmails).Returns(modelos.Object);
            repositorio.Setup(r => r.ContasDeEmails).Returns(contas.Object);
            repositorio.Setup(r => r.ParametrosDeSistema).Returns(parametros.Object);
            repositorio.Setup(r => r.TransacoesRealizadas).Returns(transacoes.Object);
            // The database name becomes a path segment of the links in approval-request e-mails.
            repositorio.Setup(r => r.DatabaseName).Returns("FAZENDA");
        }

        /// <summary>
        /// Id 42 and uid "rc-42" are what the e-mail subjects, links, event origin and
        /// transaction-log lookup are checked against; company 1 selects the e-mail templates.
        /// </summary>
        private RequisicaoDeCompraBO requisicao(string situacao = "Aguardando pré-aprovação") =>
            new RequisicaoDeCompraBO { Id = 42, Uid = "rc-42", IdEmpresa = 1, SituacaoDaRequisicao = situacao, Repositorio = repositorio.Object };

        private static RequisicaoDeCompraDTO dto(int idEmpresa) => new RequisicaoDeCompraDTO
        {
            Data = new DateTime(2026, 3, 2), Titulo = "Peças do trator", IdEmpresa = idEmpresa, IdUsuario = 7,
            SituacaoDaRequisicao = "Aguardando pré-aprovação",
            Itens = new List<RequisicaoDeCompraDTO.Item>
            {
                new RequisicaoDeCompraDTO.Item { NomeDoItem = "Filtro de óleo", Quantidade = 2, IdUnidadeDeMedida = 1 },
                new RequisicaoDeCompraDTO.Item { NomeDoItem = "Correia", Quantidade = 1, IdUnidadeDeMedida = 1 }
            }
        };

        [Fact]
        public void Atualiza_ComDoisItens_CopiaOsCamposEOsItensSeguemARequisicao()
        {
            // Id is deliberately not set yet.
            var requisicao = new RequisicaoDeCompraBO { Repositorio = repositorio.Object };

            requisicao.Atualiza(dto(1));
            // Set after Atualiza, yet every item must report 42, so items get their requisition id
            // from the requisition rather than holding a copy made during the update.
            requisicao.Id = 42;

            Assert.Equal("Peças do trator", requisicao.Titulo);
            Assert.Equal(7, requisicao.IdUsuario);
            Assert.Equal(new[] { "Filtro de óleo", "Correia" }, requisicao.Itens.Select(i => i.NomeDoItem));
            Assert.All(requisicao.Itens, i => Assert.Equal(42, i.IdRequisicaoDeCompra));
            Assert.All(requisicao.Itens, i => Assert.Same(repositorio.Object, i.Repositorio));
        }

        [Fact]
        public void MudarUmId_QuemOuveOAvisoLeOCadastroNovo()
        {
            // Each lookup returns an object whose Id equals the requested id, so a listener can
            // tell the old record (1) from the new one (2).
            usuarios.Setup(u => u.Consulta(It.IsAny<int>())).Returns((int id) => new UsuarioBO { Id = id });
            repositorio.Setup(r => r.Empresas.ConsultaEmpresa(It.IsAny<int>())).Returns((int id) => new EmpresaBO { Id = id });
            repositorio.Setup(r => r.CentrosDeCustos.Consulta(It.IsAny<int>())).Returns((int id) => new CentroDeCustoBO { Id = id });
            repositorio.Setup(r => r.ItensDeEstoque.Consulta(It.IsAny<int>())).Returns((int id) => new ItemDeEstoqueBO { Id = id });
            repositorio.Setup(r => r.UnidadesDeMedida.ConsultaUnidade(It.IsAny<int>())).Returns((int id) => new UnidadeDeMedidaBO { Id = id });
            repositorio.Setup(r => r.ItensDoImobilizado.Consulta(It.IsAny<int>())).Returns((int id) => new ItemDeImobilizadoBO { Id = id });
            var requisicao = new RequisicaoDeCompraBO { Repositorio = repositorio.Object, IdUsuario = 1, IdEmpresa = 1, IdCentroDeCusto = 1 };
            var item = new RequisicaoDeCompraBO.Item { Repositorio = repositorio.Object, IdItemDeEstoque = 1, IdUnidadeDeMedida = 1, IdItemDeImobilizado = 1 };
            // Reading all six properties first loads and keeps the id-1 records; the sum 6 proves
            // each was loaded, so the later changes must discard what was kept.
            Assert.Equal(6, new BasicBO[] { requisicao.Usuario, requisicao.Empresa, requisicao.CentroDeCusto, item.ItemDeEstoque, item.UnidadeDeMedida, item.ItemDeImobilizado }.Sum(b => b.Id));
            var lidos = new List<int>();
            // The listener reads the property named in the event through reflection and records it
            // only when it is a BasicBO. Notifications for plain int properties are therefore
            // ignored, and only navigation properties count.
            PropertyChangedEventHandler ouvinte = (s, e) => { if (s.GetType().GetProperty(e.PropertyName).GetValue(s) is BasicBO bo) lidos.Add(bo.Id); };
            requisicao.PropertyChanged += ouvinte;
            item.PropertyChanged += ouvinte;

            // Chained assignment sets IdEmpresa first and then IdUsuario, both to 2.
            requisicao.IdUsuario = requisicao.IdEmpresa = 2;
            requisicao.IdCentroDeCusto = 2;
            item.IdItemDeEstoque = 2;
            item.IdUnidadeDeMedida = 2;
            item.IdItemDeImobilizado = 2;

            // Exactly six entries, all 2: each id change raises one notification for its
            // navigation property, and a listener reading it then gets the new record.
            Assert.Equal(new[] { 2, 2, 2, 2, 2, 2 }, lidos);
        }

        [Theory]
        [InlineData(0, "Aguardando aprovação", "Empresa não informada!")]
        [InlineData(1, "Cancelada", "Alteração de situação não permitida!")]
        [InlineData(1, "Reprovada", "Alteração de situação não permitida!")]
        public void Atualiza_Recusada_LancaAsMensagensSemAlterarARequisicao(int idEmpresa, string situacao, string mensagem)
        {
            // The requisition keeps its current situation, which Atualiza must refuse to leave for
            // Cancelada and Reprovada. For company 0 the missing company is what is reported.
            var requisicao = this.requisicao(situacao);

            var erro = Assert.Throws<Exception>(() => requisicao.Atualiza(dto(idEmpresa)));

            Assert.Contains(mensagem, erro.Message);
            // A null title proves that validation ran before any DTO field was copied.
            Assert.Null(requisicao.Titulo);
            Assert.Equal(situacao, requisicao.SituacaoDaRequisicao);
        }

        [Fact]
        public void PreAprovacaoEAprovacao_GeramEventosComAvaliadorEComentariosAcumulados()
        {
            var requisicao = this.requisicao();

            // Both calls move the situation forward, awaiting pre-approval → awaiting approval →
            // approved, and each returns an event describing the step.
            var preAprovacao = requisicao.PreAprovaComEvento(new UsuarioBO { Id = 5, Nome = "Paulo" }, "Conferido");
            var aprovacao = requisicao.AprovaComEvento(new UsuarioBO { Id = 6, Nome = "Maria" }, "Pode comprar");

            Assert.True(requisicao.IsAprovada);
            Assert.Equal("RequisicaoDeCompraPreAprovada", preAprovacao.Classe);
            // The approval event stores its data as JSON, which deserializes into
            // RequisicaoDeCompraAprovada with the requisition id, approver id and name, and the
            // comment.
            var dados = JsonConvert.DeserializeObject<RequisicaoDeCompraAprovada>(aprovacao.Dados);
            Assert.Equal(new object[] { 42, 6, "Maria", "Pode comprar" }, new object[] { dados.IdRequisicao, dados.IdAprovador, dados.NomeDoAprovador, dados.Comentarios });
            Assert.Equal(42, aprovacao.IdOrigem);
            Assert.Equal(6, aprovacao.IdUsuario);
            // Comments accumulate: each is prefixed with a bracket holding the evaluator's name,
            // so the pre-approver's entry survives after the approval is appended.
            Assert.Contains("[Paulo, ", requisicao.ComentariosDoAvaliador);
            Assert.EndsWith("] Pode comprar", requisicao.ComentariosDoAvaliador);
        }

        [Fact]
        public void MovimentosForaDaSituacao_SaoRecusados()
        {
            var avaliador = new UsuarioBO { Id = 6, Nome = "Maria" };
            var requisicao = this.requisicao();

            // None of these calls is valid while the requisition awaits pre-approval, and none of
            // them changes the situation.
            Assert.Throws<Exception>(() => requisicao.Aprova());
            Assert.Throws<Exception>(() => requisicao.AprovaComEvento(avaliador, "ok"));
            Assert.Throws<Exception>(() => requisicao.SolicitaProvidenciasParaPreAprovacaoComEvento(avaliador, " "));
            Assert.Equal("Aguardando pré-aprovação", requisicao.SituacaoDaRequisicao);
            requisicao.PreAprova();
            // A second pre-approval fails because the situation has already moved to awaiting
            // approval.
            Assert.Throws<Exception>(() => requisicao.PreAprova());
            Assert.True(requisicao.IsAguardandoAprovacao);
        }

        [Fact]
        public void Cancela_SoUmaVezENuncaReprovada()
        {
            var requisicao = this.requisicao("Aguardando aprovação");

            requisicao.Cancela();

            Assert.True(requisicao.IsCancelada);
            // Cancelling twice fails with a message saying the requisition is already cancelled,
            // and a cancelled requisition cannot be marked as purchase closed.
            Assert.Contains("já cancelada", Assert.Throws<Exception>(() => requisicao.Cancela()).Message);
            Assert.Throws<Exception>(() => requisicao.AtribuiSituacaoDeCompraEncerrada());
            // A rejected requisition cannot be cancelled.
            Assert.Throws<Exception>(() => this.requisicao("Reprovada").Cancela());
        }

        [Fact]
        public void CompraEncerrada_EncerraEReabre()
        {
            var requisicao = this.requisicao("Aprovada");

            requisicao.AtribuiSituacaoDeCompraEncerrada();
            Assert.True(requisicao.IsCompraEncerradaManualmente);
            // Closing and undoing restore the approved state; undoing again fails because the
            // requisition is no longer closed.
            requisicao.DesfazSituacaoDeCompraEncerrada();

            Assert.False(requisicao.IsCompraEncerradaManualmente);
            Assert.Throws<Exception>(() => requisicao.DesfazSituacaoDeCompraEncerrada());
        }

        [Fact]
        public void GeraVersao_NumeraAPartirDaUltimaVersao()
        {
            var versoes = new Mock<IVersaoDeRequisicaoDeCompraRepository>();
            // The repository reports 3 as the last version, so the new version must be numbered 3
            // + 1 = 4.
            versoes.Setup(v => v.ConsultaNumeroDaUltimaVersao(42)).Returns(3);
            repositorio.Setup(r => r.VersoesDeRequisicoesDeCompras).Returns(versoes.Object);
            var requisicao = this.requisicao();

            var versao = requisicao.GeraVersao();

            Assert.Equal(4, versao.NumeroDaVersao);
            Assert.Equal(42, versao.IdRequisicao);
            Assert.Same(requisicao, versao.Requisicao);
        }

        /// <summary>
        /// Configures the e-mail template for the given type and company 1, with the marker in
        /// subject and body and a "[Link]" placeholder. It also sets the base URL parameter and the
        /// users the lookup returns, each with an address built from the id. Ids not passed are
        /// simply not returned.
        /// </summary>
        private void modeloEUsuarios(string tipo, string marcador, string urlBase, params int[] idsEncontrados)
        {
            modelos.Setup(m => m.Consulta(tipo, 1)).Returns(new ModeloDeEmailBO
            {
                IdConta = 3, Assunto = "RC " + marcador + " aguarda você", Texto = "Requisição " + marcador + "\n[Link]"
            });
            parametros.Setup(p => p.ValorDeParametro("URL_BASE")).Returns(urlBase);
            usuarios.Setup(u => u.ListaUsuarios(It.IsAny<IEnumerable<int>>())).Returns(idsEncontrados
                .Select(id => new UsuarioBO { Id = id, Email = "u" + id + "@fazenda.com.br" }).ToList());
        }

        [Theory]
        [InlineData(true, "Solicitação de pré-aprovação de requisição de compra", "[Número da RC]", "FormularioDePreAprovacao")]
        [InlineData(false, ModeloDeAprovacao, "[Número da Requisição]", "FormularioDeAprovacao")]
        public void GeraSolicitacoes_UmaMensagemPorUsuarioComNumeroELink(bool preAprovacao, string tipo, string marcador, string formulario)
        {
            modeloEUsuarios(tipo, marcador, "https://erp.fazenda.com.br", 11, 12);
            var requisicao = this.requisicao();

            // Both methods take the ids of the users to notify and return one message per user
            // found.
            var mensagens = preAprovacao ? requisicao.GeraSolicitacoesDePreAprovacao(new[] { 11, 12 }) : requisicao.GeraSolicitacoesDeAprovacao(new[] { 11, 12 });

            Assert.Equal(new[] { "u11@fazenda.com.br", "u12@fazenda.com.br" }, mensagens.SelectMany(m => m.Destinatarios));
            Assert.All(mensagens, m => Assert.Equal("RC 42 aguarda você", m.Assunto));
            // The marker is replaced by the requisition id and the newline by "<br/>". The link
            // joins the base URL, a fixed documents path, the form name, the database name, the
            // requisition uid and the recipient's user id (12 in the second message).
            Assert.Contains("Requisição 42<br/><a href=https://erp.fazenda.com.br/Documentos/RequisicoesDeCompras/" + formulario + "/FAZENDA/rc-42/12>", mensagens[1].Texto);
            // Server, sender, password and reply-to address all come from e-mail account 3, named
            // by the template's IdConta.
            Assert.Equal(new object[] { "127.0.0.1", "compras@fazenda.com.br", "segredo", "suprimentos@fazenda.com.br" },
                new object[] { mensagens[0].Host, mensagens[0].Remetente, mensagens[0].Senha, mensagens[0].EmailsParaResposta });
        }

        [Theory]
        [InlineData("Outro modelo", "https://erp", 11, "Modelo de e-mail de solicitação não encontrado!")]
        [InlineData(ModeloDeAprovacao, "", 11, "Url base não parametrizada!")]
        [InlineData(ModeloDeAprovacao, "https://erp", 0, "Usuário(s) de destino não encontrado(s)!")]
        public void GeraSolicitacoesDeAprovacao_Recusada(string tipo, string urlBase, int idEncontrado, string mensagem)
        {
            // The filter turns idEncontrado 0 into an empty array, so the user lookup finds
            // nobody; in the other two rows user 11 is found.
            modeloEUsuarios(tipo, "[Número da Requisição]", urlBase, new[] { idEncontrado }.Where(id => id > 0).ToArray());

            var erro = Assert.Throws<Exception>(() => requisicao().GeraSolicitacoesDeAprovacao(new[] { 11 }));

            // Checks run in order: a template of another type fails first, then an empty base URL,
            // then an empty user list.
            Assert.Equal(mensagem, erro.Message);
        }

        /// <summary>
        /// Feeds the requisition's transaction log for requisition 42. Users are looked up by name,
        /// with an address built from that name, and any template type for company 1 resolves to
        /// account 3.
        /// </summary>
        private void transacoesDoLog(params (int id, string transacao, string usuario)[] lista)
        {
            transacoes.Setup(t => t.ListaTransacoes("REQUISIÇÕES DE COMPRAS", 42)).Returns(lista
                .Select(t => new TransacaoRealizadaBO { Id = t.id, Transacao = t.transacao, NomeDoUsuario = t.usuario }).ToList());
            usuarios.Setup(u => u.Consulta(It.IsAny<string>())).Returns((string nome) => new UsuarioBO { Nome = nome, Email = nome + "@fazenda.com.br" });
            modelos.Setup(m => m.Consulta(It.IsAny<string>(), 1)).Returns(new ModeloDeEmailBO { IdConta = 3 });
        }

        [Theory]
        [InlineData(null, "segredo")]
        [InlineData("token-oauth", "auth=Bearer token-oauth")]
        [InlineData(null, null)]
        public void ReportaAprovacao_EnviaAoSolicitanteDaUltimaSolicitacao(string token, string credencial)
        {
            // The recipient should be the user of the last approval request in the log (entry 2).
            // The later entry is a pre-approval request and must be ignored.
            transacoesDoLog((1, "SOLICITAÇÃO DE APROVAÇÃO", "ana"), (2, "SOLICITAÇÃO DE APROVAÇÃO", "bruno"), (3, "SOLICITAÇÃO DE PRÉ-APROVAÇÃO", "carla"));
            // The server offers authentication only in the cases that expect a credential; in the
            // third case it offers none.
            var servidor = new ServidorSmtpDeTeste(ofereceAutenticacao: credencial != null);
            // The account's port is pointed at the local server so the report is delivered there.
            conta.Porta = servidor.Porta;
            conta.Token = token;

            // The report is sent inside the using block; the captured messages and commands are
            // read after it closes.
            using (servidor) requisicao("Aprovada").ReportaAprovacao("Maria", "Pode comprar");

            // The single captured message is parsed with MimeKit, so the checks run on the parsed
            // message and not the raw SMTP text.
            var mensagem = MimeMessage.Load(new MemoryStream(Encoding.ASCII.GetBytes(Assert.Single(servidor.Mensagens))));
            Assert.Equal("Requisição de compra 42 aprovada", mensagem.Subject);
            Assert.Contains("Avaliador: Maria<br/>Situação: Aprovada<br/>Comentários: Pode comprar", mensagem.HtmlBody);
            Assert.Equal("bruno@fazenda.com.br", mensagem.To.Mailboxes.Single().Address);
            Assert.Equal("compras@fazenda.com.br", mensagem.From.Mailboxes.Single().Address);
            Assert.Equal("suprimentos@fazenda.com.br", mensagem.ReplyTo.Mailboxes.Single().Address);
            Assert.Contains("RCPT TO:<bruno@fazenda.com.br>", servidor.Comandos);
            // Each AUTH command's last word is base64; decoding it shows the credential sent.
            // Without a token it carries the account password; with a token it carries a bearer
            // string.
            var autenticacao = servidor.Comandos.Where(c => c.StartsWith("AUTH")).Select(c => Encoding.UTF8.GetString(Convert.FromBase64String(c.Split(' ').Last())));
            if (credencial == null)
                Assert.Empty(autenticacao);
            else
                Assert.Contains(credencial, Assert.Single(autenticacao));
        }

        [Fact]
        public void ReportaReprovacao_SemSolicitacaoNoLog_NaoEnviaNada()
        {
            // The log has no request entry, so there is nobody to report to.
            transacoesDoLog((1, "INCLUSÃO", "carla"));
            var servidor = new ServidorSmtpDeTeste();
            conta.Porta = servidor.Porta;

            using (servidor) requisicao("Reprovada").ReportaReprovacao("Maria", "Sem verba");

            // Not even a greeting reaches the server, so no SMTP connection was started.
            Assert.Empty(servidor.Comandos);
        }

        [Fact]
        public void ReportaSolicitacaoDeProvidencias_ContaComSslEServidorSemTls_NaoEnviaEmClaro()
        {
            // A pre-approval request in the log gives the report a recipient, so a stop can only
            // come from the TLS requirement.
            transacoesDoLog((1, "SOLICITAÇÃO DE PRÉ-APROVAÇÃO", "carla"));
            var servidor = new ServidorSmtpDeTeste();
            conta.Porta = servidor.Porta;
            conta.IsSslHabilitado = true;

            using (servidor) requisicao().ReportaSolicitacaoDeProvidencias("Paulo", "Falta orçamento");

            // The client greets the server, finds it cannot secure the connection that the SSL
            // setting requires, and stops before sending credentials or a sender.
            Assert.StartsWith("EHLO", servidor.Comandos.First());
            Assert.DoesNotContain(servidor.Comandos, c => c.StartsWith("AUTH") || c.StartsWith("MAIL"));
        }
    }
}

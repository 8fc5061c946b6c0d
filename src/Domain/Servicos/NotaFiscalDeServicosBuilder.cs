/*
 * Builds service-invoice DTOs, either as one blank note from the parameters or as a batch from
 * queued billable items (FaturavelBO). The public entry points CriaNota and CriaNotasAPartirDaFila
 * read the shared parameters object. They pull company, service, revenue-account, business-unit,
 * municipality, template and CFOP records through private properties that load lazily from the
 * repository and cache the result. In the batch path, billable items are loaded, de-duplicated and
 * optionally grouped. Each group then goes through criaNota, which fills client data, items,
 * consolidated revenues, reimbursements, totals and the service description. In both paths the
 * taxes are set last, from the finished note.
 */
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.Vendas;
using Domain.Administracao;
using Domain.interfaces;
using Infra.Service;
using Infra.Type;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Constants;
using Constants.VO;
using Infra.ADO;
using Infra.TypeExtension;

namespace Domain.Servicos
{
    /// <summary>
    /// One instance serves one parameter set: every lookup property caches on its first non-null
    /// result, so all notes built by the same instance share the same company, CFOP, template and
    /// default services.
    /// </summary>
    public class NotaFiscalDeServicosBuilder
    {
        private readonly IRepositorio repositorio;
        /// <summary>
        /// Read by almost every member. The Ids inside it decide which records the lazy properties
        /// load, and Preferencias decides grouping and series behaviour in the batch path.
        /// </summary>
        private readonly ParametrosParaNotasFiscaisDeServicosDTO parametros;

        private EmpresaBO empresa;
        /// <summary>
        /// Loads the company once from parametros.IdEmpresa and throws if it does not exist. Every
        /// note-building path touches this property, so a missing company stops the build before
        /// any note is returned.
        /// </summary>
        private EmpresaBO Empresa
        {
            get
            {
                if (empresa != null) return empresa;
                empresa = repositorio.Empresas.ConsultaEmpresa(parametros.IdEmpresa);
                if (empresa == null) throw new Exception("Empresa não encontrada!");
                // Keeps a repository the entity already carries and attaches the builder's only
                // when it has none. The same pattern is used by every lookup property below.
                empresa.Repositorio = empresa.Repositorio ?? repositorio;
                return empresa;
            }
        }

        private ServicoISSBO servicoISS;
        /// <summary>
        /// Optional default ISS service. With no IdServicoISS it returns null. Because null is not
        /// cached, a missing or unset service is looked up again on every access.
        /// </summary>
        private ServicoISSBO ServicoISS
        {
            get
            {
                if (servicoISS != null) return servicoISS;
                servicoISS = parametros.IdServicoISS == null ? null : repositorio.ServicosISS.ConsultaServico(parametros.IdServicoISS.Value);
                if (servicoISS != null) servicoISS.Repositorio = servicoISS.Repositorio ?? repositorio;
                return servicoISS;
            }
        }

        private ServicoNbsBO servicoNBS;

        /// <summary>
        /// Optional default NBS service, loaded the same way as ServicoISS. In batch mode it is
        /// used only when a billable item has no NBS service of its own.
        /// </summary>
        private ServicoNbsBO ServicoNBS
        {
            get
            {
                if (servicoNBS != null) return servicoNBS;
                servicoNBS = parametros.IdServicoNbs == null ? null : repositorio.ServicosNbs.ConsultaServico(parametros.IdServicoNbs.Value);
                if (servicoNBS != null) servicoNBS.Repositorio = servicoNBS.Repositorio ?? repositorio;
                return servicoNBS;
            }
        }

        private ContaContabilBO contaDeReceita;
        /// <summary>
        /// Default revenue account from the parameters. It is used only by CriaNota; the batch path
        /// resolves accounts per item in criaReceita. A null result is not cached, so each access
        /// queries again.
        /// </summary>
        private ContaContabilBO ContaDeReceita
        {
            get
            {
                if (contaDeReceita != null) return contaDeReceita;
                contaDeReceita = repositorio.ContasContabeis.ConsultaConta(parametros.IdContaDeReceita);
                if (contaDeReceita != null) contaDeReceita.Repositorio = contaDeReceita.Repositorio ?? repositorio;
                return contaDeReceita;
            }
        }

        private UnidadeDeNegocioBO unidadeDeNegocio;
        /// <summary>
        /// Returns null without querying when no business-unit Id was given. Otherwise it loads and
        /// caches the unit.
        /// </summary>
        private UnidadeDeNegocioBO UnidadeDeNegocio
        {
            get
            {
                if (unidadeDeNegocio != null) return unidadeDeNegocio;
                if (parametros.IdUnidadeDeNegocio == null) return null;
                unidadeDeNegocio = repositorio.UnidadesDeNegocio.ConsultaUnidade(parametros.IdUnidadeDeNegocio.Value);
                if (unidadeDeNegocio != null) unidadeDeNegocio.Repositorio = unidadeDeNegocio.Repositorio ?? repositorio;
                return unidadeDeNegocio;
            }
        }

        private MunicipioBO municipioDePrestacao;
        /// <summary>
        /// A null Id becomes 0 through GetValueOrDefault, so the lookup runs with 0 and throws if
        /// nothing comes back. Only the batch path uses this property; CriaNota takes the
        /// municipality from the company headquarters instead.
        /// </summary>
        private MunicipioBO MunicipioDePrestacao
        {
            get
            {
                if (municipioDePrestacao != null) return municipioDePrestacao;
                municipioDePrestacao = repositorio.Municipios.ConsultaMunicipio(parametros.IdMunicipioDePrestacao.GetValueOrDefault());
                if (municipioDePrestacao == null) throw new Exception("Município de prestação do serviço não encontrado!");
                municipioDePrestacao.Repositorio = municipioDePrestacao.Repositorio ?? repositorio;
                return municipioDePrestacao;
            }
        }

        private ModeloDeDocumentoBO modelo;
        /// <summary>
        /// Template for the service description. Null when no template Id is set, which makes
        /// criaNota fall back to the plain item list.
        /// </summary>
        private ModeloDeDocumentoBO Modelo
        {
            get
            {
                if (modelo != null) return modelo;
                if (parametros.IdModeloDeDocumento == null) return null;
                modelo = repositorio.ModelosDeDocumentos.Consulta(parametros.IdModeloDeDocumento.Value);
                modelo.Repositorio = modelo.Repositorio ?? repositorio;
                return modelo;
            }
        }

        private CfopBO cfop;
        /// <summary>
        /// With no explicit CFOP it takes the first CFOP listed as usable for electronic service
        /// notes. First() throws InvalidOperationException if that list is empty.
        /// </summary>
        private CfopBO Cfop
        {
            get
            {
                if (cfop != null) return cfop;
                cfop = parametros.IdCfop == null ? repositorio.Cfops.ListaCfopsUtilizaveisEmNFSe().First() : repositorio.Cfops.Consulta(parametros.IdCfop.Value);
                cfop.Repositorio = cfop.Repositorio ?? repositorio;
                return cfop;
            }
        }

        public NotaFiscalDeServicosBuilder(IRepositorio repositorio, ParametrosParaNotasFiscaisDeServicosDTO parametros)
        {
            this.repositorio = repositorio;
            this.parametros = parametros;
        }

        /// <summary>
        /// Builds a single note with no client and no items. The prestação municipality comes from
        /// the company's headquarters, and the due date falls back to today. Revenues start with
        /// exactly one entry built from the parameter account and unit. Both name texts stay null
        /// when the account or unit is not found.
        /// </summary>
        public NotaFiscalDeServicosDTO CriaNota()
        {
            var nota = new NotaFiscalDeServicosDTO
            {
                CnpjDaEmpresa = Empresa.CnpjCpf,
                CodigoCnae = ServicoISS?.CodigoCnae,
                CodigoDoIbgeDoMunicipioDePrestacao = Empresa.EnderecoDaSede.Municipio.CodigoIBGE,
                CodigoDoServicoISS = ServicoISS?.Codigo,
                CodigoMunicipalDoServico = ServicoISS?.CodigoMunicipal,
                DataDeEmissao = DateTime.Today,
                DataDeReferencia = DateTime.Today,
                DataDeVencimento = parametros.DataDeVencimento ?? DateTime.Today,
                DescricaoDoServicoISS = ServicoISS?.Descricao,
                DiscriminacaoDosServicos = String.Empty,
                IdCfop = Cfop.Id,
                IdEmpresa = Empresa.Id,
                IdRegimeTributacaoMunicipal = Empresa.IdRegimeTributacaoMunicipal,
                IdServicoISS = ServicoISS?.Id ?? 0,
                IncentivadorCultural = Empresa.IncentivadorCultural,
                Itens = new BindingList<NotaFiscalDeServicosDTO.Item>(),
                ModoDeDescricaoDosServicos = parametros.ModoDeDescricaoDosServicos,
                NaturezaTributacaoMunicipal = Empresa.NaturezaTributacaoMunicipal,
                NomeDaEmpresa = Empresa.Nome,
                NomeDoMunicipioDePrestacao = Empresa.EnderecoDaSede.Municipio.Nome + " - " + Empresa.EnderecoDaSede.Municipio.Estado.Sigla,
                OptanteSimplesNacional = Empresa.OptanteSimplesNacional,
                Reembolsos = new List<NotaFiscalDeServicosDTO.Reembolso>(),
                Receitas = new ExtendedBindingList<NotaFiscalDeServicosDTO.Receita>
                {
                    new NotaFiscalDeServicosDTO.Receita
                    {
                        IdContaContabil = parametros.IdContaDeReceita,
                        IdUnidadeDeNegocio = parametros.IdUnidadeDeNegocio,
                        NomeDaContaContabil = ContaDeReceita == null ? null : $"{ContaDeReceita.CodigoReduzido} - {ContaDeReceita.Nome}",
                        NomeDaUnidadeDeNegocio = UnidadeDeNegocio == null ? null : $"{UnidadeDeNegocio.Id} - {UnidadeDeNegocio.Nome}",
                    }
                },
                Serie = (Empresa.SerieNFServicos ?? "1"),
                ServicoNbs = ServicoNBS == null ? null : new ServicoNbsDTO()
                {
                    Codigo = ServicoNBS.Codigo,
                    ClasseTributaria = servicoNBS.ClasseTributaria == null ? null : new ServicoNbsDTO.ClasseTributariaDTO()
                    {
                        Codigo = servicoNBS.ClasseTributaria.Codigo,
                        Id = servicoNBS.ClasseTributaria.Id
                    },
                    Id = servicoNBS.Id,
                    Nome = servicoNBS.Nome,
                    SituacaoTributaria = servicoNBS.SituacaoTributaria == null ? null : new ServicoNbsDTO.SituacaoTributariaDTO()
                    {
                        Cst = servicoNBS.SituacaoTributaria.Cst,
                        Id = servicoNBS.SituacaoTributaria.Id
                    },
                    IdServicoISS = servicoNBS.IdServicoISS,
                    IndOp = servicoNBS.IndOp,
                    TimeStamp = servicoNBS.TimeStamp
                }
            };
            // Set after the initializer because criaImpostos reads IdEmpresa and
            // NaturezaTributacaoMunicipal from the finished note.
            nota.Impostos = new BindingList<NotaFiscalDeServicosDTO.Imposto>(criaImpostos(nota));
            return nota;
        }

        /// <summary>
        /// Batch path: loads the requested billable items, keeps them in the order given by
        /// parametros.Faturaveis, then builds one note per item or per consolidation group.
        /// </summary>
        public List<NotaFiscalDeServicosDTO> CriaNotasAPartirDaFila()
        {
            // Called once per batch, before any billable item is read or any note is built.
            repositorio.Impostos.CriaPool(parametros.IdEmpresa);

            // ToDictionary throws if the repository returns two items with the same Id. Ids that
            // the repository does not return are silently left out of the batch.
            var faturaveisConsultados = repositorio.Faturaveis.Lista(parametros.IdsFaturaveis).ToDictionary(f => f.Id);
            repositorio.Associa(faturaveisConsultados.Values);

            var faturaveis = new List<FaturavelBO>();
            // Walks the caller's order rather than the repository's. Removing each found entry
            // means an Id listed twice, e.g. [7, 7], yields item 7 only once.
            foreach (var faturavel in parametros.Faturaveis)
            {
                if (faturaveisConsultados.ContainsKey(faturavel.Id))
                {
                    faturaveis.Add(faturaveisConsultados[faturavel.Id]);
                    faturaveisConsultados.Remove(faturavel.Id); // Importante para acabar com repetição
                }
            }

            var notas = new List<NotaFiscalDeServicosDTO>();
            if (parametros.Preferencias.IsConsolidarNotasDoMesmoSacado)
            {
                // Items sharing payer, due date, ISS service and NBS service form one note. For
                // example, two items for payer 10 due on the same day with the same services
                // become one note with two items, while a third with another due date gets its own
                // note. ToLookup keeps groups in order of first appearance.
                var grupos = faturaveis.ToLookup(f => new { f.IdSacado, f.DataDeVencimento, f.IdServicoISS, f.IdServicoNBS });
                foreach (var grupo in grupos)
                {
                    var nota = criaNota(grupo.ToList());
                    notas.Add(nota);
                }
            }
            else
            {
                foreach (var faturavel in faturaveis)
                {
                    var nota = criaNota(new List<FaturavelBO> { faturavel });
                    notas.Add(nota);
                }
            }

            return notas;
        }

        /// <summary>
        /// The first item of the group supplies the client data, due date and origin for the whole
        /// note. Every item becomes a note line and a revenue entry. The order of steps matters:
        /// items, then the administration fee, then totals, then the description, then taxes.
        /// </summary>
        private NotaFiscalDeServicosDTO criaNota(List<FaturavelBO> faturaveis)
        {
            var faturavel = faturaveis.First();
            var validacoes = repositorio.Configurations.GetConfig<ValidacoesParaNfsEletronicaConfig>();

            // An item's own ISS or NBS service takes priority; the builder-level default from the
            // parameters fills in only when the item has none.
            var servicoISS = faturavel.ServicoISS ?? ServicoISS;
            var servicoNBS = faturavel.ServicoNBS ?? ServicoNBS;

            // Client fields are copied from the first item's payer (Sacado). The payer's
            // municipality and state are dereferenced directly, so a payer without a municipality
            // throws here.
            var nota = new NotaFiscalDeServicosDTO()
            {
                BairroDoCliente = faturavel.Sacado.Bairro,
                CepDoCliente = faturavel.Sacado.Cep,
                ClientePessoaJuridica = faturavel.Sacado.Juridica,
                CnpjDoCliente = faturavel.Sacado.IsPessoaJuridica ? new FormatadorDeCnpjCpf().Formata(faturavel.Sacado.Cnpj) : null,
                CpfDoCliente = faturavel.Sacado.IsPessoaFisica ? new FormatadorDeCnpjCpf().Formata(faturavel.Sacado.Cpf) : null,
                CnpjDaEmpresa = Empresa.CnpjCpf,
                CodigoDoIbgeDoMunicipioDePrestacao = MunicipioDePrestacao.CodigoIBGE,
                CodigoDoIbgeDoMunicipioDoCliente = faturavel.Sacado.Municipio.CodigoIBGE,
                CodigoCnae = servicoISS?.CodigoCnae,
                CodigoDoServicoISS = servicoISS?.Codigo,
                CodigoMunicipalDoServico = servicoISS?.CodigoMunicipal,
                ComplementoDoEnderecoDoCliente = faturavel.Sacado.Complemento,
                DataDeEmissao = DateTime.Today,
                DataDeReferencia = DateTime.Today,
                DataDeVencimento = faturavel.DataDeVencimento >= DateTime.Today ? faturavel.DataDeVencimento : DateTime.Today,
                DescricaoDoServicoISS = servicoISS?.Descricao,
                DiscriminacaoDosServicos = string.Empty,
                EmailDoCliente = faturavel.Sacado.IsEnvioAutomaticoNFSe ? faturavel.Sacado.Email : null,
                EnderecoDoCliente = faturavel.Sacado.Logradouro,
                EstadoDoCliente = faturavel.Sacado.Municipio.Estado.Sigla,
                IdCfop = Cfop.Id,
                IdCliente = faturavel.Sacado.Id,
                IdEmpresa = Empresa.Id,
                IdRegimeTributacaoMunicipal = Empresa.IdRegimeTributacaoMunicipal,
                IdServicoISS = servicoISS?.Id,
                Impostos = new BindingList<NotaFiscalDeServicosDTO.Imposto>(),
                IncentivadorCultural = Empresa.IncentivadorCultural,
                InscricaoEstadualDoCliente = faturavel.Sacado.InscricaoEstadual,
                InscricaoMunicipalDoCliente = faturavel.Sacado.InscricaoMunicipal,
                Itens = new BindingList<NotaFiscalDeServicosDTO.Item>(),
                ModoDeDescricaoDosServicos = "Tabela",
                MunicipioDoCliente = faturavel.Sacado.Municipio.Nome,
                NaturezaTributacaoMunicipal = parametros?.NaturezaTributacaoMunicipal ?? Empresa.NaturezaTributacaoMunicipal,
                NomeDaEmpresa = Empresa.Nome,
                NomeDoCliente = faturavel.Sacado.Nome,
                NomeDoMunicipioDePrestacao = MunicipioDePrestacao.Nome + " - " + MunicipioDePrestacao.Estado.Sigla,
                NomeFantasiaDoCliente = faturavel.Sacado.NomeFantasia,
                NumeroDoEnderecoDoCliente = faturavel.Sacado.Numero,
                OptanteSimplesNacional = Empresa.OptanteSimplesNacional,
                Receitas = new ExtendedBindingList<NotaFiscalDeServicosDTO.Receita>(),
                Reembolsos = new List<NotaFiscalDeServicosDTO.Reembolso>(),
                DescricaoResumida = faturavel.Origem == "Rebate" || faturavel.Origem == "Rebate sobre nota fiscal" ? "TAXA ADMINISTRATIVA" : null,

                // Series configuradas para Empresa
                Serie = !parametros.Preferencias.IsEditarNotas && Empresa.SerieNFServicos != null
                    ? Empresa.SerieNFServicos.Split(new[] { ',', ';', '/', '-', '-' }).First()
                    : Empresa.SerieNFServicos ?? "1",
                TpEnteGov = faturavel.Sacado.TpEnteGov,
                ServicoNbs = servicoNBS == null ? null : new ServicoNbsDTO()
                {
                    Codigo = servicoNBS.Codigo,
                    ClasseTributaria = servicoNBS.ClasseTributaria == null ? null : new ServicoNbsDTO.ClasseTributariaDTO()
                    {
                        Codigo = servicoNBS.ClasseTributaria.Codigo,
                        Id = servicoNBS.ClasseTributaria.Id
                    },
                    Id = servicoNBS.Id,
                    Nome = servicoNBS.Nome,
                    SituacaoTributaria = servicoNBS.SituacaoTributaria == null ? null : new ServicoNbsDTO.SituacaoTributariaDTO()
                    {
                        Cst = servicoNBS.SituacaoTributaria.Cst,
                        Id = servicoNBS.SituacaoTributaria.Id
                    },
                    IdServicoISS = servicoNBS.IdServicoISS,
                    IndOp = servicoNBS.IndOp,
                    TimeStamp = servicoNBS.TimeStamp
                }
            };

            var idsFaturaveis = faturaveis.Select(f => f.Id).ToList();
            // Uses the backing field, which is already loaded because the initializer above reads
            // Empresa. Reimbursements are queried only for the Gif platform; every other platform
            // gets an empty list.
            nota.Reembolsos = empresa.PlataformaNFSe == PlataformaNFSeVO.Gif ? criaReembolsos(idsFaturaveis) : new List<NotaFiscalDeServicosDTO.Reembolso>();

            // Each billable item becomes one note line valued at its adjusted total. An Id of 0
            // for the service or the contract is stored as null.
            foreach (var faturavelDoItem in faturaveis)
            {
                var item = new NotaFiscalDeServicosDTO.Item()
                {
                    IdServico = faturavelDoItem.IdServico == 0 ? null : faturavelDoItem.IdServico,
                    Valor = faturavelDoItem.ValorTotalAjustado,
                    Quantidade = faturavelDoItem.Quantidade,
                    UnidadeDeMedida = faturavelDoItem.UnidadeDeMedida,
                    ValorUnitario = faturavelDoItem.ValorUnitario,
                    IdFaturavel = faturavelDoItem.Id,
                    IdContrato = faturavelDoItem.IdContrato == 0 ? null : faturavelDoItem.IdContrato,
                    Descricao = faturavelDoItem.Descricao
                };
                nota.Itens.Add(item);

                // Revenues are merged when account, business unit and contract all match. For
                // example, two items on account 5, no unit, contract 9, worth 100 and 40, give one
                // revenue of 140. A differing contract produces a separate entry.
                var receita = criaReceita(faturavelDoItem);
                var receitaConsolidada = nota.Receitas.FirstOrDefault(r =>
                    r.IdContaContabil == receita.IdContaContabil
                    && r.IdUnidadeDeNegocio == receita.IdUnidadeDeNegocio
                    && r.IdContrato == receita.IdContrato);
                if (receitaConsolidada == null) nota.Receitas.Add(receita);
                else receitaConsolidada.Valor += receita.Valor;
            }

            var sacado = faturavel.Sacado;
            // The fee is a percentage of the group's unadjusted ValorTotal, rounded to two
            // decimals. For example, totals of 600 and 400 with a 5% rate give 1000 × 0.05 =
            // 50.00. It is added as an extra line, so it counts in the services total but not in
            // the revenues.
            if (sacado.TaxaDeAdministracao > 0)
            {
                var itemTaxaDeAdministracao = new NotaFiscalDeServicosDTO.Item
                {
                    Valor = decimal.Round(faturaveis.Sum(f => f.ValorTotal) * (sacado.TaxaDeAdministracao / 100), 2),
                    Descricao = "Taxa de administração"
                };
                nota.Itens.Add(itemTaxaDeAdministracao);
            }

            // The reimbursement total is the sum of the net values of the reimbursements attached
            // above; it is 0 when none were attached.
            nota.ValorDoReembolso = nota.Reembolsos.Sum(r => r.ValorLiquido);
            // The service total is the sum of the lines only when there is no reimbursement and
            // the NFS-e validation config does not allow values to be omitted; otherwise it is 0.
            // For example, lines of 150 and 50 with no reimbursement give 200. With an 80
            // reimbursement, services become 0 and the note total is 80.
            nota.ValorTotalDosServicos = nota.ValorDoReembolso == 0 && !validacoes.IsNotaPassivelDeOmissaoDeValores ? nota.Itens.Sum(i => i.Valor) : 0;
            nota.ValorTotalDaNota = nota.ValorTotalDosServicos + nota.ValorDoReembolso;

            // The templated overload may throw while validating placeholders, which aborts the
            // whole batch, because CriaNotasAPartirDaFila does not catch.
            nota.DiscriminacaoDosServicos = Modelo == null
                ? criaDiscriminacaoDosServicos(nota.Itens)
                : criaDiscriminacaoDosServicos(nota, faturavel.Sacado, faturaveis);

            // Último, pois depende do número final dos itens
            nota.Impostos = new BindingList<NotaFiscalDeServicosDTO.Imposto>(criaImpostos(nota));

            return nota;
        }

        /// <summary>
        /// Reads two stock-item Ids from system parameters and passes them with the billable Ids to
        /// the reimbursement query.
        /// </summary>
        private List<NotaFiscalDeServicosDTO.Reembolso> criaReembolsos(IEnumerable<int> idsFaturaveis)
        {
            var idItemDeEstoquePecas = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_PECAS");
            var idItemDeEstoqueServicos = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_SERVICOS");

            var reembolsos = repositorio.Faturaveis.ListaReembolsos(idsFaturaveis, idItemDeEstoquePecas, idItemDeEstoqueServicos);

            // Both the gross and the net reimbursement value are set to materials plus services
            // plus adjustment. For example, 300 + 120 + (-20) gives 400 in each.
            foreach (var reembolso in reembolsos)
            {
                reembolso.ValorDoReembolso = reembolso.ValorMateriais + reembolso.ValorServicos + reembolso.ValorAjuste;
                reembolso.ValorLiquido = reembolso.ValorMateriais + reembolso.ValorServicos + reembolso.ValorAjuste;
            }
            return reembolsos;
        }

        /// <summary>
        /// Builds one revenue entry worth the item's adjusted total. It throws when no account can
        /// be resolved, so every billable item must either carry an account or have a rebate
        /// origin.
        /// </summary>
        private NotaFiscalDeServicosDTO.Receita criaReceita(FaturavelBO faturavel)
        {
            var contaContabil = obtemContaContabil();
            if (contaContabil == null) throw new Exception("Conta contábil não encontrada!");

            // The business unit is resolved only when the account requires one. Even then,
            // obtemUnidadeDeNegocio may return null, which leaves the revenue without a unit.
            var unidadeDeNegocio = contaContabil.ExigeUnidadeDeNegocios ? obtemUnidadeDeNegocio() : null;
            var receita = new NotaFiscalDeServicosDTO.Receita()
            {
                IdContaContabil = contaContabil.Id,
                NomeDaContaContabil = $"{contaContabil.CodigoReduzido} - {contaContabil.Nome}",
                IdUnidadeDeNegocio = unidadeDeNegocio == null ? null : unidadeDeNegocio.Id,
                NomeDaUnidadeDeNegocio = unidadeDeNegocio == null ? null : $"{unidadeDeNegocio.Id} - {unidadeDeNegocio.Nome}",
                IdContrato = faturavel.IdContrato == 0 ? null : faturavel.IdContrato,
                NumeroDoContrato = faturavel.IdContrato == 0 ? null : faturavel.Contrato?.NumeroContrato,
                Valor = faturavel.ValorTotalAjustado
            };
            return receita;

            // Local helper capturing faturavel. An account on the item wins; rebate origins fall
            // back to the account configured under the named system parameter; anything else
            // returns null and triggers the exception above.
            ContaContabilBO obtemContaContabil()
            {
                if (faturavel.IdContaDeReceita > 0) return faturavel.ContaDeReceita;
                if (faturavel.Origem == "Rebate" || faturavel.Origem == "Rebate sobre nota fiscal")
                {
                    return repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_RECEITAS_GESTAO_DE_FROTAS");
                }

                return null;
            }

            // Same precedence as the account: the item's unit first, then the client's unit for
            // rebate origins, otherwise null.
            UnidadeDeNegocioBO obtemUnidadeDeNegocio()
            {
                if (faturavel.IdUnidadeDeNegocio > 0) return faturavel.UnidadeDeNegocio;
                if (faturavel.Origem == "Rebate" || faturavel.Origem == "Rebate sobre nota fiscal")
                {
                    return faturavel.Cliente.UnidadeDeNegocio;
                }

                return null;
            }
        }

        /// <summary>
        /// Builds one note tax from each active company tax that has a non-zero rate or retention.
        /// ISS is dropped only when the municipal tax nature is found on the company's NFS-e
        /// platform and marked as not taxed.
        /// </summary>
        private List<NotaFiscalDeServicosDTO.Imposto> criaImpostos(NotaFiscalDeServicosDTO nota)
        {
            // Falls back to true when the municipality has no platform or its list has no nature
            // with the note's code, so ISS is kept by default.
            var issRetidoPorPadrao = MunicipioNFSeVO.Municipio(Empresa.MunicipioNFSe).Plataforma?.NaturezasDeTributacaoMunicipal
                .FirstOrDefault(n => n.Codigo == nota.NaturezaTributacaoMunicipal)?.IsTributada ?? true;

            var impostos = repositorio.Impostos.ListaImpostos(nota.IdEmpresa);
            var novosImpostos = new List<NotaFiscalDeServicosDTO.Imposto>();

            foreach (var imposto in impostos)
            {
                if (!imposto.Ativo) continue;
                if (imposto.Aliquota == decimal.Zero && imposto.Retencao == decimal.Zero) continue;
                if (imposto.Nome == "ISS" && !issRetidoPorPadrao) continue;

                var novoImposto = new NotaFiscalDeServicosDTO.Imposto
                {
                    TipoDeNota = "Serviços",
                    IdImposto = imposto.Id,
                    NomeDoImposto = imposto.Nome,
                    Aliquota = imposto.Aliquota,
                    PercentagemRetencao = imposto.Retencao,
                    ValorMinimoRetencao = imposto.ValorMinimoRetencao,
                    AliquotaFormacaoDePreco = imposto.AliquotaFormacaoDePreco
                };
                novosImpostos.Add(novoImposto);
            }

            return novosImpostos;
        }

        /// <summary>
        /// Produces one line per item. Items with a positive quantity get a prefix of the quantity
        /// and unit, e.g. quantity 2.5 with unit "h" gives "2.5 h Description". Quantity 3 prints
        /// as "3", and 1.234 rounds to "1.23".
        /// </summary>
        private string criaDiscriminacaoDosServicos(IEnumerable<NotaFiscalDeServicosDTO.Item> itens)
        {
            if (itens == null) return string.Empty;
            var doc = new StringBuilder();
            foreach (var item in itens)
            {
                if (item.Quantidade > 0)
                {
                    // The format uses the current culture's decimal separator.
                    var quantidadeFormatada = item.Quantidade.ToString("0.##");
                    // A null unit becomes empty, so the prefix then has two spaces, e.g. "3
                    // Description".
                    var unidadeDeMedida = item.UnidadeDeMedida ?? string.Empty;
                    doc.Append(quantidadeFormatada + " " + unidadeDeMedida + " ");
                }
                doc.AppendLine(item.Descricao);
            }
            return doc.ToString();
        }

        /// <summary>
        /// Checks the billable items against the placeholders the template uses, then fills the
        /// template. Every check throws a message naming the template, so a note is never produced
        /// from inconsistent data.
        /// </summary>
        private string criaDiscriminacaoDosServicos(NotaFiscalDeServicosDTO nota,
                                                    ClienteFornecedorBO cliente,
                                                    IEnumerable<FaturavelBO> faturaveis)
        {
            if (faturaveis == null || !faturaveis.Any())
                throw new Exception("Nenhum serviço a faturar selecionado!");

            // The administration-fee percentage placeholder requires a non-zero fee in the
            // client's registration.
            if (Modelo.Texto.Contains("[Percentagem Taxa De Administracao]")
                || Modelo.Texto.Contains("[Percentagem Taxa De Administracao]"))
            {
                if (cliente.TaxaDeAdministracao == 0)
                {
                    throw new Exception(
                        "O modelo " + Modelo.Nome + " requer que a taxa de administração seja previamente informada no cadastro do cliente!");
                }
            }

            // Department, unit and cost-centre placeholders are each filled from the first item
            // only. For that reason every item must have a value, and all items must share the
            // same one.
            if (Modelo.Texto.Contains("[Nome do Departamento]"))
            {
                if (faturaveis.Where(f => String.IsNullOrEmpty(f.NomeDoDepartamento)).Any())
                {
                    throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione apenas serviços a faturar relacionados a departamentos!");
                }
                if (faturaveis.Select(f => f.NomeDoDepartamento).Distinct().Count() > 1)
                {
                    throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione serviços a faturar de apenas um departamento!");
                }
            }

            if (Modelo.Texto.Contains("[Nome da Unidade]"))
            {
                if (faturaveis.Where(f => String.IsNullOrEmpty(f.NomeDaUnidade)).Any())
                {
                    throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione apenas serviços a faturar relacionados a unidades!");
                }
                if (faturaveis.Select(f => f.NomeDaUnidade).Distinct().Count() > 1)
                {
                    throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione serviços a faturar de apenas uma unidade!");
                }
            }

            if (Modelo.Texto.Contains("[Nome do Centro de Custos]"))
            {
                if (faturaveis.Where(f => String.IsNullOrEmpty(f.NomeDoCentroDeCustos)).Any())
                {
                    throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione apenas serviços a faturar relacionados a centros de custos!");
                }
                if (faturaveis.Select(f => f.NomeDoCentroDeCustos).Distinct().Count() > 1)
                {
                    throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione serviços a faturar de apenas um centro de custos!");
                }
            }

            // Work-order numbers are de-duplicated and joined with " / ", e.g. "101 / 102". Plates
            // are joined with ", ", e.g. "ABC1D23, XYZ9K87". Both are computed whether or not the
            // template uses them.
            var numerosDasOrdensDeServico = faturaveis.Where(f => f.OrdemDeServico != null).Select(f => f.OrdemDeServico.NumeroDaOS.ToString()).Distinct().ToSeparatedString(" / ");
            var placasDosVeiculos = faturaveis.Where(f => !String.IsNullOrEmpty(f.PlacaOuIdentificacao)).Select(f => f.PlacaOuIdentificacao).Distinct().ToList().ToSeparatedString(", ");

            var numerosDasDotacoesOrcamentarias = String.Empty;
            // Budget-allocation numbers are required and gathered only when the template contains
            // their placeholder; otherwise the value stays empty.
            if (Modelo.Texto.Contains("[Números das Dotações Orçamentárias]"))
            {
                if (faturaveis.Where(f => String.IsNullOrEmpty(f.NumeroDaDotacao)).Any())
                {
                    throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione apenas serviços a faturar que possuam o número da respectiva dotação orçamentária!");
                }
                numerosDasDotacoesOrcamentarias = faturaveis.Select(f => f.NumeroDaDotacao).Distinct().ToList().ToSeparatedString(" / ");
            }

            var numerosDasNotasDeEmpenho = String.Empty;
            // Commitment-note numbers follow the same rule: each item must have one, and the
            // distinct values are joined with " / ".
            if (Modelo.Texto.Contains("[Números das Notas de Empenho]"))
            {
                if (faturaveis.Where(f => String.IsNullOrEmpty(f.NumeroDaNotaDeEmpenho)).Any())
                {
                    throw new Exception("Para utilização do modelo " + Modelo.Nome + " selecione apenas serviços a faturar que possuam o número da respectiva nota de empenho!");
                }
                numerosDasNotasDeEmpenho = faturaveis.Select(f => f.NumeroDaNotaDeEmpenho).Distinct().ToList().ToSeparatedString(" / ");
            }


            // Parts include the adjustment of items that have materials, and services include the
            // adjustment of items with no materials but with a services value. For example, A
            // (materials 200, services 100, adjustment -10) and B (no materials, services 50,
            // adjustment 5) give parts 190 and services 155.
            var valorTotal = faturaveis.Sum(f => f.ValorTotal + f.ValorAjuste);
            var valorTotalPecas = faturaveis.Sum(f => f.ValorMateriais.GetValueOrDefault()) + faturaveis.Where(f => f.ValorMateriais > 0).Sum(f => f.ValorAjuste);
            var valorTotalServicos = faturaveis.Sum(f => f.ValorServicos.GetValueOrDefault()) + faturaveis.Where(f => f.ValorMateriais.GetValueOrDefault() == 0 && f.ValorServicos != null).Sum(f => f.ValorAjuste);
            var valorTotalMateriaisEServicos = valorTotalPecas + valorTotalServicos;
            // The vehicle count sums the quantity of items whose origin is "Taxa de
            // administração".
            var numeroDeVeiculos = faturaveis.Where(f => f.Origem == "Taxa de administração").Select(f => f.Quantidade).Sum();

            // This fee is based on parts plus services, unlike the fee line in criaNota, which
            // uses ValorTotal. For example, 345 at 2% gives 6.90.
            decimal valorTaxaDeAdministracao = decimal.Round(valorTotalMateriaisEServicos * (cliente.TaxaDeAdministracao / 100), 2);

            // Newlines are normalised to the platform's line break first. Each placeholder is then
            // replaced with an ordinal, case-sensitive match. Amounts follow the current culture,
            // e.g. 1234.5 under "#,##0.00" becomes "1,234.50" with an invariant-style culture.
            // Placeholders absent from the template leave the text unchanged.
            var texto = Modelo.Texto
                .Replace("\n", Environment.NewLine)
                .Replace("[Nome do Sacado]", nota.NomeDoCliente)
                .Replace("[Valor Total]", valorTotal.ToString("#,##0.00"))
                .Replace("[Valor Total das Peças]", valorTotalPecas.ToString("#,##0.00"))
                .Replace("[Valor Total dos Servicos]", valorTotalServicos.ToString("#,##0.00"))
                .Replace("[Valor Total dos Servicos]", nota.NomeDoCliente)
                .Replace("[Percentagem Taxa De Administracao]", cliente.TaxaDeAdministracao.ToString("##0.00"))
                .Replace("[Valor Taxa De Administracao]", valorTaxaDeAdministracao.ToString("#,##0.00"))
                .Replace("[Nome do Departamento]", faturaveis.First().NomeDoDepartamento)
                .Replace("[Nome da Unidade]", faturaveis.First().NomeDaUnidade)
                .Replace("[Nome do Centro de Custos]", faturaveis.First().NomeDoCentroDeCustos)
                .Replace("[Números das Ordens de Serviços]", numerosDasOrdensDeServico)
                .Replace("[Números das Dotações Orçamentárias]", numerosDasDotacoesOrcamentarias)
                .Replace("[Números das Notas de Empenho]", numerosDasNotasDeEmpenho)
                .Replace("[Número de Veículos]", numeroDeVeiculos.ToString("#,##0"))
                .Replace("[Placas dos Veículos]", placasDosVeiculos)
                .Replace("[Descrição]", faturaveis.Select(f => f.Descricao).ToSeparatedString("\r\n"));
            // The returned text replaces the empty description set in the initializer. The taxes
            // are computed after it.
            return texto;
        }
    }
}

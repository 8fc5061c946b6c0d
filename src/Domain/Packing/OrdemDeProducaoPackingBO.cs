/*
 * Represents a packing production order: the packing house, the origin field, the raw material
 * product, the customer and the packaging storage location. The related packing house, raw
 * material and field are loaded from the repository on first read and cached. Changing their Id
 * drops the cached object so the next read reloads it. For a pallet, the class builds the stock
 * movements for packaging consumption, raw material consumption and finished product entry.
 * ContabilizaProducao then takes those three results and turns them into one accounting entry,
 * debiting the product account and crediting the consumed accounts.
 */
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.PlanejamentoAgricola;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Domain.Packing
{
    public class OrdemDeProducaoPackingBO : BasicBO
    {
        #region Propriedades

        public int? IdPackingHouse
        {
            get
            {
                return this.idPackingHouse;
            }
            set
            {
                if (this.idPackingHouse == value)
                    return;

                this.idPackingHouse = value;
                // Clears the cached PackingHouse so the next read queries the repository for the
                // new Id. The PackingHouse notification tells bound views that the derived object
                // also changed.
                this.packingHouse = null;
                this.OnPropertyChanged(nameof(PackingHouse));
                this.OnPropertyChanged(nameof(IdPackingHouse));
            }
        }

        public int? IdLavouraDeOrigem
        {
            get
            {
                return this.idLavouraDeOrigem;
            }
            set
            {
                if (this.idLavouraDeOrigem == value)
                    return;

                this.idLavouraDeOrigem = value;
                this.lavouraDeOrigem = null;
                this.OnPropertyChanged(nameof(LavouraDeOrigem));
                this.OnPropertyChanged(nameof(IdLavouraDeOrigem));
            }
        }

        public int? IdCliente
        {
            get { return this.idCliente; }
            set
            {
                if (this.idCliente == value)
                    return;

                this.idCliente = value;
                // EmbalamentoProprio is derived from IdCliente, so its notification is raised here
                // too.
                this.OnPropertyChanged(nameof(EmbalamentoProprio));
                this.OnPropertyChanged(nameof(IdCliente));
            }
        }

        /// <summary>
        /// Backed by idMateriaPrima, the same field MateriaPrima uses for lookup, so the product Id
        /// is also the raw material item Id.
        /// </summary>
        public int? IdProduto
        {
            get
            {
                return this.idMateriaPrima;
            }
            set
            {
                // Reads through the getter, which returns the same field, so the comparison
                // matches the pattern of the other setters.
                if (this.IdProduto == value)
                    return;

                this.idMateriaPrima = value;
                // Drops the cached raw material so MateriaPrima reloads it for the new Id.
                this.materiaPrima = null;
                this.OnPropertyChanged(nameof(IdProduto));
            }
        }

        public int? IdFichaTecnica1
        {
            get
            {
                return this.idFichaTecnica1;
            }
            set
            {
                if (this.idFichaTecnica1 == value)
                    return;

                this.idFichaTecnica1 = value;
                this.OnPropertyChanged(nameof(IdFichaTecnica1));
            }
        }

        public int? IdFichaTecnica2
        {
            get
            {
                return this.idFichaTecnica2;
            }
            set
            {
                if (this.idFichaTecnica2 == value)
                    return;

                this.idFichaTecnica2 = value;
                this.OnPropertyChanged(nameof(IdFichaTecnica2));
            }
        }

        public int? IdFichaTecnica3
        {
            get
            {
                return this.idFichaTecnica3;
            }
            set
            {
                if (this.idFichaTecnica3 == value)
                    return;

                this.idFichaTecnica3 = value;
                this.OnPropertyChanged(nameof(IdFichaTecnica3));
            }
        }

        public int? IdImportador
        {
            get
            {
                return this.idImportador;
            }
            set
            {
                if (this.idImportador == value)
                    return;

                this.idImportador = value;
                this.OnPropertyChanged(nameof(IdImportador));
            }
        }

        public string NomeImportador
        {
            get { return this.nomeImportador; }
            set
            {
                if (this.nomeImportador == value)
                    return;

                this.nomeImportador = value;
                this.OnPropertyChanged(nameof(NomeImportador));
            }
        }

        public DateTime DataDeLancamento
        {
            get { return this.dataDeLancamento; }
            set
            {
                if (this.dataDeLancamento == value)
                    return;

                this.dataDeLancamento = value;
                this.OnPropertyChanged(nameof(DataDeLancamento));
            }
        }

        public int IdLocalDeArmazenagemEmbalagens
        {
            get
            {
                return this.idLocalDeArmazenagemEmbalagens;
            }
            set
            {
                if (this.idLocalDeArmazenagemEmbalagens == value)
                    return;

                this.idLocalDeArmazenagemEmbalagens = value;
                this.OnPropertyChanged(nameof(IdLocalDeArmazenagemEmbalagens));
            }
        }

        public List<int> IdsNotasFiscaisDeSaida
        {
            get
            {
                return this.idsNotasFiscaisDeSaida;
            }
            set
            {
                // object.Equals on two lists compares references. Assigning a new list with the
                // same contents still notifies, and adding to the current list in place raises
                // nothing.
                if (object.Equals(this.idsNotasFiscaisDeSaida, value))
                    return;

                this.idsNotasFiscaisDeSaida = value;
                this.OnPropertyChanged(nameof(IdsNotasFiscaisDeSaida));
            }
        }

        #endregion

        #region Propriedades de apoio

        /// <summary>
        /// True when no customer is set, that is, when IdCliente is null.
        /// </summary>
        public bool EmbalamentoProprio
        {
            get { return !this.IdCliente.HasValue; }
        }

        /// <summary>
        /// Loaded lazily and cached until IdPackingHouse changes. It throws if no Id is set or the
        /// repository returns null, so callers never get null back.
        /// </summary>
        public PackingHouseBO PackingHouse
        {
            get
            {
                if (this.packingHouse != null)
                    return this.packingHouse;

                if (!this.idPackingHouse.HasValue)
                    throw new Exception("Packing house não definido para a ordem!");

                this.packingHouse = this.repositorio.PackingHouse.ConsultaPackingHouse(this.idPackingHouse.Value);

                if (this.packingHouse == null)
                    throw new Exception(string.Format("Packing house {0} não encontrada!", this.idPackingHouse.Value));

                // Gives the loaded object this order's repository when it has none of its own, so
                // its own lazy lookups can work; an existing repository is kept.
                this.packingHouse.Repositorio = this.packingHouse.Repositorio ?? this.repositorio;

                return this.packingHouse;
            }
        }

        /// <summary>
        /// Same lazy load and cache rules as PackingHouse, keyed by IdProduto.
        /// </summary>
        public ItemDeEstoqueBO MateriaPrima
        {
            get
            {
                if (this.materiaPrima != null)
                    return this.materiaPrima;

                if (!this.idMateriaPrima.HasValue)
                    throw new Exception("Matéria prima não definida para a ordem!");

                this.materiaPrima = this.repositorio.ItensDeEstoque.Consulta(this.idMateriaPrima.Value);

                if (this.materiaPrima == null)
                    throw new Exception(string.Format("Item de estoque {0} não encontrada!", this.idMateriaPrima.Value));

                this.materiaPrima.Repositorio = this.materiaPrima.Repositorio ?? this.repositorio;

                return this.materiaPrima;
            }
        }

        /// <summary>
        /// Same lazy load and cache rules as PackingHouse; ContabilizaProducao reads its
        /// IdAnoAgricola.
        /// </summary>
        public LavouraBO LavouraDeOrigem
        {
            get
            {
                if (this.lavouraDeOrigem != null)
                    return this.lavouraDeOrigem;

                if (!this.idLavouraDeOrigem.HasValue)
                    throw new Exception("Lavoura de origem não definida para a ordem!");

                this.lavouraDeOrigem = this.repositorio.Lavouras.Consulta(this.idLavouraDeOrigem.Value);

                if (this.lavouraDeOrigem == null)
                    throw new Exception(string.Format("Lavoura de origem {0} não encontrada!", this.idLavouraDeOrigem.Value));

                this.lavouraDeOrigem.Repositorio = this.lavouraDeOrigem.Repositorio ?? this.repositorio;

                return this.lavouraDeOrigem;
            }
        }

        #endregion

        #region Métodos públicos

        /// <summary>
        /// Copies every scalar field from the DTO, including Id, through the setters, so only
        /// fields that really change raise notifications and drop cached objects.
        /// </summary>
        public void Atualiza(DataTransfer.DTO.OrdemDeProducaoPackingDTO ordemDTO)
        {
            this.Id = ordemDTO.Id;
            this.IdPackingHouse = ordemDTO.IdPackingHouse;
            this.IdLavouraDeOrigem = ordemDTO.IdLavouraDeOrigem;
            this.IdCliente = ordemDTO.IdCliente;
            this.IdProduto = ordemDTO.IdProduto;
            this.IdFichaTecnica1 = ordemDTO.IdFichaTecnica1;
            this.IdFichaTecnica2 = ordemDTO.IdFichaTecnica2;
            this.IdFichaTecnica3 = ordemDTO.IdFichaTecnica3;
            this.IdImportador = ordemDTO.IdImportador;
            this.IdLocalDeArmazenagemEmbalagens = ordemDTO.IdLocalDeArmazenagemEmbalagens;
            this.NomeImportador = ordemDTO.NomeImportador;
            this.DataDeLancamento = ordemDTO.DataDeLancamento;
            this.TimeStamp = ordemDTO.TimeStamp;

            // A new list is assigned before it is filled, so the IdsNotasFiscaisDeSaida
            // notification fires while the list is still empty. Listeners see the entries only
            // when they read it later.
            this.IdsNotasFiscaisDeSaida = new List<int>();
            foreach (var nfs in ordemDTO.NotasFiscaisDeSaida)
                this.IdsNotasFiscaisDeSaida.Add(nfs.IdNotaFiscalDeSaida);
        }

        /// <summary>
        /// Retorna a lista de movimentos de estoque de baixa de todas as embalagens deste pallet.
        /// Lança uma exception caso a baixa de alguma embalagem falhe por estoque insuficiênte.
        /// </summary>
        /// <returns>A lista de movimentos de estoque de baixa de todas as embalagens deste pallet.</returns>
        public List<MovimentoDeEstoqueBO> BaixaEstoqueDeEmbalagens(PalletDaProducaoPackingBO pallet)
        {
            // Errors are gathered instead of thrown at once, so a single exception lists every
            // shortage. The method returns either movements for all items or nothing.
            var movimentos = new List<MovimentoDeEstoqueBO>();
            var errosEstoque = new StringBuilder();

            // query para obter todos os saldos de uma vez só
            var idsItensDaFichaTecnica = pallet.FichaTecnica.Itens.Select(i => i.IdItemDeEstoque).Distinct().ToList();
            // Loads all needed balances in one call. ToDictionary throws if two balances share an
            // IdItem, and items with no balance are simply absent from the dictionary.
            var saldos = this.repositorio.SaldosDeEstoque.ListaSaldosAtuaisDoLocal(this.IdLocalDeArmazenagemEmbalagens, idsItensDaFichaTecnica).ToDictionary(s => s.IdItem);

            // cada item da ficha técnica deve ter um dispêndio no estoque
            foreach (var itemDaFichaTecnica in pallet.FichaTecnica.Itens)
            {
                // A packaging item with no balance row at the location is reported as an error,
                // not treated as zero.
                if (!saldos.ContainsKey(itemDaFichaTecnica.IdItemDeEstoque))
                {
                    errosEstoque.AppendLine(string.Format("Estoque de {0} {1} não encontrado!", itemDaFichaTecnica.ItemDeEstoque.Nome, itemDaFichaTecnica.IdItemDeEstoque));
                    continue;
                }

                var saldo = saldos[itemDaFichaTecnica.IdItemDeEstoque];
                // Consumption is the box count times the per-box quantity, rounded to 2 places.
                // For example, 120 boxes at 0.35 per box gives 42.00.
                var quantidadeABaixar = Math.Round(pallet.Caixas * itemDaFichaTecnica.Quantidade, 2);

                // A quantity equal to the balance is allowed; only a larger one is reported. Each
                // technical-sheet row is checked against the full balance separately, even if the
                // same item appears on more than one row.
                if (quantidadeABaixar > saldo.Quantidade)
                {
                    errosEstoque.AppendLine(string.Format("Saldo insuficiente de {0} {1}! Saldo atual: {2}, quantidade a baixar: {3}",
                        itemDaFichaTecnica.ItemDeEstoque.Nome, itemDaFichaTecnica.IdItemDeEstoque, saldo.Quantidade, quantidadeABaixar));
                    continue;
                }

                // Outbound movement at the packaging location. NumeroDeVolumes holds the per-box
                // quantity, and Quantidade holds the rounded total.
                MovimentoDeEstoqueBO movimento = new MovimentoDeEstoqueBO()
                {
                    DataEHora = DateTime.Now,
                    DataReferencia = this.DataDeLancamento,
                    Historico = string.Format("PRODUÇÃO DE {0} CAIXAS DE {1} - PALLET {2}", pallet.Caixas, pallet.FichaTecnica.Produto.Nome, pallet.NumeroDoPallet),
                    IdItem = itemDaFichaTecnica.IdItemDeEstoque,
                    IdLocal = this.IdLocalDeArmazenagemEmbalagens,
                    IdOrigem = pallet.Id,
                    IdUnidadeDeVolume = itemDaFichaTecnica.ItemDeEstoque.IdUnidade,
                    IdUnidadeDeMedida = itemDaFichaTecnica.ItemDeEstoque.IdUnidade,
                    IdUsuario = this.repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                    Multiplo = 1,
                    Natureza = "SAIDA",
                    NumeroDeVolumes = itemDaFichaTecnica.Quantidade,
                    NumeroDocumento = string.Format("Ordem de Produção {0}", this.Id),
                    Origem = "Pallet de produção packing",
                    Quantidade = quantidadeABaixar,
                    Repositorio = repositorio,
                };

                // When the whole balance is consumed, its exact value is taken, so no rounding
                // remainder is left in stock. For example, balance 100 worth 250.00 and
                // consumption 100 gives value 250.00 and cost 2.5000.
                if (movimento.Quantidade == saldo.Quantidade && movimento.Quantidade != 0)
                {
                    movimento.Valor = saldo.Valor;
                    movimento.CustoMedio = Math.Round(movimento.Valor / movimento.Quantidade, 4);
                } else
                {
                    // Partial consumption is valued at the balance's average cost. For example, 42
                    // at cost 2.5 gives 105.00, rounded to 2 places.
                    movimento.CustoMedio = saldo.CustoMedio;
                    movimento.Valor = Math.Round(movimento.Quantidade * movimento.CustoMedio, 2);
                }

                movimentos.Add(movimento);
            }

            // Thrown only after every item has been checked, with one line per problem.
            if (errosEstoque.Length > 0)
                throw new Exception(errosEstoque.ToString());

            return movimentos;
        }

        /// <summary>
        /// Builds the outbound movement of the raw material for the whole pallet volume, from the
        /// packing house's storage location. No sufficiency check is made here, unlike
        /// BaixaEstoqueDeEmbalagens.
        /// </summary>
        public MovimentoDeEstoqueBO BaixaEstoqueDeMateriaPrima(PalletDaProducaoPackingBO pallet)
        {
            // Reading PackingHouse may load it from the repository. .Value throws
            // InvalidOperationException if the packing house has no storage location or IdProduto
            // is null.
            var saldo = this.repositorio.SaldosDeEstoque.ConsultaSaldoAtual(this.PackingHouse.IdLocalDeArmazenagem.Value, this.IdProduto.Value, null);
            var movimento = new MovimentoDeEstoqueBO()
            {
                DataEHora = DateTime.Now,
                DataReferencia = this.DataDeLancamento,
                Historico = string.Format("EMBALAMENTO DE {0} CAIXAS DE {1} - PALLET {2}", pallet.Caixas, pallet.FichaTecnica.Produto.Nome, pallet.NumeroDoPallet),
                IdItem = this.IdProduto.Value,
                IdLocal = this.PackingHouse.IdLocalDeArmazenagem.Value,
                IdOrigem = pallet.Id,
                IdUnidadeDeVolume = this.MateriaPrima.IdUnidade,
                IdUnidadeDeMedida = this.MateriaPrima.IdUnidade,
                IdUsuario = this.repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                Multiplo = 1,
                Natureza = "SAIDA",
                NumeroDeVolumes = 1,
                NumeroDocumento = string.Format("Pallet {0}", pallet.NumeroDoPallet),
                Origem = "Pallet de produção packing",
                Quantidade = pallet.Volume,
                Repositorio = this.repositorio,
            };

            // With no balance found, the movement is still returned, but with zero cost and zero
            // value.
            if (saldo == null)
            {
                movimento.CustoMedio = 0;
                movimento.Valor = 0;
            }
            else
            {
                // Same rule as in BaixaEstoqueDeEmbalagens: consuming exactly the whole balance
                // takes its value, and anything else is valued at its average cost.
                if (movimento.Quantidade == saldo.Quantidade && movimento.Quantidade != 0)
                {
                    movimento.Valor = saldo.Valor;
                    movimento.CustoMedio = Math.Round(movimento.Valor / movimento.Quantidade, 4);
                }
                else
                {
                    movimento.CustoMedio = saldo.CustoMedio;
                    movimento.Valor = Math.Round(movimento.Quantidade * movimento.CustoMedio, 2);
                }
            }

            return movimento;
        }

        /// <summary>
        /// Builds the inbound movement of the finished product into the packing house's location.
        /// The value is supplied by the caller, and the unit cost is derived from it.
        /// </summary>
        public MovimentoDeEstoqueBO GeraEstoqueDeProdutoElaborado(PalletDaProducaoPackingBO pallet, decimal valorDoProdutoElaborado)
        {
            // CustoMedio is value divided by volume, rounded to 4 places, with a zero volume
            // giving 0 instead of a division by zero. For example, 1800.00 over 600 gives 3.0000.
            return new MovimentoDeEstoqueBO()
            {
                DataEHora = DateTime.Now,
                DataReferencia = this.DataDeLancamento,
                Historico = string.Format("PRODUÇÃO DE {0} CAIXAS DE {1} - PALLET {2}", pallet.Caixas, pallet.FichaTecnica.Produto.Nome, pallet.NumeroDoPallet),
                IdItem = pallet.FichaTecnica.IdProduto,
                IdLocal = this.PackingHouse.IdLocalDeArmazenagem.Value,
                IdOrigem = pallet.Id,
                IdUnidadeDeVolume = pallet.FichaTecnica.Produto.IdUnidade,
                IdUnidadeDeMedida = pallet.FichaTecnica.Produto.IdUnidade,
                IdUsuario = this.repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                Multiplo = 1,
                Natureza = "ENTRADA",
                NumeroDeVolumes = 1,
                NumeroDocumento = string.Format("Ordem de Produção {0}", this.Id),
                Origem = "Pallet de produção packing",
                Quantidade = pallet.Volume,
                Valor = valorDoProdutoElaborado,
                CustoMedio = pallet.Volume == 0 ? 0 : Math.Round(valorDoProdutoElaborado / pallet.Volume, 4),
                Repositorio = this.repositorio,
            };
        }

        /// <summary>
        /// Builds one accounting entry from the three kinds of movements created by the other
        /// methods. Debits equal the product entry value, and credits sum the raw material and
        /// packaging values. The two sides only match when valorDoProdutoElaborado equals that sum.
        /// </summary>
        public LancamentoContabilBO ContabilizaProducao(PalletDaProducaoPackingBO pallet, MovimentoDeEstoqueBO entradaDeProdutoElaborado, MovimentoDeEstoqueBO baixaDeMateriaPrima, IEnumerable<MovimentoDeEstoqueBO> baixasDeEmbalagens)
        {
            // Reading LavouraDeOrigem and PackingHouse here may trigger their lazy loads, and
            // either one throws if its Id is missing or not found.
            LancamentoContabilBO lancamento = new LancamentoContabilBO()
            {
                DataReferencia = this.DataDeLancamento,
                Historico = string.Format("PRODUÇÃO DE {0} CAIXAS DE {1} - PALLET {2}", pallet.Caixas, pallet.FichaTecnica.Produto.Nome, pallet.NumeroDoPallet),
                IdAnoAgricola = this.LavouraDeOrigem.IdAnoAgricola,
                IdEmpresa = this.PackingHouse.IdEmpresa,
                IdOrigem = pallet.Id,
                NumeroDocumento = string.Format("Ordem de Produção {0}", this.Id),
                Origem = "Pallet de produção packing",
                QuantidadeTotal = pallet.Volume,
                Valor = entradaDeProdutoElaborado.Valor,
                Repositorio = this.repositorio,
            };

            // The account comes from each movement's item stock group, so every movement passed in
            // must be able to reach ItemDeEstoque.GrupoDeEstoque.
            var partidaProduto = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = entradaDeProdutoElaborado.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                Quantidade = entradaDeProdutoElaborado.Quantidade,
                ValorDebito = entradaDeProdutoElaborado.Valor,
            };
            lancamento.AdicionaPartida(partidaProduto);

            var partidaMateriaPrima = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = baixaDeMateriaPrima.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                Quantidade = baixaDeMateriaPrima.Quantidade,
                ValorCredito = baixaDeMateriaPrima.Valor,
            };
            lancamento.AdicionaPartida(partidaMateriaPrima);

            // One credit line per packaging movement; an empty sequence adds no packaging lines.
            foreach (var mov in baixasDeEmbalagens)
            {
                var partidaEmbalagem = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = mov.ItemDeEstoque.GrupoDeEstoque.IdContaContabil,
                    Quantidade = mov.Quantidade,
                    ValorCredito = mov.Valor,
                };
                lancamento.AdicionaPartida(partidaEmbalagem);
            }

            // Runs before the entry is returned, so any exception Valida raises reaches the caller
            // in place of an entry.
            lancamento.Valida();

            return lancamento;
        }
        #endregion

        #region Atributos

        /// <summary>
        /// The nullable Ids back the lazy object caches below. Each cache is reset to null whenever
        /// its Id setter sees a new value.
        /// </summary>
        private int? idPackingHouse;
        private int? idMateriaPrima;
        private int? idLavouraDeOrigem;
        private PackingHouseBO packingHouse;
        private ItemDeEstoqueBO materiaPrima;
        private LavouraBO lavouraDeOrigem;
        private int? idCliente;
        private int? idFichaTecnica1;
        private int? idFichaTecnica2;
        private int? idFichaTecnica3;
        private int? idImportador;
        private string nomeImportador;
        private DateTime dataDeLancamento;
        private int idLocalDeArmazenagemEmbalagens;
        private List<int> idsNotasFiscaisDeSaida;

        #endregion
    }
}

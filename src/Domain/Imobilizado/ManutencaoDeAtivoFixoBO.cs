/*
 * Holds one maintenance record for a fixed asset, plus its list of line items (description,
 * quantity, unit, value). Every property setter raises a change notification only when the value
 * really changes. Each item subscribes to the record's PropertyChanged event when it is added, so
 * a later change to the record's Id or Repositorio flows into every attached item. Atualiza
 * reloads the record from a DTO, then discards the current items and rebuilds them from the DTO's
 * item list.
 */
using Domain.Estoques;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Domain.Imobilizado
{
    public class ManutencaoDeAtivoFixoBO : BasicBO
    {
        #region Propriedades

        /// <summary>
        /// Every setter in this class compares against the stored value first, so assigning the
        /// same value raises no PropertyChanged notification.
        /// </summary>
        public string Tipo
        {
            get { return this.tipo; }
            set
            {
                if (this.tipo == value)
                    return;

                this.tipo = value;
                this.OnPropertyChanged(nameof(Tipo));
            }
        }

        public int IdItemDeImobilizado
        {
            get { return this.idItemDeImobilizado; }
            set
            {
                if (this.idItemDeImobilizado == value)
                    return;

                this.idItemDeImobilizado = value;
                this.OnPropertyChanged(nameof(IdItemDeImobilizado));
            }
        }

        public DateTime DataReferencia
        {
            get { return this.dataReferencia; }
            set
            {
                if (this.dataReferencia == value)
                    return;

                this.dataReferencia = value;
                this.OnPropertyChanged(nameof(DataReferencia));
            }
        }

        public string Notas
        {
            get { return this.notas; }
            set
            {
                if (this.notas == value)
                    return;

                this.notas = value;
                this.OnPropertyChanged(nameof(Notas));
            }
        }

        public int? HorimetroOdometro
        {
            get { return this.horimetroOdometro; }
            set
            {
                if (this.horimetroOdometro == value)
                    return;

                this.horimetroOdometro = value;
                this.OnPropertyChanged(nameof(HorimetroOdometro));
            }
        }

        public int IdAnoAgricola
        {
            get { return this.idAnoAgricola; }
            set
            {
                if (this.idAnoAgricola == value)
                    return;

                this.idAnoAgricola = value;
                this.OnPropertyChanged(nameof(IdAnoAgricola));
            }
        }

        /// <summary>
        /// Stays null when the DTO given to Atualiza has no supplier.
        /// </summary>
        public int? IdFornecedor
        {
            get { return this.idFornecedor; }
            set
            {
                if (this.idFornecedor == value)
                    return;

                this.idFornecedor = value;
                this.OnPropertyChanged(nameof(IdFornecedor));
            }
        }

        #endregion

        #region Métodos públicos

        /// <summary>
        /// Stamps the item with this record's current Id and Repositorio, then subscribes it to
        /// this record's notifications so later Id or Repositorio changes reach it. Adding the same
        /// item twice stores it twice and subscribes its handler twice.
        /// </summary>
        public void AdicionaItem(Item item)
        {
            item.IdManutencao = this.Id;
            item.Repositorio = this.Repositorio;
            this.PropertyChanged += item.ManutencaoChanged;
            this.Itens.Add(item);
        }

        /// <summary>
        /// A null sequence throws here, because foreach dereferences it; RemoveItens returns early
        /// on null instead.
        /// </summary>
        public void AdicionaItens(IEnumerable<Item> itens)
        {
            foreach (var item in itens)
                this.AdicionaItem(item);
        }

        /// <summary>
        /// Detaches one subscription of the item's handler and removes only the first matching
        /// entry from Itens.
        /// </summary>
        public void RemoveItem(Item item)
        {
            this.PropertyChanged -= item.ManutencaoChanged;
            this.Itens.Remove(item);
        }

        /// <summary>
        /// Null is accepted and does nothing.
        /// </summary>
        public void RemoveItens(IEnumerable<Item> itens)
        {
            if (itens == null)
                return;

            foreach (var item in itens)
                this.RemoveItem(item);
        }

        /// <summary>
        /// Copies the header fields from the DTO, then replaces the whole item list. This record's
        /// Id is not taken from the DTO.
        /// </summary>
        public void Atualiza(DataTransfer.DTO.ManutencaoDeAtivoFixoDTO manutencaoDTO)
        {
            this.TimeStamp = manutencaoDTO.TimeStamp;
            this.DataReferencia = manutencaoDTO.DataReferencia;
            this.HorimetroOdometro = manutencaoDTO.HorimetroOdometro;
            this.IdAnoAgricola = manutencaoDTO.IdAnoAgricola;
            // A missing supplier becomes a null IdFornecedor instead of throwing.
            this.IdFornecedor = manutencaoDTO.Fornecedor?.Id;
            this.IdItemDeImobilizado = manutencaoDTO.ItemDeImobilizado.Id;
            this.Notas = manutencaoDTO.Notas;
            this.Tipo = manutencaoDTO.Tipo;

            // ToList takes a snapshot, because RemoveItem changes Itens, and removing from a List
            // while enumerating it directly would throw InvalidOperationException.
            RemoveItens(this.Itens.ToList());

            foreach (var itemDTO in manutencaoDTO.Itens)
            {
                var item = new Item()
                {
                    Descricao = itemDTO.Descricao,
                    Id = itemDTO.Id,
                    IdManutencao = itemDTO.IdManutencao,
                    Quantidade = itemDTO.Quantidade,
                    Unidade = itemDTO.Unidade,
                    Valor = itemDTO.Valor,
                };
                // AdicionaItem overwrites the IdManutencao copied from the DTO with this record's
                // Id. For example, an item DTO carrying 0 ends up holding the parent's Id.
                this.AdicionaItem(item);
            }
        }

        #endregion

        #region Propriedades de apoio

        /// <summary>
        /// Change this only through AdicionaItem and RemoveItem, so that the event subscriptions
        /// stay in step with the list contents.
        /// </summary>
        public List<Item> Itens { get; } = new List<Item>();

        #endregion

        #region Classes

        /// <summary>
        /// A line item of the maintenance record; the parent keeps its IdManutencao and repository
        /// in sync through ManutencaoChanged.
        /// </summary>
        public class Item : BasicBO
        {
            #region Propriedades

            public int IdManutencao
            {
                get
                {
                    return this.idManutencao;
                }
                set
                {
                    if (this.idManutencao == value)
                        return;

                    this.idManutencao = value;
                    this.OnPropertyChanged(nameof(IdManutencao));
                }
            }

            public string Descricao
            {
                get
                {
                    return this.descricao;
                }
                set
                {
                    if (this.descricao == value)
                        return;

                    this.descricao = value;
                    this.OnPropertyChanged(nameof(Descricao));
                }
            }

            public decimal Quantidade
            {
                get
                {
                    return this.quantidade;
                }
                set
                {
                    if (this.quantidade == value)
                        return;

                    this.quantidade = value;
                    this.OnPropertyChanged(nameof(Quantidade));
                }
            }

            public string Unidade
            {
                get
                {
                    return this.unidade;
                }
                set
                {
                    if (this.unidade == value)
                        return;

                    this.unidade = value;
                    this.OnPropertyChanged(nameof(Unidade));
                }
            }

            public decimal Valor
            {
                get
                {
                    return this.valor;
                }
                set
                {
                    if (this.valor == value)
                        return;

                    this.valor = value;
                    this.OnPropertyChanged(nameof(Valor));
                }
            }

            #endregion

            #region Métodos públicos

            /// <summary>
            /// Handler attached by AdicionaItem. It reacts only to the "Id" and "Repositorio"
            /// property names and ignores all other notifications.
            /// </summary>
            public void ManutencaoChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                switch (e.PropertyName)
                {
                    case "Id":
                        // Keeps the foreign key pointing at the parent, for example after the
                        // parent gets its Id assigned.
                        this.IdManutencao = (sender as ManutencaoDeAtivoFixoBO).Id;
                        break;
                    case "Repositorio":
                        // Writes the backing field, not the property, so this assignment raises no
                        // notification from the item.
                        this.repositorio = (sender as ManutencaoDeAtivoFixoBO).Repositorio;
                        break;
                    default:
                        break;
                }
            }

            #endregion

            #region Atributos

            private int idManutencao;
            private string descricao;
            private decimal quantidade;
            private string unidade;
            private decimal valor;

            #endregion
        }

        #endregion

        #region Atributos

        private string tipo;
        private int idItemDeImobilizado;
        private DateTime dataReferencia;
        private string notas;
        private int? horimetroOdometro;
        private int idAnoAgricola;
        private int? idFornecedor;

        #endregion
    }
}

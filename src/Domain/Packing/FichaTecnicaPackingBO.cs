/*
 * Packing technical sheet: a product plus a list of stock items with quantities. Both the sheet's
 * product and each item's stock item are fetched through the repository on first read, cached
 * until their id changes, and throw when not found.
 */
using System;
using System.Collections.Generic;
using Domain.Estoques;

namespace Domain.Packing
{
    public class FichaTecnicaPackingBO : BasicBO
    {
        private int idProduto;
        private ItemDeEstoqueBO produto;

        /// <summary>
        /// Items are not given a repository here. Each Item looks up through its own repository,
        /// which nothing in this class assigns.
        /// </summary>
        public List<Item> Itens { get; } = new List<Item>();
        public int IdProduto
        {
            get { return idProduto; }
            set
            {
                // Changing the id drops the cached product and notifies both Produto and
                // IdProduto; repeating the current id does nothing.
                if (idProduto != value)
                {
                    idProduto = value;
                    produto = null;
                    OnPropertyChanged(nameof(Produto));
                    OnPropertyChanged(nameof(IdProduto));
                }
            }
        }
        public ItemDeEstoqueBO Produto
        {
            get
            {
                // Even id 0 is queried, and no match throws and leaves the cache empty. A found
                // product without a repository inherits the sheet's.
                if (produto == null)
                {
                    produto = repositorio.ItensDeEstoque.Consulta(idProduto);
                    if (produto == null)
                        throw new Exception($"Produto {idProduto} não encontrado!");

                    produto.Repositorio = produto.Repositorio ?? repositorio;
                }
                return produto;
            }
        }

        /// <summary>
        /// One component of the sheet: a quantity of a stock item, with the same lazy, id-keyed
        /// loading as the sheet's product.
        /// </summary>
        public class Item : BasicBO
        {
            private int idItemDeEstoque;
            private ItemDeEstoqueBO itemDeEstoque;

            public decimal Quantidade { get; set; }
            public int IdItemDeEstoque
            {
                get { return idItemDeEstoque; }
                set
                {
                    if (idItemDeEstoque != value)
                    {
                        idItemDeEstoque = value;
                        itemDeEstoque = null;
                        OnPropertyChanged(nameof(ItemDeEstoque));
                        OnPropertyChanged(nameof(IdItemDeEstoque));
                    }
                }
            }
            public ItemDeEstoqueBO ItemDeEstoque
            {
                get
                {
                    // The lookup uses this Item's repository, not the sheet's. A missing stock
                    // item throws and is retried on the next read.
                    if (itemDeEstoque == null)
                    {
                        itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItemDeEstoque);
                        if (itemDeEstoque == null)
                            throw new Exception($"Item de estoque {idItemDeEstoque} não encontrado!");

                        itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
                    }
                    return itemDeEstoque;
                }
            }
        }
    }
}

/*
 * Stock movement domain object that records when, where, what and how much moved, along with its
 * origin, document, user and values. The moved item is loaded from the repository on first read
 * and cached until IdItem changes. Quantidade, NumeroDeVolumes, Multiplo, Valor and CustoMedio are
 * stored independently, and no member derives one from another.
 */
using System;

namespace Domain.Estoques
{
    public class MovimentoDeEstoqueBO : BasicBO
    {
        private int idItem;
        private ItemDeEstoqueBO itemDeEstoque;

        public DateTime DataEHora { get; set; }
        public DateTime DataReferencia { get; set; }
        public string Historico { get; set; }
        public int IdLocal { get; set; }
        public int? IdOrigem { get; set; }
        public int IdUnidadeDeVolume { get; set; }
        public int IdUnidadeDeMedida { get; set; }
        public int IdUsuario { get; set; }
        public decimal Multiplo { get; set; }
        public string Natureza { get; set; }
        public decimal NumeroDeVolumes { get; set; }
        public string NumeroDocumento { get; set; }
        public string Origem { get; set; }
        public decimal Quantidade { get; set; }
        public decimal Valor { get; set; }
        public decimal CustoMedio { get; set; }
        public int IdItem
        {
            get { return idItem; }
            set
            {
                // A new id drops the cached item and notifies both names, so bound views reread
                // ItemDeEstoque. Setting the same id keeps the cache.
                if (idItem != value)
                {
                    idItem = value;
                    itemDeEstoque = null;
                    OnPropertyChanged(nameof(ItemDeEstoque));
                    OnPropertyChanged(nameof(IdItem));
                }
            }
        }
        public ItemDeEstoqueBO ItemDeEstoque
        {
            get
            {
                if (itemDeEstoque == null)
                {
                    // Repositorio must be set before this read. An unknown id throws, and a loaded
                    // item without its own repository takes this one, so its GrupoDeEstoque can
                    // load in turn.
                    itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItem);
                    if (itemDeEstoque == null)
                        throw new Exception($"Item de estoque {idItem} não encontrado!");

                    itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
                }
                return itemDeEstoque;
            }
        }
    }
}

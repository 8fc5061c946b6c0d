/*
 * Stock item domain object with a name, a unit id and a stock group. The group is loaded from the
 * repository on first read and cached until IdGrupoDeEstoque changes.
 */
using System;

namespace Domain.Estoques
{
    public class ItemDeEstoqueBO : BasicBO
    {
        private int idGrupoDeEstoque;
        private GrupoDeEstoqueBO grupoDeEstoque;

        public string Nome { get; set; }
        public int IdUnidade { get; set; }
        public int IdGrupoDeEstoque
        {
            get { return idGrupoDeEstoque; }
            set
            {
                // A new id drops the cached group and notifies both names; setting the same id
                // keeps the cache.
                if (idGrupoDeEstoque != value)
                {
                    idGrupoDeEstoque = value;
                    grupoDeEstoque = null;
                    OnPropertyChanged(nameof(GrupoDeEstoque));
                    OnPropertyChanged(nameof(IdGrupoDeEstoque));
                }
            }
        }
        public GrupoDeEstoqueBO GrupoDeEstoque
        {
            get
            {
                if (grupoDeEstoque == null)
                {
                    // Repositorio must be set first. An unknown id throws, and the loaded group
                    // keeps its own repository if it already has one.
                    grupoDeEstoque = repositorio.GruposDeEstoque.Consulta(idGrupoDeEstoque);
                    if (grupoDeEstoque == null)
                        throw new Exception($"Grupo de estoque {idGrupoDeEstoque} não encontrado!");

                    grupoDeEstoque.Repositorio = grupoDeEstoque.Repositorio ?? repositorio;
                }
                return grupoDeEstoque;
            }
        }
    }
}

/*
 * Municipality with a name and an IBGE code, tied to a state record. The state is loaded on demand
 * through the repository and cached until IdEstado changes.
 */
using System;

namespace Domain.Financeiro
{
    public class MunicipioBO : BasicBO
    {
        private int idEstado;
        private UnidadeDaFederacaoBO estado;

        public string Nome { get; set; }
        public int CodigoIBGE { get; set; }
        public int IdEstado
        {
            get { return idEstado; }
            set
            {
                if (idEstado != value)
                {
                    idEstado = value;
                    estado = null;
                    OnPropertyChanged(nameof(Estado));
                    OnPropertyChanged(nameof(IdEstado));
                }
            }
        }
        public UnidadeDaFederacaoBO Estado
        {
            get
            {
                // The state is required: even id 0 is queried, and no match throws with the cache
                // left empty. A loaded state without a repository gets this one.
                if (estado == null)
                {
                    estado = repositorio.UnidadesDaFederacao.ConsultaUnidade(idEstado);
                    if (estado == null)
                        throw new Exception($"Estado {idEstado} não encontrado!");

                    estado.Repositorio = estado.Repositorio ?? repositorio;
                }
                return estado;
            }
        }
    }
}

/*
 * Company domain object holding NFS-e settings and a head-office address. The address is loaded
 * from the repository on first read and cached until IdEnderecoDaSede changes.
 */
using System;
using Constants.VO;

namespace Domain.Administracao
{
    public class EmpresaBO : BasicBO
    {
        private int idEnderecoDaSede;
        private EnderecoDeEmpresaBO enderecoDaSede;

        public string Nome { get; set; }
        public string CnpjCpf { get; set; }
        public int? IdRegimeTributacaoMunicipal { get; set; }
        public bool IncentivadorCultural { get; set; }
        public string NaturezaTributacaoMunicipal { get; set; }
        public bool OptanteSimplesNacional { get; set; }
        public string SerieNFServicos { get; set; }
        public string MunicipioNFSe { get; set; }
        /// <summary>
        /// Recomputed on every read. A null or unknown MunicipioNFSe yields a null platform instead
        /// of throwing.
        /// </summary>
        public PlataformaNFSeVO PlataformaNFSe => MunicipioNFSeVO.Municipio(MunicipioNFSe).Plataforma;
        public int IdEnderecoDaSede
        {
            get { return idEnderecoDaSede; }
            set
            {
                // Setting the same id keeps the cache. A new id drops the cached address and
                // notifies both names, so bound views reread EnderecoDaSede.
                if (idEnderecoDaSede != value)
                {
                    idEnderecoDaSede = value;
                    enderecoDaSede = null;
                    OnPropertyChanged(nameof(EnderecoDaSede));
                    OnPropertyChanged(nameof(IdEnderecoDaSede));
                }
            }
        }
        public EnderecoDeEmpresaBO EnderecoDaSede
        {
            get
            {
                if (enderecoDaSede == null)
                {
                    // Repositorio must be set before this first read. A missing address throws,
                    // and a loaded address takes this repository only if it has none of its own.
                    enderecoDaSede = repositorio.EnderecosDeEmpresas.Consulta(idEnderecoDaSede);
                    if (enderecoDaSede == null)
                        throw new Exception($"Endereço {idEnderecoDaSede} não encontrado!");

                    enderecoDaSede.Repositorio = enderecoDaSede.Repositorio ?? repositorio;
                }
                return enderecoDaSede;
            }
        }
    }
}

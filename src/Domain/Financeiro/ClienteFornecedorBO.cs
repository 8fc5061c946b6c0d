/*
 * Customer or supplier record with a person-type flag, tax ids, address and billing settings, plus
 * two lazily loaded references: a required municipality and an optional business unit. Each id
 * setter drops the matching cached object and raises notices for both names. Each getter fetches
 * through this object's repository on first read and passes that repository on when the fetched
 * object has none.
 */
using System;
using Domain.ContabilidadeGerencial;

namespace Domain.Financeiro
{
    public class ClienteFornecedorBO : BasicBO
    {
        private int idMunicipio;
        private MunicipioBO municipio;
        private int? idUnidadeDeNegocio;
        private UnidadeDeNegocioBO unidadeDeNegocio;

        public string Nome { get; set; }
        public string NomeFantasia { get; set; }
        public bool Juridica { get; set; }
        /// <summary>
        /// IsPessoaJuridica mirrors Juridica and IsPessoaFisica is its negation, so exactly one of
        /// the two is true for any record. Neither checks whether Cnpj or Cpf is filled.
        /// </summary>
        public bool IsPessoaJuridica => Juridica;
        public bool IsPessoaFisica => !Juridica;
        public string Cnpj { get; set; }
        public string Cpf { get; set; }
        public string InscricaoEstadual { get; set; }
        public string InscricaoMunicipal { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Cep { get; set; }
        public string Email { get; set; }
        public bool IsEnvioAutomaticoNFSe { get; set; }
        public decimal TaxaDeAdministracao { get; set; }
        public int? TpEnteGov { get; set; }
        public int IdMunicipio
        {
            get { return idMunicipio; }
            set
            {
                if (idMunicipio != value)
                {
                    idMunicipio = value;
                    municipio = null;
                    OnPropertyChanged(nameof(Municipio));
                    OnPropertyChanged(nameof(IdMunicipio));
                }
            }
        }
        public MunicipioBO Municipio
        {
            get
            {
                // The municipality is required. The getter queries even when the id is 0, and a
                // lookup that finds nothing throws, leaving the cache empty so the next read
                // retries.
                if (municipio == null)
                {
                    municipio = repositorio.Municipios.ConsultaMunicipio(idMunicipio);
                    if (municipio == null)
                        throw new Exception($"Município {idMunicipio} não encontrado!");

                    municipio.Repositorio = municipio.Repositorio ?? repositorio;
                }
                return municipio;
            }
        }
        public int? IdUnidadeDeNegocio
        {
            get { return idUnidadeDeNegocio; }
            set
            {
                if (idUnidadeDeNegocio != value)
                {
                    idUnidadeDeNegocio = value;
                    unidadeDeNegocio = null;
                    OnPropertyChanged(nameof(UnidadeDeNegocio));
                    OnPropertyChanged(nameof(IdUnidadeDeNegocio));
                }
            }
        }
        public UnidadeDeNegocioBO UnidadeDeNegocio
        {
            get
            {
                // The business unit is optional: with no id the getter returns null without
                // querying, while an id that finds nothing throws. Setting the id to null also
                // clears any cached unit.
                if (unidadeDeNegocio == null && idUnidadeDeNegocio.HasValue)
                {
                    unidadeDeNegocio = repositorio.UnidadesDeNegocio.ConsultaUnidade(idUnidadeDeNegocio.Value);
                    if (unidadeDeNegocio == null)
                        throw new Exception($"Unidade de negócio {idUnidadeDeNegocio} não encontrada!");

                    unidadeDeNegocio.Repositorio = unidadeDeNegocio.Repositorio ?? repositorio;
                }
                return unidadeDeNegocio;
            }
        }
    }
}

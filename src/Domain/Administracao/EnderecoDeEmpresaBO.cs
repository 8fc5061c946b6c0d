/*
 * Company address domain object whose municipality is loaded from the repository on first read and
 * cached until IdMunicipio changes.
 */
using System;
using Domain.Financeiro;

namespace Domain.Administracao
{
    public class EnderecoDeEmpresaBO : BasicBO
    {
        private int idMunicipio;
        private Domain.Financeiro.MunicipioBO municipio;

        public int IdMunicipio
        {
            get { return idMunicipio; }
            set
            {
                // A new id drops the cached municipality and notifies both names; setting the same
                // id keeps the cache.
                if (idMunicipio != value)
                {
                    idMunicipio = value;
                    municipio = null;
                    OnPropertyChanged(nameof(Municipio));
                    OnPropertyChanged(nameof(IdMunicipio));
                }
            }
        }
        public Domain.Financeiro.MunicipioBO Municipio
        {
            get
            {
                if (municipio == null)
                {
                    // Needs Repositorio to be set. An unknown id throws, and the loaded
                    // municipality keeps its own repository if it already has one.
                    municipio = repositorio.Municipios.ConsultaMunicipio(idMunicipio);
                    if (municipio == null)
                        throw new Exception($"Município {idMunicipio} não encontrado!");

                    municipio.Repositorio = municipio.Repositorio ?? repositorio;
                }
                return municipio;
            }
        }
    }
}

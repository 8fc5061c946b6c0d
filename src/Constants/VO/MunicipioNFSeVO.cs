/*
 * Maps a municipality code to its NFS-e platform, ignoring case, through a table that holds the
 * single entry "GIF".
 */
using System;
using System.Collections.Generic;

namespace Constants.VO
{
    public class MunicipioNFSeVO
    {
        private static readonly Dictionary<string, MunicipioNFSeVO> municipios = new Dictionary<string, MunicipioNFSeVO>(StringComparer.OrdinalIgnoreCase)
        {
            ["GIF"] = new MunicipioNFSeVO(PlataformaNFSeVO.Gif)
        };

        private MunicipioNFSeVO(PlataformaNFSeVO plataforma)
        {
            Plataforma = plataforma;
        }

        public PlataformaNFSeVO Plataforma { get; }

        public static MunicipioNFSeVO Municipio(string municipioNFSe)
        {
            // A null code skips the lookup, because Dictionary throws on a null key. A null or
            // unknown code gets a fresh instance whose Plataforma is null, so callers must check
            // Plataforma.
            return municipioNFSe != null && municipios.TryGetValue(municipioNFSe, out var municipio) ? municipio : new MunicipioNFSeVO(null);
        }
    }
}

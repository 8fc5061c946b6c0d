/*
 * Describes an NFS-e platform by the municipal taxation natures it accepts. Because the
 * constructor is private, the static Gif field is the only instance.
 */
using System.Collections.Generic;

namespace Constants.VO
{
    public class PlataformaNFSeVO
    {
        /// <summary>
        /// Of these five natures, the first two are flagged as taxed and the last three as not
        /// taxed.
        /// </summary>
        public static readonly PlataformaNFSeVO Gif = new PlataformaNFSeVO(new List<NaturezaDeTributacaoMunicipalVO>
        {
            new NaturezaDeTributacaoMunicipalVO("Tributada no município", true),
            new NaturezaDeTributacaoMunicipalVO("Tributada fora do município", true),
            new NaturezaDeTributacaoMunicipalVO("Isenta", false),
            new NaturezaDeTributacaoMunicipalVO("Imune", false),
            new NaturezaDeTributacaoMunicipalVO("Não tributável", false)
        });

        private PlataformaNFSeVO(List<NaturezaDeTributacaoMunicipalVO> naturezasDeTributacaoMunicipal)
        {
            NaturezasDeTributacaoMunicipal = naturezasDeTributacaoMunicipal;
        }

        /// <summary>
        /// Every reader gets the same List instance, so a change made through one reference to Gif
        /// is seen by all of them.
        /// </summary>
        public List<NaturezaDeTributacaoMunicipalVO> NaturezasDeTributacaoMunicipal { get; }
    }
}

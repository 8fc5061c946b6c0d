/*
 * Immutable pair of a municipal taxation label and whether it is taxed, both fixed by the
 * constructor.
 */
namespace Constants.VO
{
    public class NaturezaDeTributacaoMunicipalVO
    {
        public NaturezaDeTributacaoMunicipalVO(string codigo, bool isTributada)
        {
            Codigo = codigo;
            IsTributada = isTributada;
        }

        public string Codigo { get; }
        public bool IsTributada { get; }
    }
}

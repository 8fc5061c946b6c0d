/*
 * Defines a closed set of approval operations as nine shared read-only instances, each holding an
 * integer code from 1 to 9. Callers pick one of the static fields and read Codigo, since no other
 * instance can be built.
 */
namespace Constants.VO
{
    public class OperacaoAAprovarVO
    {
        public static readonly OperacaoAAprovarVO AlteracaoDeVencimentoDeContaAPagar = new OperacaoAAprovarVO(1);
        public static readonly OperacaoAAprovarVO AlteracaoDeVencimentoDeContaAReceber = new OperacaoAAprovarVO(2);
        public static readonly OperacaoAAprovarVO AlteracaoDeDuplicatasDeFaturaDeVenda = new OperacaoAAprovarVO(3);
        public static readonly OperacaoAAprovarVO AlteracaoDeDuplicatasDeNFDeVenda = new OperacaoAAprovarVO(4);
        public static readonly OperacaoAAprovarVO AjusteDeEstoque = new OperacaoAAprovarVO(5);
        public static readonly OperacaoAAprovarVO CompraSemOrdem = new OperacaoAAprovarVO(6);
        public static readonly OperacaoAAprovarVO MedicaoAcimaDaContratada = new OperacaoAAprovarVO(7);
        public static readonly OperacaoAAprovarVO PagamentoDeTituloComAcrescimo = new OperacaoAAprovarVO(8);
        public static readonly OperacaoAAprovarVO VendaAInadimplente = new OperacaoAAprovarVO(9);

        /// <summary>
        /// Private, so the static fields are the only instances; equality between them is by
        /// reference because Equals is not overridden.
        /// </summary>
        private OperacaoAAprovarVO(int codigo)
        {
            Codigo = codigo;
        }

        public int Codigo { get; }
    }
}

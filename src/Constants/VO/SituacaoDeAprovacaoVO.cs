/*
 * Fixed approval states Pendente, Aprovada, Indeferida and Cancelada, with codes 1 to 4. Because
 * the constructor is private, no other instance exists, so states can be compared by reference or
 * by Codigo.
 */
namespace Constants.VO
{
    public class SituacaoDeAprovacaoVO
    {
        public static readonly SituacaoDeAprovacaoVO Pendente = new SituacaoDeAprovacaoVO(1);
        public static readonly SituacaoDeAprovacaoVO Aprovada = new SituacaoDeAprovacaoVO(2);
        public static readonly SituacaoDeAprovacaoVO Indeferida = new SituacaoDeAprovacaoVO(3);
        public static readonly SituacaoDeAprovacaoVO Cancelada = new SituacaoDeAprovacaoVO(4);

        private SituacaoDeAprovacaoVO(int codigo)
        {
            Codigo = codigo;
        }

        public int Codigo { get; }
    }
}

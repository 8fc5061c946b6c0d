/*
 * Carries an NBS service entry with its code and name, an optional link to an ISS service, and
 * nested tax class and tax situation objects, each reduced to an Id and a code.
 */
namespace DataTransfer.DTO
{
    public class ServicoNbsDTO
    {
        public int Id { get; set; }
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public int? IdServicoISS { get; set; }
        public string IndOp { get; set; }
        public ClasseTributariaDTO ClasseTributaria { get; set; }
        public SituacaoTributariaDTO SituacaoTributaria { get; set; }
        public byte[] TimeStamp { get; set; }

        public class ClasseTributariaDTO
        {
            public int Id { get; set; }
            public string Codigo { get; set; }
        }

        public class SituacaoTributariaDTO
        {
            public int Id { get; set; }
            public string Cst { get; set; }
        }
    }
}

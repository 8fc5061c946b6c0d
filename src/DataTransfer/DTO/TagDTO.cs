/*
 * Carries a tag by name with its allowed values and the screens it is attached to. Each child
 * repeats IdTag to point back to a tag, while the tag itself carries no Id here.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
    public class TagDTO
    {
        public string Nome { get; set; }
        public byte[] TimeStamp { get; set; }
        public List<ValorDeTag> Valores { get; set; }
        public List<Associacao> Associacoes { get; set; }

        public class ValorDeTag
        {
            public int Id { get; set; }
            public int IdTag { get; set; }
            public string Valor { get; set; }
        }

        public class Associacao
        {
            public int Id { get; set; }
            public int IdTag { get; set; }
            public string Tela { get; set; }
            public string Rotulo { get; set; }
            public bool Obrigatorio { get; set; }
        }
    }
}

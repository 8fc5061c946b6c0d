/*
 * Node of an IRPF account tree. IdContaMae points to the parent and ContasSubordinadas holds
 * children, a list that nothing here fills.
 */
using System.Collections.Generic;

namespace Domain.IRPF
{
    public class ContaIRPFBO : BasicBO
    {
        public int? IdContaMae { get; set; }
        public string Classificacao { get; set; }
        public int CodigoReduzido { get; set; }
        public string Nome { get; set; }
        public int Grau { get; set; }
        public bool Ativa { get; set; }
        public List<ContaIRPFBO> ContasSubordinadas { get; } = new List<ContaIRPFBO>();
    }
}

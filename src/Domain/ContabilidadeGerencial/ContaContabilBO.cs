/*
 * Accounting account with a code, a name and an optional link to an IRPF account. The linked
 * account is loaded from the repository on first read and cached until IdContaIRPF changes.
 */
using System;
using Domain.IRPF;

namespace Domain.ContabilidadeGerencial
{
    public class ContaContabilBO : BasicBO
    {
        private int? idContaIRPF;
        private ContaIRPFBO contaIrpf;

        public int CodigoReduzido { get; set; }
        public string Nome { get; set; }
        public bool ExigeUnidadeDeNegocios { get; set; }
        public int? IdContaIRPF
        {
            get { return idContaIRPF; }
            set
            {
                if (idContaIRPF != value)
                {
                    idContaIRPF = value;
                    contaIrpf = null;
                    OnPropertyChanged(nameof(ContaIrpf));
                    OnPropertyChanged(nameof(IdContaIRPF));
                }
            }
        }
        public ContaIRPFBO ContaIrpf
        {
            get
            {
                // Unlike the other lazy references, a null id is allowed and returns null without
                // touching the repository. A set id that the repository cannot find throws.
                if (contaIrpf == null && idContaIRPF.HasValue)
                {
                    contaIrpf = repositorio.ContasIRPF.ConsultaConta(idContaIRPF.Value);
                    if (contaIrpf == null)
                        throw new Exception($"Conta IRPF {idContaIRPF} não encontrada!");

                    contaIrpf.Repositorio = contaIrpf.Repositorio ?? repositorio;
                }
                return contaIrpf;
            }
        }
    }
}

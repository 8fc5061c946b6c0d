/*
 * A configuration holder with one boolean flag, which is false unless set.
 */
namespace Infra.ADO
{
    public class ValidacoesParaNfsEletronicaConfig
    {
        public bool IsNotaPassivelDeOmissaoDeValores { get; set; }
    }
}

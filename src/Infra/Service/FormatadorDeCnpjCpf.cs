/*
 * Formats a CNPJ or CPF by stripping non-digits and masking by digit count; other lengths return
 * the input unchanged.
 */
using System.Linq;

namespace Infra.Service
{
    public class FormatadorDeCnpjCpf
    {
        public string Formata(string cnpjCpf)
        {
            if (string.IsNullOrEmpty(cnpjCpf))
                return cnpjCpf;

            var digitos = new string(cnpjCpf.Where(char.IsDigit).ToArray());
            if (digitos.Length == 14)
                return long.Parse(digitos).ToString(@"00\.000\.000\/0000\-00");
            if (digitos.Length == 11)
                return long.Parse(digitos).ToString(@"000\.000\.000\-00");
            return cnpjCpf;
        }
    }
}

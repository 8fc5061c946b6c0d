/*
 * Formats a phone number by its digit count, putting the first two digits in parentheses; other
 * lengths return the input unchanged.
 */
using System.Linq;

namespace Infra.Service
{
    public class FormatadorDeTelefone
    {
        public string Formata(string telefone)
        {
            if (string.IsNullOrEmpty(telefone))
                return telefone;

            var digitos = new string(telefone.Where(char.IsDigit).ToArray());
            switch (digitos.Length)
            {
                case 10:
                    // Ten digits split 2-4-4, so 1133334444 becomes (11) 3333-4444.
                    return $"({digitos.Substring(0, 2)}) {digitos.Substring(2, 4)}-{digitos.Substring(6)}";
                case 11:
                    // Eleven digits split 2-5-4, so 11987654321 becomes (11) 98765-4321.
                    return $"({digitos.Substring(0, 2)}) {digitos.Substring(2, 5)}-{digitos.Substring(7)}";
                default:
                    return telefone;
            }
        }
    }
}

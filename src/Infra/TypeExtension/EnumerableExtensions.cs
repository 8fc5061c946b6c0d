/*
 * An extension method that joins a string sequence, with comma-space as the default separator.
 */
using System.Collections.Generic;

namespace Infra.TypeExtension
{
    public static class EnumerableExtensions
    {
        public static string ToSeparatedString(this IEnumerable<string> values, string separator = ", ")
        {
            // Null elements join as empty text.
            return string.Join(separator, values);
        }
    }
}

/*
 * Adds Truncate, which cuts a string to at most maxLength characters and returns null unchanged.
 */
namespace Infra.TypeExtension
{
    public static class StringExtensions
    {
        public static string Truncate(this string value, int maxLength)
        {
            if (value == null || value.Length <= maxLength)
                return value;
            return value.Substring(0, maxLength);
        }
    }
}

using System.Text;

namespace Utils
{
    /// <summary>
    /// Completes Uri.EscapeDataString for report links: the characters it may leave as they are
    /// but that end or split a link in the report pages (! * ' ( )) are percent-encoded too.
    /// </summary>
    public static class SpecialUriEncoder
    {
        public static string EncodeUriUnescapedCharacters(string escaped)
        {
            var result = new StringBuilder(escaped.Length);
            foreach (char c in escaped)
            {
                if ("!*'()".IndexOf(c) >= 0)
                {
                    result.AppendFormat("%{0:X2}", (int)c);
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }
}

namespace Utils
{
    /// <summary>
    /// Small text helpers for values read from tool output and package parameters.
    /// </summary>
    public class ParseString
    {
        /// <summary>
        /// Drops the macro characters "$", "(" and ")", so "$(Timeout)" gives "Timeout".
        /// </summary>
        public string RemoveCharsFromString(string str)
        {
            foreach (string c in new[] { "$", "(", ")" })
                str = str.Replace(c, string.Empty);
            return str;
        }
    }
}

namespace Intel.SSR.Formats.Ini
{
    /// <summary>
    /// Reads and writes ini keys by file path.
    /// </summary>
    public static class IniControl
    {
        public static string IniReadValue(string path, string section, string key)
        {
            return new ini(path).IniReadValue(section, key);
        }

        /// <summary>
        /// Reads the given keys of one section, in order; a missing key gives an empty string.
        /// </summary>
        public static string[] IniReadValues(string path, string section, string[] keys)
        {
            ini file = new ini(path);
            string[] values = new string[keys.Length];
            for (int i = 0; i < keys.Length; i++)
                values[i] = file.IniReadValue(section, keys[i]);
            return values;
        }

        public static void IniWriteValue(string path, string section, string key, string value)
        {
            new ini(path).IniWriteValue(section, key, value);
        }
    }
}

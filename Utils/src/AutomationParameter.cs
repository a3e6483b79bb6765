namespace Utils
{
    /// <summary>
    /// One automation parameter: its name, value, what it is for and the kind of value (Bool,
    /// Text, FilePath...).
    /// </summary>
    public class AutomationParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
    }
}

namespace Utils
{
    /// <summary>
    /// A step property shown to the user, with its current value.
    /// </summary>
    public class StepParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string FriendlyName { get; set; }
        public string Description { get; set; }
        public PropertyType Type { get; set; }
    }
}

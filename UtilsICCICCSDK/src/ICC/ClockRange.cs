namespace UtilsICC.ICC
{
    /// <summary>
    /// One record of the clock range definition: a clock, its usage and its allowed frequencies (kHz).
    /// </summary>
    public class ClockRange
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string clock_usage { get; set; }

        public uint frequency_min { get; set; }

        public uint frequency_max { get; set; }
    }
}

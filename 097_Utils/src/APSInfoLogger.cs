namespace Utils
{
    /// <summary>
    /// Logs the power device's readings at a fixed refresh frequency (milliseconds).
    /// </summary>
    public class APSInfoLogger
    {
        public const int DefaultRefreshFrequency = 1000;
        public const int LowestRefreshFrequency = 500;
    }
}

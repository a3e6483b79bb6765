namespace Intel.PeTS.TDK
{
	/// <summary>
	/// Holds per-run settings that test code can read.
	/// </summary>
	public class TestContext
    {
        /// <summary>
        /// The directory where the log files will be collected.
        /// </summary>
        public string TestLogDirectory { get; set; }
    }
}

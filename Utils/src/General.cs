using System.IO;

namespace Utils
{
    public static class General
    {
        /// <summary>
        /// Creates the folder the run reports are written under, when it is missing.
        /// </summary>
        public static void CreateReportDirectories(string resultsLogsLocation)
        {
            Directory.CreateDirectory(resultsLogsLocation);
        }
    }
}

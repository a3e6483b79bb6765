using System.IO;
using Utils.Configuration;

namespace ComplianceTool
{
    /// <summary>
    /// One run's report folder in the report list: shown by its folder name, equal to another
    /// node of the same folder.
    /// </summary>
    public class LogNode
    {
        public string DirName { get; set; }

        /// <summary>The run's report file (AppConfig.ResultsLogsBaseFileName) in the folder.</summary>
        public string GetBaseFileName()
        {
            return Path.Combine(DirName, AppConfig.ResultsLogsBaseFileName);
        }

        public override bool Equals(object obj)
        {
            return obj is LogNode other && string.Equals(DirName, other.DirName);
        }

        public override int GetHashCode()
        {
            return DirName == null ? 0 : DirName.GetHashCode();
        }

        public override string ToString()
        {
            return Path.GetFileName(DirName);
        }
    }
}

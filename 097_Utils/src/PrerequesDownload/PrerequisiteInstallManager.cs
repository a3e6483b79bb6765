using System.Configuration;
using System.IO;
using Utils.Configuration;

namespace Utils.PrerequesDownload
{
    /// <summary>
    /// Where the downloaded third-party tools (prerequisites) are installed: one folder per tool,
    /// holding &lt;name&gt;.exe, under the folder of appSettings key "PrerequisitesInstallDir"
    /// ("Prerequisites" beside the program by default).
    /// </summary>
    public class PrerequisiteInstallManager
    {
        public string GetPrerequisiteInstallPath(string prerequisiteName)
        {
            string root = AppConfig.GetAbsolutePath(ConfigurationManager.AppSettings["PrerequisitesInstallDir"] ?? "Prerequisites");
            return Path.Combine(root, prerequisiteName, prerequisiteName + ".exe");
        }
    }
}

using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Net;
using Utils.Configuration;

namespace Utils.PrerequesDownload
{
    /// <summary>
    /// Where the downloaded third-party tools (prerequisites) are installed: one folder per tool,
    /// holding &lt;name&gt;.exe, under the folder of appSettings key "PrerequisitesInstallDir"
    /// ("Prerequisites" beside the program by default). They are downloaded as &lt;name&gt;.zip
    /// from the server of appSettings key "PrerequisitesDownloadUrl" (this machine by default).
    /// </summary>
    public class PrerequisiteInstallManager
    {
        private static string DownloadUrl => ConfigurationManager.AppSettings["PrerequisitesDownloadUrl"] ?? "http://127.0.0.1:8080/prerequisites/";

        public string GetPrerequisiteInstallPath(string prerequisiteName)
        {
            string root = AppConfig.GetAbsolutePath(ConfigurationManager.AppSettings["PrerequisitesInstallDir"] ?? "Prerequisites");
            return Path.Combine(root, prerequisiteName, prerequisiteName + ".exe");
        }

        /// <summary>Whether the download server answers (within 3 seconds).</summary>
        public static bool CheckForInternetConnection()
        {
            try
            {
                var request = WebRequest.Create(DownloadUrl);
                request.Method = "HEAD";
                request.Timeout = 3000;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>Downloads the prerequisite's zip and unpacks it into its install folder.</summary>
        public void Download(string prerequisiteName)
        {
            string folder = Path.GetDirectoryName(GetPrerequisiteInstallPath(prerequisiteName));
            string zip = Path.Combine(Path.GetTempPath(), prerequisiteName + ".zip");
            using (var client = new WebClient())
            {
                client.DownloadFile(new Uri(new Uri(DownloadUrl), prerequisiteName + ".zip"), zip);
            }
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            ZipFile.ExtractToDirectory(zip, folder);
            File.Delete(zip);
        }
    }
}

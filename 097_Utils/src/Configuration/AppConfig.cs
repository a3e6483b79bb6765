using System;
using System.Configuration;
using System.IO;

namespace Utils.Configuration
{
    /// <summary>
    /// The program's settings, read from the appSettings of its .config file; relative paths are
    /// taken from the program's folder.
    /// </summary>
    public static class AppConfig
    {
        private const string DEFAULT_SUTS_FILE = "Suts.xml";

        /// <summary>
        /// The SUT configuration file (appSettings key "SutsFile").
        /// </summary>
        public static string SutsFile => GetAbsolutePath(ConfigurationManager.AppSettings["SutsFile"] ?? DEFAULT_SUTS_FILE);

        /// <summary>
        /// Resolves a path against the program's folder; an absolute path is returned as it is.
        /// </summary>
        public static string GetAbsolutePath(string path)
        {
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
        }
    }
}

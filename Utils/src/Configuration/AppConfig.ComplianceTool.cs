using System;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace Utils.Configuration
{
    /// <summary>
    /// The main window's settings, read from the appSettings of its .config file like the others.
    /// </summary>
    public static partial class AppConfig
    {
        /// <summary>The automation parameters as shipped, for "restore defaults" (appSettings key "AutomationParametersOriginalXML").</summary>
        public static string AutomationParametersOriginalXML => GetAbsolutePath(ConfigurationManager.AppSettings["AutomationParametersOriginalXML"] ?? "AutomationParametersOriginal.xml");

        /// <summary>The packages folder the open dialog starts in (appSettings key "PacakgesDir").</summary>
        public static string PacakgesDir => GetAbsolutePath(ConfigurationManager.AppSettings["PacakgesDir"] ?? "Packages");

        /// <summary>Where the spreadsheet reports go (appSettings key "ResultsExcelLogsLocation").</summary>
        public static string ResultsExcelLogsLocation => GetAbsolutePath(ConfigurationManager.AppSettings["ResultsExcelLogsLocation"] ?? "ExcelResults");

        /// <summary>The run order of the ME packages run together (appSettings key "RunMultipleMEXMLFile").</summary>
        public static string RunMultipleMEXMLFile => GetAbsolutePath(ConfigurationManager.AppSettings["RunMultipleMEXMLFile"] ?? "RunMultiplePackagesME.xml");

        /// <summary>The run order of the TXE packages run together (appSettings key "RunMultipleTXEXMLFile").</summary>
        public static string RunMultipleTXEXMLFile => GetAbsolutePath(ConfigurationManager.AppSettings["RunMultipleTXEXMLFile"] ?? "RunMultiplePackagesTXE.xml");

        /// <summary>The export offers the spreadsheet format checked (appSettings key "CreateExcelReport").</summary>
        public static bool CreateExcelReport => GetBool("CreateExcelReport", false);

        /// <summary>The automation answers can be edited from the window (appSettings key "EnableAutomationConfigurationFromGUI").</summary>
        public static bool EnableAutomationConfigurationFromGUI => GetBool("EnableAutomationConfigurationFromGUI", true);

        /// <summary>The pre-work sheet menu is shown (appSettings key "EnablePreWorkGeneration").</summary>
        public static bool EnablePreWorkGeneration => GetBool("EnablePreWorkGeneration", true);

        /// <summary>The "include SysScope information" choice is offered (appSettings key "ShowIncludeSysScope").</summary>
        public static bool ShowIncludeSysScope => GetBool("ShowIncludeSysScope", false);

        /// <summary>The release date of this build: the time its program file was built.</summary>
        public static DateTime ReleaseDateOfPETS => File.GetLastWriteTime(Assembly.GetEntryAssembly()?.Location ?? typeof(AppConfig).Assembly.Location);

        private static bool GetBool(string key, bool defaultValue)
        {
            return bool.TryParse(ConfigurationManager.AppSettings[key], out bool value) ? value : defaultValue;
        }
    }
}

using System;
using System.Configuration;
using System.IO;

namespace Utils.Configuration
{
    /// <summary>
    /// The program's settings, read from the appSettings of its .config file; relative paths are
    /// taken from the program's folder.
    /// </summary>
    public static partial class AppConfig
    {
        private const string DEFAULT_SUTS_FILE = "Suts.xml";

        /// <summary>
        /// The SUT configuration file (appSettings key "SutsFile").
        /// </summary>
        public static string SutsFile => GetAbsolutePath(ConfigurationManager.AppSettings["SutsFile"] ?? DEFAULT_SUTS_FILE);

        /// <summary>
        /// The folder searched, with its subfolders, for test-step plug-ins (appSettings key
        /// "PluginsDir"); the program's own folder by default.
        /// </summary>
        public static string PluginsDir => GetAbsolutePath(ConfigurationManager.AppSettings["PluginsDir"] ?? ".");

        /// <summary>
        /// The folder searched for prerequisite plug-ins (appSettings key "PrerequisitePluginsDir");
        /// by default "Prerequisites" beside the program, where the build puts them (every assembly
        /// of the folder is loaded, and the program's own folder holds some Mono cannot load).
        /// </summary>
        public static string PrerequisitePluginsDir => GetAbsolutePath(ConfigurationManager.AppSettings["PrerequisitePluginsDir"] ?? "Prerequisites");

        /// <summary>
        /// The SUT configuration editor's layout file (appSettings key "ConfigLayoutSettingsPath").
        /// </summary>
        public static string ConfigLayoutSettingsPath => GetAbsolutePath(ConfigurationManager.AppSettings["ConfigLayoutSettingsPath"] ?? "ConfigLayoutSettings.xml");

        /// <summary>
        /// The folder where the add-in registry of the plug-in pages is kept (appSettings key
        /// "AddinsParentDir"); the add-ins themselves are found in the program's folder.
        /// </summary>
        public static string AddinsParentDir => GetAbsolutePath(ConfigurationManager.AppSettings["AddinsParentDir"] ?? "addins");

        /// <summary>
        /// The folder under which each run's result logs are written (appSettings key
        /// "ResultsLogsLocation"), "Results" beside the program by default.
        /// </summary>
        public static string ResultsLogsLocation => GetAbsolutePath(ConfigurationManager.AppSettings["ResultsLogsLocation"] ?? "Results");

        /// <summary>
        /// File name of a run's main XML report in its report folder (appSettings key "ResultsLogsBaseFileName").
        /// </summary>
        public static string ResultsLogsBaseFileName => ConfigurationManager.AppSettings["ResultsLogsBaseFileName"] ?? "RunReport.xml";

        /// <summary>
        /// Folder of the HTML report templates LogHeader.html, TestCase.html and LogFooter.html (key "HTMLLogsFormatLocation").
        /// </summary>
        public static string HTMLLogsFormatLocation => GetAbsolutePath(ConfigurationManager.AppSettings["HTMLLogsFormatLocation"] ?? "ReportFormats");

        /// <summary>
        /// The spreadsheet (SpreadsheetML) template the run's spreadsheet is filled from (key "SpreadSheetDefinitionFile").
        /// </summary>
        public static string SpreadSheetDefinitionFile => GetAbsolutePath(ConfigurationManager.AppSettings["SpreadSheetDefinitionFile"] ?? "ReportFormats/SpreadsheetDefinition.xml");

        /// <summary>
        /// File name of the System Scope log in a report folder.
        /// </summary>
        public static string SystemScopeOutputFileName => ConfigurationManager.AppSettings["SystemScopeOutputFileName"] ?? "SystemScopeLog.html";

        /// <summary>
        /// Seconds a WS-Management call to the AMT may take over the wired address (appSettings key
        /// "WSMANTimeoutLAN"), 30 by default.
        /// </summary>
        public static int WSMANTimeoutLAN => int.TryParse(ConfigurationManager.AppSettings["WSMANTimeoutLAN"], out int t) ? t : 30;

        /// <summary>
        /// Seconds a WS-Management call to the AMT may take over the wireless address (appSettings key
        /// "WSMANTimeoutWLAN"), 60 by default.
        /// </summary>
        public static int WSMANTimeoutWLAN => int.TryParse(ConfigurationManager.AppSettings["WSMANTimeoutWLAN"], out int t) ? t : 60;

        /// <summary>
        /// The folder of the power box's control program APS_Software.exe (appSettings key
        /// "APSSoftwareInstallationPath"); the program's own folder by default.
        /// </summary>
        public static string APSSoftwareInstallationPath => GetAbsolutePath(ConfigurationManager.AppSettings["APSSoftwareInstallationPath"] ?? ".");

        /// <summary>
        /// Whether the USB key is moved by the APS3 box's USB switch rather than by the operator
        /// (appSettings key "EnableAps3UsbAutoSwitch"), true by default.
        /// </summary>
        public static bool EnableAps3UsbAutoSwitch => !bool.TryParse(ConfigurationManager.AppSettings["EnableAps3UsbAutoSwitch"], out bool b) || b;

        /// <summary>
        /// The automation parameters file (appSettings key "AutomationParametersXML").
        /// </summary>
        public static string AutomationParametersXML => GetAbsolutePath(ConfigurationManager.AppSettings["AutomationParametersXML"] ?? "AutomationParameters.xml");

        /// <summary>
        /// The folder where the flash image steps keep the images they build with FIT (appSettings
        /// key "BinsFromFITConstPath"), "BinsFromFIT" beside the program by default.
        /// </summary>
        public static string BinsFromFITConstPath => GetAbsolutePath(ConfigurationManager.AppSettings["BinsFromFITConstPath"] ?? "BinsFromFIT");

        /// <summary>
        /// The folder where images dumped from the flash chip are kept (appSettings key
        /// "DumpedImagesConstPath"), "DumpedImages" beside the program by default.
        /// </summary>
        public static string DumpedImagesConstPath => GetAbsolutePath(ConfigurationManager.AppSettings["DumpedImagesConstPath"] ?? "DumpedImages");

        /// <summary>
        /// The folder where the XML files FIT writes from images are kept (appSettings key
        /// "XmlsFromFITConstPath"), "XmlsFromFIT" beside the program by default.
        /// </summary>
        public static string XmlsFromFITConstPath => GetAbsolutePath(ConfigurationManager.AppSettings["XmlsFromFITConstPath"] ?? "XmlsFromFIT");

        /// <summary>
        /// The platform's flash image (appSettings key "ImagePath"); empty when not set.
        /// </summary>
        public static string ImagePath => GetKey(true, "ImagePath");

        /// <summary>
        /// The OS versions and languages the program supports (appSettings key
        /// "OsConfigurationsXmlFile"), OsConfigurations.xml beside the program by default.
        /// </summary>
        public static string OsConfigurationsXmlFile => GetAbsolutePath(ConfigurationManager.AppSettings["OsConfigurationsXmlFile"] ?? "OsConfigurations.xml");

        /// <summary>
        /// The value of an appSettings key, empty when it is not set; a path is resolved against the
        /// program's folder.
        /// </summary>
        public static string GetKey(bool isPath, string keyName)
        {
            string value = ConfigurationManager.AppSettings[keyName];
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            return isPath ? GetAbsolutePath(value) : value;
        }

        /// <summary>
        /// Resolves a path against the program's folder; an absolute path is returned as it is.
        /// </summary>
        public static string GetAbsolutePath(string path)
        {
            return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
        }
    }
}

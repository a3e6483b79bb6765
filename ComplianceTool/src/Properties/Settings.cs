using System.Collections;
using System.Configuration;

namespace ComplianceTool.Properties
{
    /// <summary>
    /// The main window's user preferences (recent packages, log folders, menu choices), kept
    /// between runs in the user's settings file.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings _default = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return _default; }
        }

        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Binary)]
        public ArrayList MRUList
        {
            get { return (ArrayList)this["MRUList"]; }
            set { this["MRUList"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IncludeSysScopeInfo
        {
            get { return (bool)this["IncludeSysScopeInfo"]; }
            set { this["IncludeSysScopeInfo"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool RunSutConfig
        {
            get { return (bool)this["RunSutConfig"]; }
            set { this["RunSutConfig"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LogsArchivingDirectory
        {
            get { return (string)this["LogsArchivingDirectory"]; }
            set { this["LogsArchivingDirectory"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LogsImportingDirectory
        {
            get { return (string)this["LogsImportingDirectory"]; }
            set { this["LogsImportingDirectory"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int NumberOfDisplayedLogs
        {
            get { return (int)this["NumberOfDisplayedLogs"]; }
            set { this["NumberOfDisplayedLogs"] = value; }
        }
    }
}

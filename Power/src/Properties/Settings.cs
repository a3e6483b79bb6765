using System.Configuration;

namespace Power.Properties
{
    /// <summary>
    /// The user's power preferences, kept between runs in the user's settings file.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings _default = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return _default; }
        }

        /// <summary>
        /// Whether the firmware status registers are read from the SUT and logged after power steps.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CheckFWSTSDataCollection
        {
            get { return (bool)this["CheckFWSTSDataCollection"]; }
            set { this["CheckFWSTSDataCollection"] = value; }
        }
    }
}

using System.Configuration;

namespace Utils.Properties
{
    /// <summary>
    /// The user's test-run preferences, kept between runs in the user's settings file.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings _default = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return _default; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool AudibleNotificationsDuringTesting
        {
            get { return (bool)this["AudibleNotificationsDuringTesting"]; }
            set { this["AudibleNotificationsDuringTesting"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CollectTestOperatorDataOnFailure
        {
            get { return (bool)this["CollectTestOperatorDataOnFailure"]; }
            set { this["CollectTestOperatorDataOnFailure"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool RunVerifyPlatformDevicesTestStep
        {
            get { return (bool)this["RunVerifyPlatformDevicesTestStep"]; }
            set { this["RunVerifyPlatformDevicesTestStep"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool SkipGetBatteryChargeRemainingTestStep
        {
            get { return (bool)this["SkipGetBatteryChargeRemainingTestStep"]; }
            set { this["SkipGetBatteryChargeRemainingTestStep"] = value; }
        }
    }
}

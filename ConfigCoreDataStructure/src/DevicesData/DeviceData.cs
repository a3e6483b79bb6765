/*
 * Defines the abstract base for device settings and the APS power device built on it. Both base
 * constructors set the arguments and config path to empty strings, and only the name differs:
 * null, or the given value. ApsDevice derives directly from DeviceData, which is what
 * DeviceBlock's inheritance check requires.
 */
using System;

namespace ConfigCore.DataStructure.DevicesData
{
    [Serializable]
    public abstract class DeviceData
    {
        private string _deviceName;
        private string _deviceArgs;
        private string _deviceConfigFileFullPath;

        protected DeviceData()
        {
            // Called by both constructors so the optional fields start as empty strings, not null.
            SetOptionalValues();
            _deviceName = null;
        }

        private void SetOptionalValues()
        {
            _deviceArgs = string.Empty;
            _deviceConfigFileFullPath = string.Empty;
        }

        protected DeviceData(string deviceName)
        {
            SetOptionalValues();
            _deviceName = deviceName;
        }

        public string DeviceConfigFileFullPath
        {
            get => _deviceConfigFileFullPath;
            set => _deviceConfigFileFullPath = value;
        }

        public string DeviceArgs
        {
            get => _deviceArgs;
            set => _deviceArgs = value;
        }

        public string DeviceName
        {
            get => _deviceName;
            set => _deviceName = value;
        }

    }

    [Serializable]
    public class ApsDevice : DeviceData
    {
        public ApsDevice()
        {
            ApsConfiguration = new APSCommon.General.APSConfiguration();
            // Refresh starts disabled while the frequency already holds the logger's default.
            // PowerDeviceID stays null and ProviderType stays at its enum's zero value.
            APSRefreshFrequencyInMilliSeconds = Utils.APSInfoLogger.DefaultRefreshFrequency;
            APSRefreshEnabled = false;
        }

        public APSCommon.General.APSConfiguration ApsConfiguration { get; set; }
        public string PowerDeviceID { get; set; }
        public PetsPowerDataStructure.PowerProviderType ProviderType { get; set; }
        public bool APSRefreshEnabled { get; set; }
        public int APSRefreshFrequencyInMilliSeconds { get; set; }

    }
}

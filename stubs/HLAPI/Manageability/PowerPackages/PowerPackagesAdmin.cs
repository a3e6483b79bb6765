// Stand-in for the AMT High Level API (HLAPI): the active power package (AC or DC) is the device's
// AMT_GeneralSettings PowerPackage (AC when not set); the idle timeout is AMT_GeneralSettings IdleWakeTimeout.
using System;
using HLAPI.Device;
using Intel.Manageability.Exceptions;

namespace Intel.Manageability.PowerPackages
{
    internal class PowerPackagesAdmin : IPowerPackages
    {
        private const string SettingsClass = "AMT_GeneralSettings";
        private readonly AmtDevice _device;

        public PowerPackagesAdmin(AmtDevice device)
        {
            _device = device;
        }

        public LegacyPowerPackageDetails GetPowerPackage()
        {
            string active = _device.Get(SettingsClass, "PowerPackage") ?? SupportedGetPowerPackages.AC.ToString();
            if (!Enum.TryParse(active, out SupportedGetPowerPackages package))
                throw new PowerPackagesManageabilityException("Unknown power package " + active);
            uint.TryParse(_device.Get(SettingsClass, "IdleWakeTimeout"), out uint timeout);
            return new LegacyPowerPackageDetails(timeout, package);
        }

        public void SetPowerPackage(PowerPackageDetails details)
        {
            if (details == null || !Enum.IsDefined(typeof(SupportedSetPowerPackage), details.PowerPackage))
                throw new PowerPackagesManageabilityException("The power package is not supported by the platform");
            lock (_device.Sync)
            {
                _device.Set(SettingsClass, "PowerPackage", details.PowerPackage);
                _device.Set(SettingsClass, "IdleWakeTimeout", details.InactivityTimeout);
            }
        }
    }
}

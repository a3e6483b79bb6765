// Stand-in for the AMT High Level API (HLAPI): power packages are the device's
// AMT_SystemPowerScheme instances (SchemeGUID, Description, Active); the idle timeout is
// AMT_GeneralSettings IdleWakeTimeout.
using System.Linq;
using HLAPI.Device;
using Intel.Manageability.Exceptions;

namespace Intel.Manageability.PowerPackages
{
    internal class PowerPackagesAdmin : IPowerPackages
    {
        private const string SchemeClass = "AMT_SystemPowerScheme";
        private readonly AmtDevice _device;

        public PowerPackagesAdmin(AmtDevice device)
        {
            _device = device;
        }

        public LegacyPowerPackageDetails GetPowerPackage()
        {
            var active = _device.Find(SchemeClass).FirstOrDefault(s => s["Active"] == "true")
                ?? throw new ManageabilityException("No active power package");
            uint.TryParse(_device.Get("AMT_GeneralSettings", "IdleWakeTimeout"), out uint timeout);
            return new LegacyPowerPackageDetails(timeout, new SupportedSetPowerPackage(active["SchemeGUID"], active["Description"]));
        }

        public void SetPowerPackage(PowerPackageDetails details)
        {
            lock (_device.Sync)
            {
                var schemes = _device.Find(SchemeClass);
                if (details?.PowerPackage == null || !schemes.Any(s => s["SchemeGUID"] == details.PowerPackage.Guid))
                    throw new ManageabilityException("The power package is not supported by the platform");
                foreach (var s in schemes)
                    s["Active"] = s["SchemeGUID"] == details.PowerPackage.Guid ? "true" : "false";
                _device.Set("AMT_GeneralSettings", "IdleWakeTimeout", details.InactivityTimeout);
            }
        }
    }
}

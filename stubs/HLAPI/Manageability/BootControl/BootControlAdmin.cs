// Stand-in for the AMT High Level API (HLAPI): the next boot's settings are the device's
// AMT_BootSettingData (BootSource, BootSourceIndex, BootOptions, FirmwareVerbosity,
// ForcedProgressEvents); an option the BIOS does not support (AMT_BootCapabilities) is refused.
// The host's next boot uses them up; the BIOS's last status is IPS_BIOSLastStatus.
using System;
using HLAPI.Device;
using Intel.Manageability.Exceptions;
using Intel.Manageability.HardwareAssets;

namespace Intel.Manageability.BootControl
{
    internal class BootControlAdmin : IBootControl
    {
        public const string Settings = "AMT_BootSettingData";
        private readonly AmtDevice _device;

        public BootControlAdmin(AmtDevice device)
        {
            _device = device;
        }

        public BootCapabilities BootCapabilities => AssetReader.Read<BootCapabilities>(_device, "AMT_BootCapabilities");

        public void SetNextBoot(BootOptionsFlags options)
        {
            SetNextBoot(new BootSource(BootSourceEnum.NoForceEnum), options);
        }

        public void SetNextBoot(BootSource source, BootOptionsFlags options = BootOptionsFlags.None, FirmwareVerbosityEnum verbosity = FirmwareVerbosityEnum.Default)
        {
            var caps = BootCapabilities;
            Require(options, BootOptionsFlags.LockPowerButton, caps.LockPowerButton);
            Require(options, BootOptionsFlags.LockResetButton, caps.LockResetButton);
            Require(options, BootOptionsFlags.LockKeyboard, caps.LockKeyboard);
            Require(options, BootOptionsFlags.LockSleepButton, caps.LockSleepButton);
            Require(options, BootOptionsFlags.UserPasswordBypass, caps.UserPasswordBypass);
            Require(options, BootOptionsFlags.ForceProgressEvents, caps.ForceProgressEvents);
            Require(options, BootOptionsFlags.ConfigurationDataReset, caps.ConfigurationDataReset);
            Require(options, BootOptionsFlags.UseSafeMode, caps.SafeMode);
            Require(options, BootOptionsFlags.BiosSetup, caps.BiosSetup);
            Require(options, BootOptionsFlags.BiosPause, caps.BiosPause);
            bool sourceSupported = source == null || source.Source == BootSourceEnum.NoForceEnum
                || (source.Source == BootSourceEnum.ForcePXEBoot && caps.PXEBoot)
                || (source.Source == BootSourceEnum.ForceHardDriveBoot && caps.HardDriveBoot)
                || (source.Source == BootSourceEnum.ForceDiagnosticBoot && caps.DiagnosticsBoot)
                || (source.Source == BootSourceEnum.ForceCDDVDBoot && caps.CdOrDvdBoot)
                || ((source.Source == BootSourceEnum.IDERCD || source.Source == BootSourceEnum.IDERFloppy) && caps.IDER);
            if (!sourceSupported)
                throw new ManageabilityException("The platform does not support boot source " + source.Source);
            lock (_device.Sync)
            {
                _device.Set(Settings, "BootSource", source?.Source ?? BootSourceEnum.NoForceEnum);
                _device.Set(Settings, "BootSourceIndex", source?.Index ?? 0);
                _device.Set(Settings, "BootOptions", (int)(options & ~BootOptionsFlags.NoBoot));
                _device.Set(Settings, "FirmwareVerbosity", verbosity);
                _device.Set(Settings, "ForcedProgressEvents", (options & BootOptionsFlags.ForceProgressEvents) != 0);
            }
        }

        private static void Require(BootOptionsFlags options, BootOptionsFlags option, bool supported)
        {
            if ((options & option) != 0 && !supported)
                throw new ManageabilityException("The platform does not support boot option " + option);
        }

        public void GetCurrentSettings(ref BootOptionsFlags options)
        {
            int.TryParse(_device.Get(Settings, "BootOptions"), out int value);
            options = value == 0 ? BootOptionsFlags.NoBoot : (BootOptionsFlags)value;
        }

        public void ClearBootOptions()
        {
            SetNextBoot(new BootSource(BootSourceEnum.NoForceEnum));
        }

        public BiosLastStatus GetBiosLastStatus()
        {
            Enum.TryParse(_device.Get("IPS_BIOSLastStatus", "GeneralStatus"), out GeneralBIOSStatus general);
            Enum.TryParse(_device.Get("IPS_BIOSLastStatus", "DetailedErrorStatus"), out DetailedBIOSErrorStatus detailed);
            return new BiosLastStatus(general, detailed);
        }

        public void SetRSEPassword(string password)
        {
            if (string.IsNullOrEmpty(password) || password.Length > 32)
                throw new ManageabilityException("The remote secure erase password must be 1 to 32 characters");
            _device.Set(Settings, "RSEPassword", password);
        }
    }
}

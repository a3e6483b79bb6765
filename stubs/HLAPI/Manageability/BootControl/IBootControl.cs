// Stand-in for the AMT High Level API (HLAPI): the one-time boot settings of the next boot.
namespace Intel.Manageability.BootControl
{
    public interface IBootControl
    {
        BootCapabilities BootCapabilities { get; }
        void SetNextBoot(BootOptionsFlags options);
        void SetNextBoot(BootSource source, BootOptionsFlags options = BootOptionsFlags.None, FirmwareVerbosityEnum verbosity = FirmwareVerbosityEnum.Default);
        void GetCurrentSettings(ref BootOptionsFlags options);
        void ClearBootOptions();
        BiosLastStatus GetBiosLastStatus();
        void SetRSEPassword(string password);
    }
}

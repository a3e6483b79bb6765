// Stand-in for the AMT High Level API (HLAPI): why the last BIOS boot failed, if it did.
namespace Intel.Manageability.BootControl
{
    public enum DetailedBIOSErrorStatus
    {
        Success = 0,
        BootDeviceNotFound = 1,
        BootOptionNotSupported = 2,
        SecureBootFailure = 3
    }
}

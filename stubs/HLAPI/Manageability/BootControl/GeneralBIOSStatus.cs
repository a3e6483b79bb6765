// Stand-in for the AMT High Level API (HLAPI): how the last BIOS boot ended.
namespace Intel.Manageability.BootControl
{
    public enum GeneralBIOSStatus
    {
        Success = 0,
        InProgress = 1,
        NotUpdated = 2,
        Failed = 0xFFFF
    }
}

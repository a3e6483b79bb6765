// Stand-in for the AMT High Level API (HLAPI): how much the BIOS shows during the next boot.
namespace Intel.Manageability.BootControl
{
    public enum FirmwareVerbosityEnum
    {
        Default = -1,
        not_defined = Default,
        QuietVerbositySetup = 1,
        VerboseVerbositySetup = 2,
        ScreenBlankVerbositySetup = 3
    }
}

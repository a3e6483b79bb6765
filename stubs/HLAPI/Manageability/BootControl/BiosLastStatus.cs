// Stand-in for the AMT High Level API (HLAPI): the status the BIOS reported for its last boot.
namespace Intel.Manageability.BootControl
{
    public class BiosLastStatus
    {
        public BiosLastStatus(GeneralBIOSStatus generalStatus, DetailedBIOSErrorStatus detailedErrorStatus)
        {
            GeneralStatus = generalStatus;
            DetailedErrorStatus = detailedErrorStatus;
        }

        public GeneralBIOSStatus GeneralStatus { get; }
        public DetailedBIOSErrorStatus DetailedErrorStatus { get; }
    }
}

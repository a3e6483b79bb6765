// Stand-in for the AMT High Level API (HLAPI): what a user-initiated trigger allows; the four named
// after interface states are the firmware's AMT_UserInitiatedConnectionService EnabledState values
// (32768 none, 32769 BIOS, 32770 OS, 32771 both), the default leaves that state as it is.
namespace Intel.Manageability.RemoteAccess
{
    public enum UserInitiatedPermission : uint
    {
        SpecificRequestyRedirectionSessionTimedOut = 0,
        UserNotificationNotAllowed = 32768,
        KvmKeepAliveNotAllowed = 32769,
        RequireNotificationAlways = 32770,
        RequireConsentAlways = 32771
    }
}

// Stand-in for the AMT High Level API (HLAPI): the AMT's wireless settings.
namespace HLAPI.Wireless
{
    public interface IWirelessAdmin
    {
        WiFiLinkPolicy GetWiFiLinkPolicy();
        void SetWiFiLinkPolicy(WiFiLinkPolicy policy);
        void SetLinkPreferenceToMe(uint timeoutSeconds);
        void SetLinkPreferenceToHost();
        void GetProfiles(out System.Collections.Generic.List<Profile> profiles);
        void GetProfiles(out System.Collections.Generic.List<AdminProfile> profiles);
        Profile GetActiveProfile();
        void DeleteAdminProfile(string profileName);
    }
}

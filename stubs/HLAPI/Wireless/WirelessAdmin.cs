// Stand-in for the AMT High Level API (HLAPI): wireless settings kept in the device's
// AMT_WiFiPortConfigurationService (LinkPreference: 1 the AMT for LinkPreferenceTimeout seconds,
// 2 the host); the profiles are CIM_WiFiEndpointSettings instances (ElementName, SSID,
// AuthenticationMethod, EncryptionMethod, Priority, IsCurrent for the one connected).
using System;
using HLAPI.Device;
using Intel.Manageability.Exceptions;

namespace HLAPI.Wireless
{
    internal class WirelessAdmin : IWirelessAdmin
    {
        private const string Service = "AMT_WiFiPortConfigurationService";
        private const string Profiles = "CIM_WiFiEndpointSettings";
        private readonly AmtDevice _device;

        public WirelessAdmin(AmtDevice device)
        {
            _device = device;
        }

        public WiFiLinkPolicy GetWiFiLinkPolicy()
        {
            return int.TryParse(_device.Get(Service, "WiFiLinkPolicy"), out int v) ? (WiFiLinkPolicy)v : WiFiLinkPolicy.Disable;
        }

        public void SetWiFiLinkPolicy(WiFiLinkPolicy policy)
        {
            if (!Enum.IsDefined(typeof(WiFiLinkPolicy), policy))
                throw new ManageabilityException("Invalid link policy " + policy);
            if (_device.Find(Service).Count == 0)
                throw new ManageabilityException("The platform has no wireless interface");
            _device.Set(Service, "WiFiLinkPolicy", (int)policy);
        }

        public void SetLinkPreferenceToMe(uint timeoutSeconds)
        {
            SetLinkPreference(1, timeoutSeconds);
        }

        public void SetLinkPreferenceToHost()
        {
            SetLinkPreference(2, 0);
        }

        private void SetLinkPreference(int preference, uint timeoutSeconds)
        {
            if (_device.Find(Service).Count == 0)
                throw new ManageabilityException("The platform has no wireless interface");
            _device.Set(Service, "LinkPreference", preference);
            _device.Set(Service, "LinkPreferenceTimeout", timeoutSeconds);
        }

        public void GetProfiles(out System.Collections.Generic.List<Profile> profiles)
        {
            profiles = _device.Find(Profiles).ConvertAll(p => new Profile { ProfileName = p["ElementName"] });
        }

        /// <summary>
        /// The profiles with their network (SSID), authentication, encryption and priority (1 is
        /// the primary profile).
        /// </summary>
        public void GetProfiles(out System.Collections.Generic.List<AdminProfile> profiles)
        {
            profiles = _device.Find(Profiles).ConvertAll(p => new AdminProfile
            {
                ProfileName = p["ElementName"],
                SSID = p["SSID"],
                AuthenticationMethod = (AuthenticationMethod)int.Parse(p["AuthenticationMethod"] ?? "1"),
                EncryptionMethod = (EncryptionMethod)int.Parse(p["EncryptionMethod"] ?? "1"),
                IsPrimary = p["Priority"] == "1"
            });
        }

        /// <summary>
        /// The profile the AMT is connected with (IsCurrent), or null when it is connected with none.
        /// </summary>
        public Profile GetActiveProfile()
        {
            GetProfiles(out System.Collections.Generic.List<AdminProfile> profiles);
            return profiles.Find(p => _device.Find(Profiles, new[] { new CimSelector("ElementName", p.ProfileName) })[0]["IsCurrent"] == "true");
        }

        public void DeleteAdminProfile(string profileName)
        {
            if (_device.Remove(new CimReference(Profiles, new[] { new CimSelector("ElementName", profileName) })) == 0)
                throw new ManageabilityException("No wireless profile " + profileName);
        }
    }
}

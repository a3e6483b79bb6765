// Stand-in for the AMT High Level API (HLAPI): the user consent settings (timeouts in seconds).
namespace Intel.Manageability.UserConsent
{
    public class UserConsentSettings
    {
        public FeaturesRequiringConsent FeaturesRequiringConsent { get; set; }
        public uint DisplayTimeout { get; set; }
        public uint SessionTimeout { get; set; }
    }
}

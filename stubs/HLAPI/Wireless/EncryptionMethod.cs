// Stand-in for the AMT High Level API (HLAPI): how a wireless profile encrypts (the values of
// CIM_WiFiEndpointSettings.EncryptionMethod).
namespace HLAPI.Wireless
{
    public enum EncryptionMethod
    {
        Other = 1,
        WEP = 2,
        TKIP = 3,
        CCMP = 4,
        None = 5
    }
}

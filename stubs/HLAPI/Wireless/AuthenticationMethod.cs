// Stand-in for the AMT High Level API (HLAPI): how a wireless profile authenticates (the values
// of CIM_WiFiEndpointSettings.AuthenticationMethod).
namespace HLAPI.Wireless
{
    public enum AuthenticationMethod
    {
        Other = 1,
        OpenSystem = 2,
        SharedKey = 3,
        WPA_PSK = 4,
        WPA_IEEE8021x = 5,
        WPA2_PSK = 6,
        WPA2_IEEE8021x = 7
    }
}

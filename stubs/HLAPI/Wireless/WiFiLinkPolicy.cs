// Stand-in for the AMT High Level API (HLAPI): who controls the wireless link (the AMT or the host
// OS) and when it is available to the AMT.
namespace HLAPI.Wireless
{
    public enum WiFiLinkPolicy
    {
        Disable = 0,
        LP2 = 2,
        LP3 = 3,
        WifiLinkPolicyLinkAvailableInS0 = 4,
        WifiLinkPolicyUnmanageLinkAvailableInS0 = 5
    }
}

using System.Net;

namespace Utils
{
    /// <summary>
    /// Checks on IP address strings.
    /// </summary>
    public static class IPUtility
    {
        /// <summary>True when the text is not an IPv4 or IPv6 address.</summary>
        public static bool IsInvalidIPAddress(string ip)
        {
            IPAddress address;
            return string.IsNullOrWhiteSpace(ip) || !IPAddress.TryParse(ip.Trim(), out address);
        }
    }
}

// Stand-in for the AMT High Level API (HLAPI): the IPv6 addresses of the wired interface.
using System.Collections.Generic;

namespace Intel.Manageability.NetworkAdmin
{
    public class WiredIPv6Settings
    {
        public List<AddressInfo> CurrentAddressInfo { get; set; } = new List<AddressInfo>();
    }
}

using System.Collections.Generic;

namespace PIPSS.PSSForms
{
    ///<summary>
    /// Asks which PCIe port the Intel PHY is attached to, out of the ports of the platform (LPH):
    /// Answers holds the index of the port, or -1.
    ///</summary>
    public class GBEPCIePortSelect : PSSForm
    {
        public GBEPCIePortSelect(string title, string lph) : base(title, "What PCIe* port is the Intel® PHY attached?", Ports(lph))
        {
        }

        private static List<string> Ports(string lph)
        {
            switch (lph)
            {
                case "CML-V": return new List<string> { "Port 4", "Port 5", "Port 9", "Port 12", "Port 13" };
                case "ICL-LP":
                case "CNL-LP": return new List<string> { "Port 7", "Port 8", "Port 9", "Port 13", "Port 14" };
                case "TGL-LP": return new List<string> { "Port 7", "Port 8", "Port 9" };
                case "H": return new List<string> { "Port 4", "Port 5", "Port 9", "Port 12", "Port 13", "Reserved" };
                case "CFL-H": return new List<string> { "Port 5", "Port 9", "Port 12", "Port 13" };
                case "Purley": return new List<string> { "Port 3", "Port 4", "Port 5", "Port 8", "Port 11", "Reserved" };
                default: return new List<string> { "Port 3", "Port 4", "Port 5", "Port 9", "Port 10", "Reserved" };
            }
        }
    }
}

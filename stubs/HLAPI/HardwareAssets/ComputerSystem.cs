// Stand-in for the AMT High Level API (HLAPI): the computer-system asset that the firmware reports.
using System;

namespace Intel.Manageability.HardwareAssets
{
    public class ComputerSystem
    {
        public string Manufacturer { get; set; }
        public string Product { get; set; }
        public string Version { get; set; }
        public string SerialNumber { get; set; }
        public Guid UUID { get; set; }
    }
}

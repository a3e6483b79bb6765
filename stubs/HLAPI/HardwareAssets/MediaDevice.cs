// Stand-in for the AMT High Level API (HLAPI): a media device asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class MediaDevice
    {
        public class MediaCapabilities
        {
            public bool Unknown { get; set; }
            public bool Other { get; set; }
            public bool Sequential_Access { get; set; }
            public bool Random_Access { get; set; }
            public bool Writable { get; set; }
            public bool Encryption { get; set; }
            public bool Compression { get; set; }
            public bool Removable_Media { get; set; }
            public bool Manual_Cleaning { get; set; }
            public bool Automatic_Cleaning { get; set; }
            public bool SMART_Notification { get; set; }
            public bool Dual_Sided_Media { get; set; }
            public bool Predismount_Eject_Not_Required { get; set; }
        }

        public ulong MaxMediaSize { get; set; }
        public MediaCapabilities Capabilities { get; set; }
    }
}

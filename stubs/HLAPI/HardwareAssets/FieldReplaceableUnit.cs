// Stand-in for the AMT High Level API (HLAPI): a field-replaceable unit asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class FieldReplaceableUnit
    {
        public ushort ProtocolSupported { get; set; }
        public ushort VendorID { get; set; }
        public ushort DeviceID { get; set; }
        public byte RevisionID { get; set; }
        public byte ProgIf { get; set; }
        public byte Subclass { get; set; }
        public byte ClassCode { get; set; }
        public ushort SubvendorID { get; set; }
        public ushort SubsystemID { get; set; }
        public uint DeviceLocation { get; set; }
    }
}

using System.Collections.Generic;

namespace UtilsICC.ICC
{
    /// <summary>
    /// The chipset init (MPHY) table: its header, the group table (group id and first entry, in hex) and the
    /// entries (IOSF sideband address and value, in hex).
    /// </summary>
    public class ChipsetInitSettings
    {
        public ushort CRC { get; set; }

        public byte Version { get; set; }

        public byte Product { get; set; }

        public byte Stepping { get; set; }

        public ushort Length { get; set; }

        public List<string> GroupTable { get; } = new List<string>();

        public List<string> Entries { get; } = new List<string>();
    }
}

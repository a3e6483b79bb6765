using System;
using System.Linq;
using System.Text;

namespace UtilsICC.ICCSDK
{
    /// <summary>
    /// Reads Length bytes of the MPHY (chipset init) table from Offset into Buffer; BytesRead and
    /// MPHYTableSize give what was read and the table's size.
    /// </summary>
    public class GetMPHYSettings : ICCBaseClass
    {
        public uint Length { get; set; }

        public uint Offset { get; set; }

        public byte[] Buffer { get; set; }

        public uint BytesRead { get; set; }

        public uint MPHYTableSize { get; private set; }

        public override void RunICCSDKCommand()
        {
            uint bytesRead = 0, tableSize = 0;
            if (Buffer == null || Buffer.Length < Length)
                Buffer = new byte[Length];
            SetResult(ICCWrapper.IccLibGetMphySettingsWrapper(Length, (int)Offset, Buffer, ref bytesRead, ref tableSize));
            BytesRead = bytesRead;
            MPHYTableSize = tableSize;
        }

        /// <summary>The first length bytes read, in hex, bytesPerLine to a line; null before a read.</summary>
        public string PrintBuffer(int length, int bytesPerLine)
        {
            if (Buffer == null)
                return null;
            var text = new StringBuilder();
            byte[] read = Buffer.Take(Math.Min(length, (int)BytesRead)).ToArray();
            for (int i = 0; i < read.Length; i += Math.Max(bytesPerLine, 1))
                text.AppendLine(BitConverter.ToString(read, i, Math.Min(Math.Max(bytesPerLine, 1), read.Length - i)).Replace("-", " "));
            return text.ToString();
        }
    }
}

// Stand-in for the PCH SPI controller and its flash part: the controller registers are physical
// memory at SPIBAR; writing FGO (HSFC) or SCGO (SSFC) runs the flash cycle at once on the flash
// image held here, and the status bits that the hardware clears by writing 1 behave so. The flash part also answers its
// JEDEC ID and its SFDP (serial flash discoverable parameters) table.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace NALWIN
{
    internal static class SpiController
    {
        private const int PageSize = 0x1000;
        private const uint HSFS = 0x04, HSFC = 0x06, FADDR = 0x08, FDATA = 0x10, SSFS = 0x90, OPMENU = 0x98;
        private static readonly Dictionary<uint, byte[]> Flash = new Dictionary<uint, byte[]>();
        private static ulong _base;
        private static uint _jedecId;
        private static byte[] _sfdp = new byte[0];

        /// <summary>Image lines: "spi BASE", "jedec ID" (manufacturer first), "sfdp BYTES" (the table from address 0), "flash OFFSET BYTES".</summary>
        internal static void Configure(string kind, string[] fields, IEnumerable<byte> bytes)
        {
            switch (kind)
            {
                case "spi": _base = ulong.Parse(fields[1], NumberStyles.HexNumber); break;
                case "jedec": _jedecId = uint.Parse(fields[1], NumberStyles.HexNumber); break;
                case "sfdp": _sfdp = System.Linq.Enumerable.ToArray(bytes); break;
                default:
                    uint offset = uint.Parse(fields[1], NumberStyles.HexNumber);
                    foreach (byte b in bytes) WriteFlash(offset++, b);
                    break;
            }
        }

        /// <summary>The byte to store for a write: status bits that clear on writing 1 are cleared, not set.</summary>
        internal static byte Store(ulong address, byte old, byte value)
        {
            if (_base == 0) return value;
            if (address == _base + HSFS) return (byte)(old & ~(value & 0x07));
            if (address == _base + HSFS + 1) return old;
            if (address == _base + SSFS) return (byte)((old & ~(value & 0x1C)) & ~0x01 | (old & 0x01));
            return value;
        }

        /// <summary>Runs the cycle that a completed register write started.</summary>
        internal static void AfterWrite(ulong address, uint length)
        {
            if (_base == 0) return;
            if (address <= _base + HSFC && _base + HSFC < address + length && (Platform.ReadMemory(_base + HSFC) & 0x01) != 0)
            {
                HardwareCycle();
            }
            if (address <= _base + SSFS + 1 && _base + SSFS + 1 < address + length && (Platform.ReadMemory(_base + SSFS + 1) & 0x02) != 0)
            {
                SoftwareCycle();
            }
        }

        private static void HardwareCycle()
        {
            byte hsfc = Platform.ReadMemory(_base + HSFC);
            uint count = (uint)(Platform.ReadMemory(_base + HSFC + 1) & 0x3F) + 1;
            uint address = Register(_base + FADDR) & 0x07FFFFFF;
            bool ok = Transfer((hsfc >> 1) & 0xF, address, count);
            Platform.WriteRawMemory(_base + HSFC, (byte)(hsfc & ~0x01));
            Platform.WriteRawMemory(_base + HSFS, (byte)(Platform.ReadMemory(_base + HSFS) | (ok ? 0x01 : 0x02)));
        }

        private static void SoftwareCycle()
        {
            byte control = Platform.ReadMemory(_base + SSFS + 1);
            byte opcode = Platform.ReadMemory(_base + OPMENU + (uint)((control >> 4) & 0x7));
            byte data = Platform.ReadMemory(_base + SSFS + 2);
            uint count = (data & 0x40) != 0 ? (uint)(data & 0x3F) + 1 : 0;
            uint address = Register(_base + FADDR) & 0x07FFFFFF;
            bool ok;
            switch (opcode)
            {
                case 0x03: ok = Transfer(0, address, count); break;
                case 0x02: ok = Transfer(2, address, count); break;
                case 0x20: ok = Transfer(3, address, count); break;
                case 0x06: ok = true; break;
                case 0x05: Platform.WriteRawMemory(_base + FDATA, 0); ok = true; break;
                case 0x9F:
                    for (int i = 0; i < 3; i++) Platform.WriteRawMemory(_base + FDATA + (uint)i, (byte)(_jedecId >> (16 - 8 * i)));
                    ok = true;
                    break;
                default: ok = false; break;
            }
            Platform.WriteRawMemory(_base + SSFS + 1, (byte)(control & ~0x02));
            Platform.WriteRawMemory(_base + SSFS, (byte)(Platform.ReadMemory(_base + SSFS) | (ok ? 0x04 : 0x08)));
        }

        /// <summary>Cycle 0 reads into FDATA, 2 programs from FDATA (bits only go from 1 to 0), 3 erases the 4 KB block,
        /// 5 reads the SFDP table and 6 the JEDEC ID into FDATA.</summary>
        private static bool Transfer(int cycle, uint address, uint count)
        {
            switch (cycle)
            {
                case 0:
                    for (uint i = 0; i < count; i++) Platform.WriteRawMemory(_base + FDATA + i, ReadFlash(address + i));
                    return true;
                case 2:
                    for (uint i = 0; i < count; i++) WriteFlash(address + i, (byte)(ReadFlash(address + i) & Platform.ReadMemory(_base + FDATA + i)));
                    return true;
                case 3:
                    for (uint i = 0; i < PageSize; i++) WriteFlash((address & ~(uint)(PageSize - 1)) + i, 0xFF);
                    return true;
                case 5:
                    for (uint i = 0; i < count; i++) Platform.WriteRawMemory(_base + FDATA + i, address + i < _sfdp.Length ? _sfdp[address + i] : (byte)0xFF);
                    return true;
                case 6:
                    for (uint i = 0; i < count; i++) Platform.WriteRawMemory(_base + FDATA + i, i < 3 ? (byte)(_jedecId >> (16 - 8 * (int)i)) : (byte)0xFF);
                    return true;
                default:
                    return false;
            }
        }

        private static uint Register(ulong address)
        {
            uint value = 0;
            for (int i = 3; i >= 0; i--) value = (value << 8) | Platform.ReadMemory(address + (uint)i);
            return value;
        }

        private static byte ReadFlash(uint offset)
        {
            byte[] page;
            return Flash.TryGetValue(offset / PageSize, out page) ? page[offset % PageSize] : (byte)0xFF;
        }

        private static void WriteFlash(uint offset, byte value)
        {
            byte[] page;
            if (!Flash.TryGetValue(offset / PageSize, out page))
            {
                Flash[offset / PageSize] = page = new byte[PageSize];
                for (int i = 0; i < PageSize; i++) page[i] = 0xFF;
            }
            page[offset % PageSize] = value;
        }
    }
}

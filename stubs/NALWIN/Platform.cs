// Stand-in for the NAL hardware-access driver: the platform it reaches (physical memory, PCI configuration
// space, I/O ports; the SPI controller and flash are in SpiController) is held here as byte arrays, seeded from the image file platform.img beside this
// assembly (or the file named by NALWIN_IMAGE), so that what is written reads back. The PCIe memory-mapped configuration window
// (ECAM: bus << 20 | device << 15 | function << 12 from its base) reaches the same configuration space.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace NALWIN
{
    internal static class Platform
    {
        private const int PageSize = 0x1000;
        private static readonly object Sync = new object();
        private static Dictionary<ulong, byte[]> _pages;
        private static SortedDictionary<uint, byte[]> _pci;
        private static Dictionary<uint, byte> _ports;
        private static ulong _ecam;

        /// <summary>PCI functions present, keyed bus &lt;&lt; 16 | device &lt;&lt; 8 | function, each 4 KB of config space.</summary>
        internal static SortedDictionary<uint, byte[]> Pci { get { Load(); return _pci; } }

        internal static uint PciKey(uint bus, uint device, uint function) { return (bus << 16) | (device << 8) | function; }

        internal static byte ReadMemory(ulong address)
        {
            Load();
            lock (Sync)
            {
                byte[] page;
                if (Ecam(address, out page)) return page == null ? (byte)0xFF : page[address % PageSize];
                return _pages.TryGetValue(address / PageSize, out page) ? page[address % PageSize] : (byte)0;
            }
        }

        /// <summary>A write by the host: device registers mapped there may treat it specially.</summary>
        internal static void WriteMemory(ulong address, byte value)
        {
            Load();
            lock (Sync) { WriteRawMemory(address, SpiController.Store(address, ReadMemory(address), value)); }
        }

        /// <summary>Stores the byte as it is.</summary>
        internal static void WriteRawMemory(ulong address, byte value)
        {
            Load();
            lock (Sync)
            {
                byte[] page;
                if (Ecam(address, out page))
                {
                    if (page != null) page[address % PageSize] = value;
                    return;
                }
                if (!_pages.TryGetValue(address / PageSize, out page))
                {
                    _pages[address / PageSize] = page = new byte[PageSize];
                }
                page[address % PageSize] = value;
            }
        }

        /// <summary>Whether the address is in the ECAM window; config is that function's space, or null when it is absent.</summary>
        private static bool Ecam(ulong address, out byte[] config)
        {
            config = null;
            if (_ecam == 0 || address < _ecam || address >= _ecam + 0x10000000) return false;
            uint offset = (uint)(address - _ecam);
            _pci.TryGetValue(PciKey(offset >> 20, (offset >> 15) & 0x1F, (offset >> 12) & 0x7), out config);
            return true;
        }

        internal static byte ReadPort(uint port)
        {
            Load();
            lock (Sync)
            {
                byte value;
                return _ports.TryGetValue(port, out value) ? value : (byte)0xFF;
            }
        }

        internal static void WritePort(uint port, byte value)
        {
            Load();
            lock (Sync) { _ports[port] = value; }
        }

        /// <summary>
        /// Image lines: "mem ADDR BYTES", "pci BUS:DEV:FN OFFSET BYTES", "ecam BASE", "io PORT BYTES", and the SPI
        /// lines of SpiController (hex numbers, bytes as hex pairs); '#' starts a comment.
        /// </summary>
        private static void Load()
        {
            lock (Sync)
            {
                if (_pages != null) return;
                _pages = new Dictionary<ulong, byte[]>();
                _pci = new SortedDictionary<uint, byte[]>();
                _ports = new Dictionary<uint, byte>();
                string path = Environment.GetEnvironmentVariable("NALWIN_IMAGE");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetDirectoryName(typeof(Platform).Assembly.Location), "platform.img");
                }
                if (!File.Exists(path)) return;
                foreach (string raw in File.ReadAllLines(path))
                {
                    string line = raw.Split('#')[0].Trim();
                    if (line.Length == 0) continue;
                    string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    switch (f[0])
                    {
                        case "mem":
                            ulong address = ulong.Parse(f[1], NumberStyles.HexNumber);
                            foreach (byte b in Bytes(f, 2)) WriteRawMemory(address++, b);
                            break;
                        case "pci":
                            uint[] bdf = f[1].Split(':').Select(s => uint.Parse(s, NumberStyles.HexNumber)).ToArray();
                            uint key = PciKey(bdf[0], bdf[1], bdf[2]);
                            byte[] config;
                            if (!_pci.TryGetValue(key, out config)) _pci[key] = config = new byte[PageSize];
                            int offset = int.Parse(f[2], NumberStyles.HexNumber);
                            foreach (byte b in Bytes(f, 3)) config[offset++] = b;
                            break;
                        case "ecam":
                            _ecam = ulong.Parse(f[1], NumberStyles.HexNumber);
                            break;
                        case "spi":
                        case "jedec":
                        case "sfdp":
                        case "flash":
                            SpiController.Configure(f[0], f, Bytes(f, f[0] == "sfdp" ? 1 : 2));
                            break;
                        case "cpuid":
                            break;                  // read by the processor stand-in (stubs/ProcessorInterface)
                        case "io":
                            uint port = uint.Parse(f[1], NumberStyles.HexNumber);
                            foreach (byte b in Bytes(f, 2)) _ports[port++] = b;
                            break;
                        default:
                            throw new InvalidDataException("Unknown platform image line: " + raw);
                    }
                }
            }
        }

        private static IEnumerable<byte> Bytes(string[] fields, int start)
        {
            for (int i = start; i < fields.Length; i++)
            {
                for (int j = 0; j + 1 < fields[i].Length; j += 2)
                {
                    yield return byte.Parse(fields[i].Substring(j, 2), NumberStyles.HexNumber);
                }
            }
        }
    }
}

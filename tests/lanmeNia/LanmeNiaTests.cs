using System;
using System.Collections;
using System.IO;
using System.Linq;
using Intel.Manageability.HardwareAssets;
using lanmeNia;
using Xunit;
using static lanmeNia.BiosTables;
using static Tests.PIBiosTables.PIBiosTablesTests;

namespace Tests.LanmeNia
{
    // BIOS table parsing, from bin files and from physical memory, and the SPI flash information, against the
    // NAL stand-in's platform image (SMBIOS entry point and structures, ASF! table, PCI and SPI controller state).
    [Collection("Platform")]
    public class LanmeNiaTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "lanmeNia-" + Guid.NewGuid().ToString("N"));

        public LanmeNiaTests()
        {
            Directory.CreateDirectory(_dir);
            NalwinWrapper.Initialize();
        }

        public void Dispose()
        {
            NalwinWrapper.Exit();
            Directory.Delete(_dir, true);
        }

        /// <summary>The SMBIOS structure table bytes, as the entry point in physical memory gives them.</summary>
        private static byte[] SmbiosStructures()
        {
            var entry = new SMBIOS_ENTRY_POINT(GetSmbiosEntryPointAddress(), (uint)System.Runtime.InteropServices.Marshal.SizeOf(new SMBIOS_ENTRY_POINT()));
            return Utility.ConvertPhysicalMemoryToByteArray(entry._entry.StructureTableAddress, entry._entry.StructureTableLength);
        }

        private string Write(string name, byte[] data)
        {
            string path = Path.Combine(_dir, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        [Fact]
        public void SmbiosTablesParseFromBinFile()
        {
            string bin = Write("smbios.bin", SmbiosStructures());

            ArrayList systems = GetSmbiosTables(SMBIOS_TABLE_TYPE.SYSTEM_INFORMATION, bin, SMBIOSTableFactory.Factory);
            var system = (SMBIOS_SYSTEM_INFORMATION)systems[0];
            string[] strings = GetSmbiosTableTextStrings(system, system._tableData.Header.Length);
            Assert.Equal("Platform Test System", GetSmbiosTableTextString(strings, system._tableData.ProductName));

            ArrayList vpro = GetSmbiosTables(SMBIOS_TABLE_TYPE.INTEL_VPRO, bin, SMBIOSTableFactory.Factory);
            Assert.Equal(0x3Fu, ((SMBIOS_INTEL_VPRO)vpro[GetVproSpecificTableIndex(vpro)])._tableData.CPUCapabilities);
        }

        [Fact]
        public void BaseBoardContainedObjectHandlesPrintAsTwoByteHandles()
        {
            // The base board lists the processor (handle 0004h) and the memory device (0011h) as
            // contained objects: the count at 0Eh, then one word per handle after the 15 fixed bytes.
            byte[] data = SmbiosStructures();
            int at = Find(data, 2);
            data[at + 1] = 0x13;
            data[at + 0x0E] = 2;
            data = data.Take(at + 0x0F).Concat(new byte[] { 0x04, 0x00, 0x11, 0x00 }).Concat(data.Skip(at + 0x0F)).ToArray();
            string bin = Write("smbios.bin", data);

            var board = (SMBIOS_BASE_BOARD_INFORMATION)GetSmbiosTables(SMBIOS_TABLE_TYPE.BASE_BOARD_INFORMATION, bin, SMBIOSTableFactory.Factory)[0];
            Assert.Contains("Contained Object Handles           : 0x0004, 0x0011\n", board.ToString());
        }

        [Fact]
        public void RegisteredMemoryDeviceShowsItsTypeDetailFlag()
        {
            // Type Detail (13h) of the memory device: synchronous (bit 7) and registered (bit 13).
            byte[] data = SmbiosStructures();
            data[Find(data, 17) + 0x14] = 0x20;
            string bin = Write("smbios.bin", data);

            string text = GetSmbiosTables(SMBIOS_TABLE_TYPE.MEMORY_DEVICE, bin, SMBIOSTableFactory.Factory)[0].ToString();
            Assert.Contains("Type Detail                        : 0x2080\n", text);
            Assert.Contains("   Bit 13    : True   - Registered\n", text);
            Assert.Contains("   Bit 14    : False  - Unbuffered\n", text);
            Assert.DoesNotContain("Value not set to 0", text);
        }

        [Fact]
        public void SmbiosStructureWithZeroLengthIsRejected()
        {
            byte[] data = SmbiosStructures();
            data[1] = 0;
            string bin = Write("broken.bin", data);
            var e = Assert.ThrowsAny<StatusCodeException>(() => GetSmbiosTables(SMBIOS_TABLE_TYPE.INTEL_VPRO, bin, SMBIOSTableFactory.Factory));
            Assert.Contains("invalid Length field value of zero", e.Message + e.ToString());
        }

        [Fact]
        public void AsfRecordParsesFromBinFileAsFromMemory()
        {
            uint address = GetAcpiTableAddress(ASF_SIGNATURE);
            uint length = BitConverter.ToUInt32(Utility.ConvertPhysicalMemoryToByteArray(address + 4, 4), 0);
            string bin = Write("asf.bin", BitConverter.GetBytes(length).Concat(Utility.ConvertPhysicalMemoryToByteArray(address, length)).ToArray());

            var fromFile = (ASF_RMCP)GetAsfInfoRecord(ASF_RECORD_TYPE.ASF_RMCP, bin);
            var fromMemory = (ASF_RMCP)GetAsfInfoRecord(ASF_RECORD_TYPE.ASF_RMCP);
            Assert.Equal(0x157u, fromFile._tableData.RMCPIANA);
            Assert.Equal(fromMemory._tableData.RemoteControlCapabilities, fromFile._tableData.RemoteControlCapabilities);
        }

        [Fact]
        public void AsfBinFileShorterThanItsLengthIsRejected()
        {
            uint address = GetAcpiTableAddress(ASF_SIGNATURE);
            string bin = Write("short.bin", BitConverter.GetBytes(200u).Concat(Utility.ConvertPhysicalMemoryToByteArray(address, 100)).ToArray());
            var e = Assert.ThrowsAny<StatusCodeException>(() => GetAsfInfoRecord(ASF_RECORD_TYPE.ASF_INFO, bin));
            Assert.Contains("is not valid for the binary file", e.ToString());
        }

        [Fact]
        public void BiosAssetMismatchIsCountedPerField()
        {
            var smbios = (SMBIOS_BIOS_INFORMATION)GetSmbiosTables(SMBIOS_TABLE_TYPE.BIOS_INFORMATION, SMBIOSTableFactory.Factory)[0];
            var asset = new BIOSInfo
            {
                Vendor = "Intel Corp.", Version = "PLATFORM.86B.0042.2026", ReleaseDate = "01/15/2026",
                PCI = true, BIOS_upgradeable = true, BIOS_shadowing_allowed = true, CD_Boot = true, Selectable_boot = true,
                BIOS_ROM_socketed = true, EDD_spec = true
            };
            int bad;
            asset.AssetValidation(smbios, out bad);
            Assert.Equal(0, bad);

            asset.Vendor = "Other Vendor";
            asset.ISA = true;
            var results = asset.AssetValidation(smbios, out bad);
            Assert.Equal(2, bad);
            Assert.Equal(new[] { "Vendor", "ISA" }, results.Where(r => !r.Valid).Select(r => r.FieldName));
        }

        [Fact]
        public void SpiFlashInfoComesFromTheDescriptorOverTheSpiController()
        {
            var info = PlatformInformation.GetPlatformPchSpiFlashInfo(PlatformGeneration.SKYLAKE, new PlatformInformation.SPI_FLASH_MANUF_SPEC[0]);
            Assert.Equal(1u, info.SpiFlashCount);
            Assert.Equal(16u * 1024 * 1024, info.SpiFlashSizes[0]);
        }
    }
}

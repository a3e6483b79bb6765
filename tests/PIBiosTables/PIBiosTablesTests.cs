using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Intel.PeTS.TDK;
using lanmeNia;
using Utils.ResultsLog;
using Xunit;
using static lanmeNia.BiosTables;

namespace Tests.PIBiosTables
{
    // The SMBIOS table steps as a package runs them: SMBIOSGeneration writes the bin file from the raw table
    // bytes (WMI's decimal lines, here read from the NAL stand-in's physical memory), then the checks read it.
    [Collection("Platform")]
    public class PIBiosTablesTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "PIBiosTables-" + Guid.NewGuid().ToString("N"));

        public PIBiosTablesTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private static bool Run(string name, out RecordsLogger log, params (string, object)[] properties)
        {
            return PIMeBios.PIMeBiosTests.Run(typeof(global::PIBiosTables.BiosTablesUI1), name, out log, properties);
        }

        private static string Text(RecordsLogger log)
        {
            return string.Join("\n", log.Records.Select(r => r.Action + " " + r.Result));
        }

        /// <summary>The SMBIOS structure table as WMI gives it: one decimal byte value a line; change edits it first.</summary>
        internal static string WmiOutput(Action<byte[]> change = null)
        {
            NalwinWrapper.Initialize();
            try
            {
                var entry = new SMBIOS_ENTRY_POINT(GetSmbiosEntryPointAddress(), (uint)Marshal.SizeOf(new SMBIOS_ENTRY_POINT()));
                byte[] table = Utility.ConvertPhysicalMemoryToByteArray(entry._entry.StructureTableAddress, entry._entry.StructureTableLength);
                change?.Invoke(table);
                return string.Join(Environment.NewLine, table.Select(b => b.ToString()));
            }
            finally
            {
                NalwinWrapper.Exit();
            }
        }

        private string Generate(string wmiOutput)
        {
            RecordsLogger log;
            Assert.True(Run("SMBIOSGeneration", out log, ("FilePath", _dir), ("FileName", "smbios.bin"), ("WMIOutput", wmiOutput)), Text(log));
            return Path.Combine(_dir, "smbios.bin");
        }

        internal static int Find(byte[] table, byte type)
        {
            for (int i = 0; ; )
            {
                if (table[i] == type) return i;
                i += table[i + 1];
                while (table[i] != 0 || table[i + 1] != 0) i++;
                i += 2;
            }
        }

        [Fact]
        public void MissingMemoryArrayMappedAddressTableIsNamed()
        {
            string bin = Generate(WmiOutput(t => t[Find(t, 19)] = 0x7E));
            RecordsLogger log;
            Assert.False(Run("VerifySMBiosTablesExistence", out log, ("SmbiosBinFileName", bin), ("TestContext", new TestContext { TestLogDirectory = "" })));
            Assert.Contains(log.Records, r => r.Result == "FAIL: Missing Tables: 19");
        }

        [Fact]
        public void AsfTableWithAsfDisabledFailsOnAttributes()
        {
            string bin = Generate(WmiOutput(t => t[Find(t, 0x81) + 7] = 0));
            RecordsLogger log;
            Assert.False(Run("VerifyASFTableExistence", out log, ("SmbiosBinName", bin)));
            Assert.Contains(log.Records, r => r.Result.StartsWith("Failure") && r.Result.Contains("Attributes"));
        }

        [Fact]
        public void GenerationWithoutWmiOutputFails()
        {
            RecordsLogger log;
            Assert.False(Run("SMBIOSGeneration", out log, ("FilePath", _dir), ("FileName", "smbios.bin"), ("WMIOutput", "")));
            Assert.False(File.Exists(Path.Combine(_dir, "smbios.bin")));
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using lanmeNia;
using Utils.ResultsLog;
using Xunit;

namespace Tests.PIVtd
{
    // The VT steps as the runner runs them, against the CPUID stand-in (cpuid lines of platform.img) and the
    // SMBIOS type 131 table in the NAL stand-in's physical memory.
    [Collection("Platform")]
    public class PIVtdTests
    {
        private static bool Run(string name, out RecordsLogger log)
        {
            return PIMeBios.PIMeBiosTests.Run(typeof(global::PIVtd.VerifyVtCapableCpu), name, out log);
        }

        /// <summary>Runs body with one byte of the type 131 table changed (offset from the table start), then puts it back.</summary>
        private static void WithVproTableByte(uint offset, Func<byte, byte> change, Action body)
        {
            NalwinWrapper.Initialize();
            IntPtr buffer = Marshal.AllocHGlobal(1);
            try
            {
                uint entry = BiosTables.GetSmbiosEntryPointAddress();
                uint table = BitConverter.ToUInt32(Utility.ConvertPhysicalMemoryToByteArray(entry + 0x18, 4), 0);
                byte[] tables = Utility.ConvertPhysicalMemoryToByteArray(table, 0x400);
                int start = Enumerable.Range(0, tables.Length - 4).First(i => tables[i] == 0x83 && tables[i + 1] == 0x40 && tables[i + 2] == 0x83);
                ulong address = table + (uint)start + offset;
                byte saved = tables[start + offset];
                Marshal.WriteByte(buffer, change(saved));
                KernelMemorySpace.WriteProtectedPhysicalMemory(buffer, address, 1);
                try
                {
                    body();
                }
                finally
                {
                    Marshal.WriteByte(buffer, saved);
                    KernelMemorySpace.WriteProtectedPhysicalMemory(buffer, address, 1);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
                NalwinWrapper.Exit();
            }
        }


        [Fact]
        public void CpuWithoutVmxIsNotVtCapable()
        {
            string image = Path.Combine(Path.GetDirectoryName(typeof(NalwinWrapper).Assembly.Location), "platform.img");
            string copy = Path.GetTempFileName();
            File.WriteAllLines(copy, File.ReadAllLines(image).Select(l => l.StartsWith("cpuid 1 ") ? "cpuid 1 906A3 100800 7FFAFBDF BFEBFBFF" : l));
            Environment.SetEnvironmentVariable("NALWIN_IMAGE", copy);
            try
            {
                RecordsLogger log;
                Assert.False(Run("VerifyVtCapableCpu", out log));
                Assert.Contains(log.Records, r => r.Result.StartsWith("0 (Fail"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("NALWIN_IMAGE", null);
                File.Delete(copy);
            }
        }


        [Fact]
        public void VmxCapableButNotEnabledFails()
        {
            RecordsLogger log = null;
            WithVproTableByte(4, b => (byte)(b & ~0x20), () => Assert.False(Run("VerifyVtEnabledCpu", out log)));
            Assert.Contains(log.Records, r => r.Action == "- VMX Enabled State (CPU Capability[bit 5]): False");
        }

        [Fact]
        public void MissingVproIdentifierFailsAsTableNotFound()
        {
            RecordsLogger log = null;
            WithVproTableByte(0x38, b => 0, () => Assert.False(Run("VerifyVtEnabledCpu", out log)));
            Assert.Contains(log.Records, r => r.Result.Contains("not found in SMBIOS"));
        }
    }
}

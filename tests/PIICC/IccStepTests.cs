using System;
using System.IO;
using System.Linq;
using ConfigCore.ConfigEngine;
using Intel.PeTS.TDK;
using TestCasesLib;
using TestSetPluginsInterface;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using Xunit;

namespace Tests.PIICC
{
    // The ICC steps as the runner runs them (a package through TestCaseManager, single steps through
    // TestSetPluginsManager.ExecTestBlock of plug-in PIICC), against the ICC SDK library stand-in (stubs/IccLib) and
    // the clock configuration tool's stand-in (stubs/CCT), which share a clock state file of the test's own, and the
    // HECI stand-in's ICC profile (me.ini). The runner's plug-in manager runs one step at a time, so these share the
    // collection of the other runner tests.
    [Collection("ConfigRepository")]
    public class IccStepTests : IDisposable
    {
        private static readonly string TestData = Path.Combine(AssemblyVersionAndPath.GetApplicationPath(), "TestData", "PIICC");
        private readonly string _state = Path.Combine(Path.GetTempPath(), "icc-" + Guid.NewGuid().ToString("N"));

        public IccStepTests()
        {
            Environment.SetEnvironmentVariable("ICC_STATE", _state);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ICC_STATE", null);
            File.Delete(_state);
        }

        private static bool Run(string step, out RecordsLogger log, params (string, string, Type)[] values)
        {
            var manager = TestSetPluginsManager.Me;
            if (!manager.IsTestSetPluginExists("PIICC"))
                manager.AddTestSetPlugins(AppConfig.PluginsDir);
            var parameters = new Parameters();
            foreach (var (name, value, type) in values)
                parameters.SetParameter(name, value, type, false);
            log = new RecordsLogger();
            IResultLogger logger = log;
            return manager.ExecTestBlock("PIICC", step, ref parameters, ref logger, false);
        }

        private void Platform(params string[] lines)
        {
            File.WriteAllLines(_state, lines);
        }

        private static string Text(RecordsLogger log)
        {
            return string.Join("\n", log.Records.Select(r => r.Action + ": " + r.Result));
        }

        private static bool Get(int frequency, out RecordsLogger log)
        {
            return Run("GetBCLKSettingsSDK", out log, ("ProfileType", "STANDARD", typeof(string)), ("Expected_Frequency", frequency.ToString(), typeof(int)));
        }

        [Fact]
        public void BclkSetIsReadBackAndDefaultRestored()
        {
            RecordsLogger log;
            Platform("changeallowed 1");
            Assert.True(Run("SetBCLKSettingsSDK", out log, ("User_Frequency", "102000", typeof(uint)), ("SSC_Percent", "3", typeof(byte))), Text(log));
            Assert.True(Get(102000, out log), Text(log));
            Assert.False(Get(100000, out log));

            Assert.False(Run("SetBCLKSettingsSDK", out log, ("User_Frequency", "110000", typeof(uint)), ("SSC_Percent", "3", typeof(byte))));
            Assert.Equal("Failed Error: frequency out of range", log.Records.Last().Result);
            Assert.True(Get(102000, out log), Text(log));

            Assert.True(Run("SetBCLKSettingsSDK", out log, ("Set_To_Default", "True", typeof(bool))), Text(log));
            Assert.True(Get(100000, out log), Text(log));
        }

        [Fact]
        public void AdaptiveProfileIsJudgedByTheRange()
        {
            RecordsLogger log;
            Assert.True(Run("GetBCLKSettingsSDK", out log, ("ProfileType", "ADAPTIVE", typeof(string)), ("Min_Frequency", "99000", typeof(int)), ("Max_Frequency", "105000", typeof(int))), Text(log));
            Assert.False(Run("GetBCLKSettingsSDK", out log, ("ProfileType", "ADAPTIVE", typeof(string)), ("Min_Frequency", "99000", typeof(int)), ("Max_Frequency", "106000", typeof(int))));
        }

        [Fact]
        public void MphyTableIsChangedAndItsVersionRead()
        {
            RecordsLogger log;
            Assert.True(Run("GetMPHYSettingsSDK", out log, ("Length", "32", typeof(uint))), Text(log));
            Assert.Contains(log.Records, r => r.Action == "MPHY Table length: " && r.Result == "32");
            string before = log.Records.Single(r => r.Action == "MPHY Taple Data").Result;

            Assert.True(Run("SetMPHYSettings", out log, ("MPHYTableSize", "32", typeof(uint))), Text(log));
            Assert.True(Run("GetMPHYSettingsSDK", out log, ("Length", "32", typeof(uint))), Text(log));
            string after = log.Records.Single(r => r.Action == "MPHY Taple Data").Result;
            // Only the last byte moves on by one.
            Assert.Equal(before.Trim().Substring(0, before.Trim().Length - 2), after.Trim().Substring(0, after.Trim().Length - 2));
            Assert.Equal(Convert.ToByte(before.Trim().Substring(before.Trim().Length - 2), 16) + 1, Convert.ToByte(after.Trim().Substring(after.Trim().Length - 2), 16));

            Assert.True(Run("GetMPHYVersionSDK", out log), Text(log));
            Assert.Contains(log.Records, r => r.Result == "Crc Value: 0x1A2B, Version: 03, Product 41, Stepping 10");
        }

        [Fact]
        public void MphyTableOfAnotherSizeIsRefused()
        {
            RecordsLogger log;
            Assert.False(Run("SetMPHYSettings", out log, ("MPHYTableSize", "16", typeof(uint))));
            Assert.Equal("Failed, ICC SDK output: Error: invalid MPHY table", log.Records.Last().Result);
        }

        [Fact]
        public void IccPackagePassesOnAStandardPlatform()
        {
            Platform("profile.0 Default,Standard", "profile.1 Tuned,Adaptive", "failsafeprofile 1", "lockmask 1",
                "bootstatus 0x2000000", "clockrange.1 PCIe,PCIE_REF,100000,100000", "register.DIV 0x3");
            if (ConfigRepository.Instance.GetEntityByName("ConfigTestSut") == null)
            {
                ConfigRepository file = ConfigRepository.Instance;
                file.LoadConfiguration(Path.Combine(AssemblyVersionAndPath.GetApplicationPath(), "TestData", "ConfigCoreDataStructure", "Suts.xml"));
                ConfigRepository.Instance.AllEntities.Add(file.GetEntityByName("ConfigTestSut"));
            }
            if (!TestSetPluginsManager.Me.IsTestSetPluginExists("PIICC"))
                TestSetPluginsManager.Me.AddTestSetPlugins(AppConfig.PluginsDir);
            TestCaseManager manager = TestCaseManager.Instance;
            manager.Load(Path.Combine(TestData, "Icc.pkg"));
            manager.PackageParameters.SetParameter("CSVFilePath", Path.Combine(TestData, "Registers.csv"), typeof(string), false);

            manager.Exec();

            ITestCase test = manager.TestCases.Single();
            Assert.True(test.IsPass, string.Join("\n", test.TestBlocks.Select(tb => tb.Fullname + " " + tb.IsPass)));
        }

        [Fact]
        public void BclkPllMustSuitTheActiveProfile()
        {
            RecordsLogger log;
            Platform("changeallowed 1");
            Assert.True(Run("GetBCLKSettings", out log), Text(log));
            Assert.True(Run("SetBCLKSettings", out log), Text(log));
            Assert.True(Get(100000, out log), Text(log));

            Platform("changeallowed 1", "profile.0 Default,Standard");
            Assert.False(Run("GetBCLKSettings", out log));
            Assert.Equal("Failed, Standard profile should be un-configurable", log.Records.Last().Result);
            Assert.False(Run("SetBCLKSettings", out log));
            Assert.Equal("Failed, For Standard profile, BCLK PLL should be ICC_NOT_CONFIGURABLE", log.Records.Last().Result);
        }

        [Fact]
        public void ChipsetInitTableIsReadAsTheSdkLeftIt()
        {
            RecordsLogger log;
            Assert.True(Run("SetMPHYSettings", out log, ("MPHYTableSize", "32", typeof(uint))), Text(log));
            Assert.True(Run("GetChipsetInitSettings", out log), Text(log));
            string table = log.Records.Last().Result.Split('\n').Last().Trim();

            Assert.True(Run("ParseChipsetInitSettingsData", out log, ("ChipsetInitSettings", table, typeof(string))), Text(log));
            Assert.Contains("GroupTable[1]: 0x00020001", log.Records.Last().Result);
            Assert.Contains("Entry #2: 0xA0C00014, 0x12223344", log.Records.Last().Result);
            Assert.ThrowsAny<Exception>(() => Run("ParseChipsetInitSettingsData", out log, ("ChipsetInitSettings", table.Substring(0, 48), typeof(string))));
        }

        [Fact]
        public void RegistersAreComparedWithTheCsvFile()
        {
            RecordsLogger log;
            Platform("changeallowed 1");
            Assert.True(Run("SetBCLKSettingsSDK", out log, ("User_Frequency", "102000", typeof(uint)), ("SSC_Percent", "5", typeof(byte))), Text(log));
            Assert.True(Run("GetCurrentProfileRegisters", out log), Text(log));
            string registers = log.Records.Last().Result;

            Assert.False(Run("VerifyICCRegisterValues", out log, ("ActiveProfileRegisters", registers, typeof(string)), ("CSVFilePath", Path.Combine(TestData, "Registers.csv"), typeof(string))));
            Assert.Contains("Register BCLK_FREQUENCY is 0x00018E70, expected 0x186A0", log.Records.Last().Result);
            Assert.Contains("Warning: register DIV was not read", log.Records.Last().Result);

            string csv = _state + ".csv";
            File.WriteAllLines(csv, new[] { "BCLK_FREQUENCY,102000", "DIV,3" });
            try
            {
                Assert.True(Run("VerifyICCRegisterValues", out log, ("ActiveProfileRegisters", registers, typeof(string)), ("CSVFilePath", csv, typeof(string))), Text(log));
                Assert.StartsWith("Passed with some warnings", log.Records.Last().Result);
            }
            finally
            {
                File.Delete(csv);
            }
        }

        [Fact]
        public void ProfileAndStatusChecksFailOutsideTheirRules()
        {
            RecordsLogger log;
            Platform("failsafeprofile 1", "lockmask 3", "bootstatus 0x2000400", "clockrange.1 PCIe,PCIE_REF,100000,99000");
            Assert.False(Run("VerifyICCBootProfileExistence", out log));
            Assert.False(Run("VerifyLockMaskConfiguration", out log));
            Assert.False(Run("VerifyClockFrequencyRangeSettings", out log));
            Assert.Equal("Failed, Max frequency (99000) is less than Min frequency (100000).", log.Records.Last().Result);
            Assert.False(Run("BootStatusReport", out log));
            Assert.Contains("\nError: IntelCRDRSkuReducedEnhancedUpperRange", log.Records.Last().Result);

            Platform("lockmask 2", "bootstatus 0x40");
            Assert.True(Run("VerifyLockMaskConfiguration", out log), Text(log));
            Assert.True(Run("BootStatusReport", out log), Text(log));
        }
    }
}

using System;
using System.IO;
using System.Linq;
using Intel.PeTS.TDK;
using TestSetPluginsInterface;
using Utils.Configuration;
using Utils.ResultsLog;
using Xunit;

namespace Tests.PIICC
{
    // The ICC SDK steps as the runner runs them (TestSetPluginsManager.ExecTestBlock of plug-in PIICC), against
    // the ICC SDK library stand-in (stubs/IccLib) with a clock state file of the test's own. The runner's plug-in
    // manager runs one step at a time, so these share the collection of the other runner tests.
    [Collection("ConfigRepository")]
    public class IccSdkStepTests : IDisposable
    {
        private readonly string _state = Path.Combine(Path.GetTempPath(), "icc-" + Guid.NewGuid().ToString("N"));

        public IccSdkStepTests()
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
    }
}

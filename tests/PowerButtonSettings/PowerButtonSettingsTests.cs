using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.PowerButtonSettings
{
    // PowerButtonSettings.exe run through its own Main (a fresh AppDomain per run, as a new process would),
    // against the power policy stand-in, whose store is pointed at a temporary file.
    public class PowerButtonSettingsTests : IDisposable
    {
        private readonly string _store = Path.Combine(Path.GetTempPath(), "powrprof-" + Guid.NewGuid().ToString("N"));

        public PowerButtonSettingsTests()
        {
            Environment.SetEnvironmentVariable("POWRPROF_FILE", _store);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("POWRPROF_FILE", null);
            File.Delete(_store);
        }

        private static int Run(params string[] args)
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            var domain = AppDomain.CreateDomain("PowerButtonSettings", null, new AppDomainSetup { ApplicationBase = dir });
            try
            {
                return domain.ExecuteAssembly(Path.Combine(dir, "PowerButtonSettings.exe"), args);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        // The power-button value indexes (0 do nothing, 1 sleep, 2 hibernate, 3 shut down) for AC and DC
        // of the active scheme, as the stand-in's store holds them.
        private int[] ReadButtonIndexes()
        {
            var lines = File.ReadAllLines(_store);
            var fields = lines.Single(l => l.StartsWith(lines[0] + " 4f971e89-eebd-4455-a8de-9e59040e7347 7648efa3-")).Split(' ');
            return new[] { int.Parse(fields[3]), int.Parse(fields[4]) };
        }

        [Fact]
        public void UnknownOsExitsOneAndChangesNothing()
        {
            // The usage text's own example names "Win7", which is not a supported type.
            Assert.Equal(1, Run("-OS", "Win7", "-AC", "S5", "-DC", "S3"));
            Assert.False(File.Exists(_store));
        }

        [Fact]
        public void ActionsSetAboveXpAndXpAreReadBack()
        {
            Assert.Equal(0, Run("-OS", "AboveXP", "-AC", "S4", "-DC", "S0"));
            Assert.Equal(new[] { 2, 0 }, ReadButtonIndexes());

            Assert.Equal(0, Run("-OS", "XP", "-DC", "S5"));
            Assert.Equal(new[] { 2, 3 }, ReadButtonIndexes());
        }
    }
}

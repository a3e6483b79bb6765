using System;
using System.IO;
using Tests.PIPower;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's ME connectivity and wireless profile steps in a package run through
    /// TestCaseManager, against the AMT stand-in at the test SUT's ME address (127.0.0.1), whose
    /// state is the shipped amt.ini with a wireless profile the AMT is connected with; the ME ping as the
    /// platform's power package expects it, with the SUT's power box (the APS_Software stand-in).
    /// </summary>
    [Collection("ConfigRepository")]
    public class MeStepsTests
    {
        [Fact]
        public void MeAnswersWithItsSkuAndAnActiveWirelessProfile()
        {
            string state = Path.Combine(Path.GetTempPath(), "pigeneral-amt.ini");
            File.WriteAllText(state, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "amt.ini"))
                + "\n[CIM_WiFiEndpointSettings]\nElementName = lab\nSSID = LabNet\nAuthenticationMethod = 6\nEncryptionMethod = 4\nPriority = 1\nIsCurrent = true\n");
            Environment.SetEnvironmentVariable("AMT_STATE", state);
            try
            {
                var steps = PackageRun.Run("MeSteps.pkg");

                Assert.True(steps[0].IsPass, PackageRun.Log(steps[0]));
                Assert.True(steps[1].IsPass, PackageRun.Log(steps[1]));
                Assert.True(steps[2].IsPass, PackageRun.Log(steps[2]));
                Assert.Contains("UUID: ", PackageRun.Log(steps[2]));
            }
            finally
            {
                Environment.SetEnvironmentVariable("AMT_STATE", null);
                File.Delete(state);
            }
        }

        [Fact]
        public void MeIsPingedWhereItsPowerPackageKeepsItOn()
        {
            var steps = Packages.RunOnTigerLakePowerBox("PIGeneral", "PingMe.pkg", "PIGeneral", "SystemState=S5\n");

            Assert.True(steps[0].IsPass, PackageRun.Log(steps[0]));
            Assert.Contains("ME is responding to ping.", PackageRun.Log(steps[0]));
            Assert.True(steps[1].IsPass, PackageRun.Log(steps[1]));
            Assert.Contains("Pass - No ME check required", PackageRun.Log(steps[1]));
            Assert.False(steps[2].IsPass, "a power package the ME rules do not name");
            Assert.Contains("No Rule found for specified ME trigger", PackageRun.Log(steps[2]));
        }
    }
}

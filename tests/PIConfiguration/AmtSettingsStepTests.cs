using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Amt;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using HeciDriver;
using TestCasesLib;
using Tests.Amt;
using Xunit;

namespace Tests.PIConfiguration
{
    /// <summary>
    /// PIConfiguration's AMT settings, unprovisioning and process steps as the runner runs them: packages through
    /// TestCaseManager on the test SUT of 011, its AMT the HLAPI stand-in at 127.0.0.1.
    /// </summary>
    [Collection("ConfigRepository")]
    public class AmtSettingsStepTests
    {
        [Fact]
        public void AmtSettingsPackageSetsTheFqdnAndTheAmtKeepsIt()
        {
            // The profile synchronization steps reach the AMT at its wireless address.
            var steps = AmtSut.RunPackage("PIConfiguration", "PIConfiguration", "AmtSettings.pkg", () =>
            {
                var networks = ((MeEntity)ConfigRepository.Instance.GetEntityByName("ConfigTestSut")).MeBlock.Networks.List;
                var wlan = new NetworkDetails(NetworkInterface.WLAN, "127.0.0.1", null, null);
                networks.Add(wlan);
                try
                {
                    TestCaseManager.Instance.Exec();
                }
                finally
                {
                    networks.Remove(wlan);
                }
            });

            Assert.True(steps.All(step => step.IsPass), string.Join("\n", steps.Select(AmtSut.Log)));
            Assert.Equal("emulator-sut", AmtSut.Read("AMT_GeneralSettings", null, "HostName"));
            Assert.Equal("test.local", AmtSut.Read("AMT_GeneralSettings", null, "DomainName"));
            Assert.Contains("Local Profile Syncronization State Enabled", AmtSut.Log(steps[steps.Count - 2]));
            Assert.Contains("Physical NIC Medium = PCIe", AmtSut.Log(steps.Last()));
        }

        [Fact]
        public void TlsIsConfiguredWithTheCertificateAndCleared()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pets054-tls");
            Directory.CreateDirectory(dir);
            string body = "MIIB" + System.Guid.NewGuid().ToString("N");
            File.WriteAllLines(Path.Combine(dir, "cert.pem"), new[] { "-----BEGIN CERTIFICATE-----", body, "-----END CERTIFICATE-----" });
            File.WriteAllLines(Path.Combine(dir, "key.pem"), new[] { "-----BEGIN RSA PRIVATE KEY-----", "MIIE" + body, "-----END RSA PRIVATE KEY-----" });
            try
            {
                var steps = AmtSut.RunPackage("PIConfiguration", "PIConfiguration", "ConfigureTLS.pkg");
                Assert.True(steps.Single().IsPass, AmtSut.Log(steps.Single()));
                Assert.Equal("true", AmtSut.Read(CimClassesUtils.AMT_TLS_SETTING_DATA_NAME, CimClassesUtils.AMT_TLS_SETTING_DATA_802_3_KEY, "Enabled"));

                steps = AmtSut.RunPackage("PIConfiguration", "PIConfiguration", "ClearTLSConfiguration.pkg");
                Assert.True(steps.Single().IsPass, AmtSut.Log(steps.Single()));
                Assert.Equal("false", AmtSut.Read(CimClassesUtils.AMT_TLS_SETTING_DATA_NAME, CimClassesUtils.AMT_TLS_SETTING_DATA_802_3_KEY, "Enabled"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AddCertificateToAMTStorePutsTheFilesCertificateInTheStoreAndFailsWithoutAFile()
        {
            byte[] der = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData/PIConfiguration/root.cer"));
            File.WriteAllBytes("/tmp/pets054root.cer", der);

            var steps = AmtSut.RunPackage("PIConfiguration", "PIConfiguration", "AddCertificate.pkg");

            Assert.True(steps.Single().IsPass, AmtSut.Log(steps.Single()));
            var store = AmtSut.Block().GetWsmanConnection().ExecQuery(CimClassesUtils.GetQueryString(CimClassesUtils.AMT_PUBLIC_KEY_CERTIFICATE_NAME));
            Assert.Contains(store, item => item.Object.GetProperty("X509Certificate").ToString() == Convert.ToBase64String(der));

            File.Delete("/tmp/pets054root.cer");
            Assert.False(AmtSut.RunPackage("PIConfiguration", "PIConfiguration", "AddCertificate.pkg").Single().IsPass);
        }

        [Fact]
        public void UnProvisioningByHostBringsAProvisionedMeBackToPre()
        {
            try
            {
                var steps = AmtSut.RunPackage("PIConfiguration", "PIConfiguration", "UnProvisioning.pkg");

                Assert.True(steps.Single().IsPass, AmtSut.Log(steps.Single()));
                Assert.Equal("0", MeFirmware.State["ProvisioningState"]);
                // One engine: its AMT sees the state HECI left.
                Assert.Equal("0", AmtSut.Read(CimClassesUtils.AMT_SETUP_AND_CONFIGURATION_SERVICE_NAME, null, "ProvisioningState"));
            }
            finally
            {
                MeFirmware.State["ProvisioningState"] = "2";
                MeFirmware.State["ProvisioningMode"] = "1";
            }
        }

        [Fact]
        public void ProcessTerminateEndsTheNamedProcess()
        {
            // A program of its own name, so that no other process of the machine is matched.
            string program = Path.Combine(Path.GetTempPath(), "pets054term");
            File.Copy("/bin/sleep", program, true);
            using (Process process = Process.Start(program, "60"))
            {
                var steps = AmtSut.RunPackage("PIConfiguration", "PIConfiguration", "ProcessTerminate.pkg");

                Assert.True(steps.Single().IsPass, AmtSut.Log(steps.Single()));
                Assert.True(process.WaitForExit(5000));
            }
            File.Delete(program);
        }

        [Fact]
        public void RunCMDRunsTheCommandInTheFolder()
        {
            // The shell is found on the PATH: here the stand-in copied beside the plug-ins.
            Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + ":" + Environment.GetEnvironmentVariable("PATH"));
            Directory.CreateDirectory("/tmp/pets054cmd");
            File.Delete("/tmp/pets054cmd/ran.txt");

            var steps = AmtSut.RunPackage("PIConfiguration", "PIConfiguration", "RunCMD.pkg");

            Assert.True(steps.Single().IsPass, AmtSut.Log(steps.Single()));
            for (int i = 0; i < 50 && !File.Exists("/tmp/pets054cmd/ran.txt"); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal("ran", File.ReadAllText("/tmp/pets054cmd/ran.txt").Trim());
        }

        [Fact]
        public void RunCMDFailsWhenTheCommandFails()
        {
            Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + ":" + Environment.GetEnvironmentVariable("PATH"));
            Directory.CreateDirectory("/tmp/pets054cmd");

            var step = AmtSut.RunPackage("PIConfiguration", "PIConfiguration", "RunCMDFails.pkg").Single();

            Assert.False(step.IsPass, AmtSut.Log(step));
        }

        [Fact]
        public void WiredPortFactsAreReadAndWirelessProfilesDeleted()
        {
            var steps = AmtSut.RunPackage("PIConfiguration", "PIConfiguration", "AmtFacts.pkg");

            Assert.True(steps.All(step => step.IsPass), string.Join("\n", steps.Select(AmtSut.Log)));
            Assert.Contains("ME MAC Address = 02-00-00-00-00-01", AmtSut.Log(steps[0]));
            Assert.Contains("Get PhysicalConnType succeeded Integrated_LAN_NIC", AmtSut.Log(steps[1]));
        }
    }
}

using System.Linq;
using Intel.Manageability.Exceptions;
using PIKVM;
using Utils.ResultsLog;
using Xunit;

namespace Tests.Amt
{
    /// <summary>
    /// 060's KVM setup, consent language and link preference steps against the AMT stand-in;
    /// what a step sets is read back over WS-Man or by the next step.
    /// </summary>
    [Collection("ConfigRepository")]
    public class PIKVMTests
    {
        private const string Kvm = "IPS_KVMRedirectionSettingData";

        private static bool Step(string name, out RecordsLogger log, params (string, object)[] properties)
        {
            var all = new (string, object)[properties.Length + 1];
            properties.CopyTo(all, 0);
            all[properties.Length] = ("ConfigMeBlock", AmtSut.Block());
            return AmtSut.Run(typeof(TBSetOptinOption), name, out log, all);
        }

        [Fact]
        public void KvmIsSetUpTheConsentLanguageChangedAndTheMePreferred()
        {
            var steps = AmtSut.RunPackage("PIKVM", "PIKVM", "Kvm.pkg");

            Assert.True(steps.All(step => step.IsPass), string.Join("\n", steps.Select(AmtSut.Log)));
            Assert.Equal("false", AmtSut.Read(Kvm, null, "OptInPolicy"));
            Assert.Equal("true", AmtSut.Read(Kvm, null, "Is5900PortEnabled"));
            Assert.Equal("1", AmtSut.Read("AMT_WiFiPortConfigurationService", null, "LinkPreference"));
            Assert.Equal("120", AmtSut.Read("AMT_WiFiPortConfigurationService", null, "LinkPreferenceTimeout"));
        }

        [Fact]
        public void AWeakKvmPasswordIsRefused()
        {
            Assert.Throws<ManageabilityException>(() => Step("ChangePassword", out RecordsLogger log, ("NewKVMPassword", "weak")));
        }

        [Fact]
        public void BlankingScreenIsEnabledBeforeASessionStarts()
        {
            RecordsLogger log;
            Assert.True(Step("GetBlankingScreenEnablingState", out log, ("ExpectedValue", false)), AmtSut.Text(log));
            Assert.True(Step("SetRSBSessionState", out log, ("RSBState", true)), AmtSut.Text(log));
            Assert.Equal("true", AmtSut.Read(Kvm, null, "BlankingScreen"));
            Assert.Equal("Active", AmtSut.Read(Kvm, null, "BlankingScreenSession"));
            Assert.True(Step("SetRSBSessionState", out log, ("RSBState", false)), AmtSut.Text(log));
            Assert.True(Step("GetBlankingScreenEnablingState", out log, ("ExpectedValue", false)), AmtSut.Text(log));
            Assert.Equal("false", AmtSut.Read(Kvm, null, "BlankingScreen"));
        }

        [Fact]
        public void LinkPreferenceGoesBackToTheHost()
        {
            Assert.True(AmtSut.Run(typeof(TBSetOptinOption), "SetLinkPreference", out RecordsLogger log, ("ConfigMeEntity", AmtSut.Entity()), ("SetToME", false)), AmtSut.Text(log));
            Assert.Equal("2", AmtSut.Read("AMT_WiFiPortConfigurationService", null, "LinkPreference"));
        }
    }
}

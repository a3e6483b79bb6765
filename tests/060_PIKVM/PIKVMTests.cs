using Intel.Manageability.Exceptions;
using Intel.Manageability.UserConsent;
using PIKVM;
using Utils.ResultsLog;
using Xunit;

namespace Tests.Amt
{
    /// <summary>
    /// 060's KVM setup, consent language and link preference steps against the AMT stand-in;
    /// what a step sets is read back over WS-Man or by the next step.
    /// </summary>
    [Collection("Amt")]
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
        public void KvmSetupStepsWriteTheKvmSettings()
        {
            RecordsLogger log;
            Assert.True(Step("SetOptinOption", out log, ("OptinEnabled", false)), AmtSut.Text(log));
            Assert.Equal("false", AmtSut.Read(Kvm, null, "OptInPolicy"));
            Assert.True(Step("EnablePort5900", out log), AmtSut.Text(log));
            Assert.Equal("true", AmtSut.Read(Kvm, null, "Is5900PortEnabled"));
            Assert.True(Step("ChangePassword", out log, ("NewKVMPassword", "Kvm!2pwd")), AmtSut.Text(log));
            Assert.Throws<ManageabilityException>(() => Step("ChangePassword", out log, ("NewKVMPassword", "weak")));
            Assert.True(Step("VerifyKvmEnabledInMebx", out log), AmtSut.Text(log));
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
        public void ConsentLanguageChangeIsReadByTheNextStep()
        {
            RecordsLogger log;
            Assert.True(Step("ChangeUserConsentLanguage", out log, ("UserConsentLanguage", SpriteLanguage.German)), AmtSut.Text(log));
            var get = new TBGetUserConsentLanguage { ConfigMeBlock = AmtSut.Block() };
            IResultLogger logger = new RecordsLogger();
            Assert.True(get.Exec(ref logger));
            Assert.Equal(SpriteLanguage.German, get.UserConsentLanguage);
            Assert.Equal("0x3", get.UserConsentLanguageID);
        }

        [Fact]
        public void LinkPreferenceGoesToTheMeOrTheHost()
        {
            RecordsLogger log;
            Assert.True(AmtSut.Run(typeof(TBSetOptinOption), "SetLinkPreference", out log, ("ConfigMeEntity", AmtSut.Entity()), ("SetToME", true)), AmtSut.Text(log));
            Assert.Equal("1", AmtSut.Read("AMT_WiFiPortConfigurationService", null, "LinkPreference"));
            Assert.Equal("120", AmtSut.Read("AMT_WiFiPortConfigurationService", null, "LinkPreferenceTimeout"));
            Assert.True(AmtSut.Run(typeof(TBSetOptinOption), "SetLinkPreference", out log, ("ConfigMeEntity", AmtSut.Entity()), ("SetToME", false)), AmtSut.Text(log));
            Assert.Equal("2", AmtSut.Read("AMT_WiFiPortConfigurationService", null, "LinkPreference"));
        }
    }
}

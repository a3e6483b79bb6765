using System;
using System.IO;
using System.Linq;
using System.Threading;
using Amt;
using Amt.PETEvents;
using Amt.WsmanCommands;
using HLAPI.Wireless;
using Intel.Manageability;
using Intel.Management.Wsman;
using Utils.ResultsLog;
using Xunit;

namespace Tests.Amt
{
    /// <summary>
    /// 003's jobs on the AMT stand-in, through the connections 003 builds from the SUT's ME block.
    /// </summary>
    [Collection("Amt")]
    public class AmtTests
    {
        private const string Power = "CIM_AssociatedPowerManagementService";

        [Fact]
        public void PowerTransitionsChangeTheHostPowerState()
        {
            IWsmanConnection wsman = AmtSut.Block().GetWsmanConnection();
            Assert.Equal(0, PowerCommands.PowerTransition(wsman, PowerAction.PowerDown));
            Assert.Equal("8", AmtSut.Read(Power, null, "PowerState"));
            Assert.NotEqual(0, PowerCommands.PowerTransition(wsman, PowerAction.ResetByRCO));
            Assert.Equal(0, PowerCommands.PowerTransition(wsman, PowerAction.PowerUp));
            Assert.Equal("2", AmtSut.Read(Power, null, "PowerState"));
            Assert.Equal(-1, PowerCommands.PowerTransition(null, PowerAction.PowerUp));
        }

        [Fact]
        public void WirelessConnectionGoesToTheWirelessAddress()
        {
            // The power-gating reset's connection: the wired link has no address, the AMT answers
            // on the wireless one.
            var block = AmtSut.Block();
            block.Networks.Default.Address = "";
            block.Networks.List.Add(new ConfigCore.DataStructure.Info.NetworkDetails(ConfigCore.DataStructure.Info.NetworkInterface.WLAN, "127.0.0.1", null, null));
            IWsmanConnection wsman = block.GetWsmanConnectionWireless();
            Assert.False(wsman.NewReference(CimClassesUtils.GetQueryString(Power, null)).Get().GetProperty("PowerState").IsNull);
        }

        [Fact]
        public void TlsIsEnabledWithTheAddedCertificate()
        {
            string dir = Path.Combine(Path.GetTempPath(), "amt-tls-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            string cert = Path.Combine(dir, "cert.pem"), key = Path.Combine(dir, "key.pem");
            string body = "MIIB" + Guid.NewGuid().ToString("N");
            File.WriteAllLines(cert, new[] { "-----BEGIN CERTIFICATE-----", body.Substring(0, 10), body.Substring(10), "-----END CERTIFICATE-----" });
            File.WriteAllLines(key, new[] { "-----BEGIN RSA PRIVATE KEY-----", "MIIE" + body, "-----END RSA PRIVATE KEY-----" });
            IWsmanConnection wsman = AmtSut.Block().GetWsmanConnection();
            try
            {
                var tls = new TLSEnablement(wsman, cert, key);
                Assert.Throws<Exception>(() => tls.EnableTlsSettings());
                tls.AddCertAndKey();
                tls.AddCertAndKey();
                tls.EnableTlsSettings();

                Assert.Equal("true", AmtSut.Read(CimClassesUtils.AMT_TLS_SETTING_DATA_NAME, CimClassesUtils.AMT_TLS_SETTING_DATA_802_3_KEY, "Enabled"));
                Assert.Equal("false", AmtSut.Read(CimClassesUtils.AMT_TLS_SETTING_DATA_NAME, CimClassesUtils.AMT_TLS_SETTING_DATA_802_3_KEY, "AcceptNonSecureConnections"));
                var contexts = wsman.ExecQuery(CimClassesUtils.GetQueryString(CimClassesUtils.AMT_TLS_CREDENTIAL_CONTEXT_NAME)).ToList();
                Assert.Single(contexts);
                Assert.Equal(body, contexts[0].Object.GetProperty("ElementInContext").Ref.Get().GetProperty("X509Certificate").ToString());

                tls.DisableTlsSettings();
                Assert.Equal("false", AmtSut.Read(CimClassesUtils.AMT_TLS_SETTING_DATA_NAME, CimClassesUtils.AMT_TLS_SETTING_DATA_802_3_KEY, "Enabled"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LinkPolicyAndCoreVersionGoThroughTheHighLevelApi()
        {
            var sut = AmtSut.Entity();
            Assert.True(new NetworkAdministration().SetLinkPolicy(sut, WiFiLinkPolicy.LP3));
            using (IAMTInstance amt = AMTInstanceFactory.CreateEX(sut.MeBlock.GetConnectionEx()))
                Assert.Equal(WiFiLinkPolicy.LP3, amt.Config.Wireless.GetWiFiLinkPolicy());
            Assert.Throws<Exception>(() => new NetworkAdministration().SetLinkPolicy(sut, (WiFiLinkPolicy)77));

            Assert.True(new GeneralInfo().GetCoreVersion(sut.MeBlock, out string version));
            Assert.Equal(AmtSut.Read(CimClassesUtils.CIM_SoftwareIdentity, CimClassesUtils.CIM_SOFTWARE_IDENTITY_CORE_VERSION_KEY, "VersionString").Substring(0, version.Length), version);
        }

        [Fact]
        public void SubscribedListenerReceivesTheBootAlerts()
        {
            var block = AmtSut.Block();
            using (var listener = new PETListener())
            {
                listener.StartListening();
                IResultLogger logger = new RecordsLogger();
                Assert.True(PETUtils.SubscribeForPetAlerts(ref logger, block.GetConnectionEx()));
                Assert.Equal(0, PowerCommands.PowerTransition(block.GetWsmanConnection(), PowerAction.PowerCycle));

                var definition = new PetDefinition { Name = "OS boot" };
                definition.EventSensorType = PetDefinition.Parse("0Fh", out definition.IgnoreEventSensorType);
                definition.EventData[1] = PetDefinition.Parse("13h", out definition.IgnoreEventData2);
                for (int i = 0; i < 50 && (listener.GetAlerts().Count == 0 || PETUtils.FindPetDefinition(new[] { definition }, listener.GetAlerts().Last()) < 0); i++)
                    Thread.Sleep(100);
                Assert.Equal(0, PETUtils.FindPetDefinition(new[] { definition }, listener.GetAlerts().Last()));
            }
        }

        [Fact]
        public void FullUnprovisionReturnsTheAmtToPreProvisioning()
        {
            IWsmanConnection wsman = AmtSut.Block().GetWsmanConnection();
            var setup = wsman.NewReference(CimClassesUtils.GetQueryString(CimClassesUtils.AMT_SETUP_AND_CONFIGURATION_SERVICE_NAME, CimClassesUtils.AMT_SETUP_AND_CONFIGURATION_SERVICE_KEY));
            var saved = setup.Get();
            try
            {
                Assert.Equal(0, ConfigurationsCommands.FullUnprovision(wsman));
                Assert.Equal("0", AmtSut.Read(CimClassesUtils.AMT_SETUP_AND_CONFIGURATION_SERVICE_NAME, null, "ProvisioningState"));
                Assert.Equal("0", AmtSut.Read(CimClassesUtils.IPS_HOST_BASED_SETUP_SERVICE_NAME, null, "CurrentControlMode"));
            }
            finally
            {
                setup.Put(saved);
                var hbs = wsman.NewReference(CimClassesUtils.IPS_HOST_BASED_SETUP_SERVICE_NAME);
                var mode = hbs.Get();
                mode.SetProperty("CurrentControlMode", "2");
                hbs.Put(mode);
            }
        }
    }
}

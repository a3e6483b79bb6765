using System;
using System.Linq;
using Amt;
using Intel.Management.Wsman;
using PICira;
using PICira.AMTForms;
using System.Windows.Forms;
using Utils.ResultsLog;
using Xunit;

namespace Tests.Amt
{
    /// <summary>
    /// 053's remote access steps against the AMT stand-in: a package run through TestCaseManager on the
    /// test SUT (127.0.0.1), then what the firmware holds read over WS-Man.
    /// </summary>
    [Collection("ConfigRepository")]
    public class RemoteAccessTests
    {
        private static int Count(string className)
        {
            return AmtSut.Block().GetWsmanConnection().ExecQuery(CimClassesUtils.GetQueryString(className)).Count();
        }

        [Fact]
        public void UserInitiatedConnectionOpensAndClosesAndThePoliciesAreRemoved()
        {
            var steps = AmtSut.RunPackage("PICira", "PICira", "RemoteAccess.pkg");
            foreach (var step in steps)
                Assert.True(step.IsPass, AmtSut.Log(step));
            Assert.Contains("All Remote Access Policies have been removed", AmtSut.Log(steps[8]));
            Assert.Equal(0, Count("AMT_RemoteAccessPolicyRule"));
            Assert.Equal("corp.localdomain", AmtSut.Read("AMT_EnvironmentDetectionSettingData", null, "DetectionStrings"));
        }

        [Fact]
        public void ConnectionIsRefusedWhenTheOsMayNotStartIt()
        {
            var sut = AmtSut.Entity();
            Assert.True(AmtSut.Run(typeof(TBRemoveRemoteAccess), "AddUserInitiatedTriggerToNewMpServerOld", out RecordsLogger log,
                ("ConfigMeEntity", sut), ("ConfigMeBlock", sut.MeBlock), ("AccessInfo", "127.0.0.1"), ("Port", (ushort)4433), ("UserPermission", "RequireConsentAlways")), AmtSut.Text(log));
            try
            {
                Assert.Equal("32771", AmtSut.Read("AMT_UserInitiatedConnectionService", null, "EnabledState"));
                Assert.True(AmtSut.Run(typeof(TBRemoveRemoteAccess), "ChangeUserInterfaceState", out log, ("ConfigMeBlock", sut.MeBlock), ("RequestedState", UserInterfacesMode.DisableBiosAndOs)));
                Assert.Equal("32768", AmtSut.Read("AMT_UserInitiatedConnectionService", null, "EnabledState"));
                Assert.False(AmtSut.Run(typeof(TBRemoveRemoteAccess), "OpenUserInitiatedConnection", out log, ("ConfigMeEntity", sut)));
                Assert.False(AmtSut.Run(typeof(TBRemoveRemoteAccess), "VerifyRemoteAccessConnectionStatus", out log, ("ConfigMeEntity", sut), ("ConnectionStatus", "Connected")));

                // Cleaning the environment detection leaves no detection strings.
                Assert.True(AmtSut.Run(typeof(TBRemoveRemoteAccess), "ConfiguringEnvironmentDetection", out log, ("ConfigMeBlock", sut.MeBlock), ("CleanEnvironmentDetection", true)));
                Assert.True(AmtSut.Block().GetWsmanConnection().NewReference(CimClassesUtils.GetQueryString("AMT_EnvironmentDetectionSettingData")).Get()
                    .GetProperty("DetectionStrings").IsNull);
            }
            finally
            {
                Assert.True(AmtSut.Run(typeof(TBRemoveRemoteAccess), "RemoveRemoteAccess", out log, ("ConfigMeEntity", sut)));
                Assert.Equal(0, Count("AMT_ManagementPresenceRemoteSAP"));
            }
        }
    
        [Fact]
        public void MeAddressEnteredByTheOperatorIsReachedAndKept()
        {
            // The operator types the ME address into the dialog and confirms it.
            AmtSut.WithOperator<ChangeSUTIP>(form =>
            {
                form.Controls.OfType<TextBox>().Single().Text = "127.0.0.1";
                form.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
            }, () =>
            {
                var steps = AmtSut.RunPackage("PICira", "PICira", "MeAddress.pkg");
                Assert.True(steps[0].IsPass, AmtSut.Log(steps[0]));
                Assert.Contains("ME IP has been updated succefully to 127.0.0.1", AmtSut.Log(steps[0]));
            });
        }
    }
}

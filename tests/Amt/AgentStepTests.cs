using System.Linq;
using System.Windows.Forms;
using APSCommon.General;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using PetsPowerDataStructure;
using PIBootOptions;
using PICira.AMTForms;
using TestCasesLib;
using Tests.Agent;
using Xunit;

namespace Tests.Amt
{
    /// <summary>
    /// The AMT and ME configuration plug-ins' steps that go through the SUT's agent (started on 127.0.0.1 as the README
    /// does), as packages through TestCaseManager on the agent's SUT.
    /// </summary>
    [Collection("ConfigRepository")]
    public class AgentStepTests : IClassFixture<AgentFixture>
    {
        private readonly AgentFixture _agent;

        public AgentStepTests(AgentFixture agent)
        {
            _agent = agent;
        }

        [Fact]
        public void ConfigurationStateIsReadByTheMeInfoToolOnTheSut()
        {
            // 061: a Tiger Lake whose ME firmware is of the MEInfo stand-in's generation.
            _agent.OnTigerLake(() =>
            {
                var step = AmtSut.RunPackage("PIManageabilityInfo", "PIManageabilityInfo", "AgentSteps.pkg", () => AmtSut.OnSut(_agent.Sut, TestCaseManager.Instance.Exec)).Single();

                Assert.True(step.IsPass, AmtSut.Log(step));
                Assert.Contains("provisioning state: Completed", AmtSut.Log(step));
            });
        }

        [Fact]
        public void SutAddressWhoseAgentAnswersBecomesTheSutAddressAndTheMeAddressWhenAsked()
        {
            // 053: the operator enters the address; it is pinged and its agent reached. The ME
            // address takes it only when the operator ticks the ME box.
            var me = ((MeEntity)_agent.Sut).MeBlock.Networks.Default;
            me.Address = "";
            try
            {
                bool changeMe = false;
                AmtSut.WithOperator<ChangeSUTIP>(form =>
                {
                    form.Controls.OfType<TextBox>().Single().Text = "127.0.0.1";
                    form.Controls.OfType<CheckBox>().Single().Checked = changeMe;
                    form.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                }, () =>
                {
                    foreach (bool change in new[] { false, true })
                    {
                        changeMe = change;
                        var step = AmtSut.RunPackage("PICira", "PICira", "UpdateSUTIP.pkg", () => AmtSut.OnSut(_agent.Sut, TestCaseManager.Instance.Exec)).Single();
                        Assert.True(step.IsPass, AmtSut.Log(step));
                        Assert.Equal(change ? "127.0.0.1" : "", me.Address);
                    }
                });
            }
            finally
            {
                me.Address = "127.0.0.1";
            }
        }

        [Fact]
        public void MeIdleTimeoutIsSetReadBackAndCorrectedThroughTheAgent()
        {
            // 054: the agent asks the AMT while the LMS service runs (services stand-in).
            var steps = AmtSut.RunPackage("PIConfiguration", "PIConfiguration", "MeIdleTimeout.pkg", () => AmtSut.OnSut(_agent.Sut, TestCaseManager.Instance.Exec));

            Assert.True(steps.All(step => step.IsPass), string.Join("\n", steps.Select(AmtSut.Log)));
            Assert.Contains("Fail, the current ME idle timeout is 9 minutes", AmtSut.Log(steps[1]));
            Assert.DoesNotContain("Fail", AmtSut.Log(steps[2]));
        }

        [Fact]
        public void ForcedProgressEventsOfTheResetAreReceivedAndConfirmed()
        {
            // 052: after the reset the SUT is polled for S0 (its power box and agent) and its ME; it
            // is wireless (a wired one waits 30 s for its LAN PHY); the operator confirms the alerts.
            var network = _agent.Sut.SystemBlock.NetworkSkuData;
            var wired = network.SupportedNetworkInterface;
            network.SupportedNetworkInterface = SupportedNetworkInterfaces.WIRELESS_ONLY;
            ILogicTestBlock step = null;
            try
            {
                using (new Tests.Power.PowerBox("SystemState=S0\nPowerSource=AC\n"))
                {
                    Tests.Power.PowerBox.Configure(PowerProviderType.APS3);
                    AmtSut.WithOperator<PetAlertsUI>(form => AmtSut.Find<Button>(form, "Yes").PerformClick(),
                        () => step = AmtSut.RunPackage("PIBootOptions", "PIBootOptions", "PetEvents.pkg", () => AmtSut.OnSut(_agent.Sut, TestCaseManager.Instance.Exec)).Single());
                }
            }
            finally
            {
                network.SupportedNetworkInterface = wired;
            }

            Assert.True(step.IsPass, AmtSut.Log(step));
            Assert.Contains("Found a at least one mandatory PET Alert", AmtSut.Log(step));
        }
    }
}

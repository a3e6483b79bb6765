using System.Linq;
using System.Windows.Forms;
using APSCommon.General;
using GUIPowerProvider.GuiPowerProvider;
using Power;
using PetsPowerDataStructure;
using PowerDataStructure;
using Xunit;
using ApsDriver = Power.ApsPowerProvider.ApsPowerProvider;
using ManualDriver = Power.GuiPowerProvider.GuiPowerProvider;

namespace Tests.Power
{
    /// <summary>
    /// The power provider the SUT's settings choose: the APS3 box through its control program, or
    /// the operator answering the manual provider's dialogs.
    /// </summary>
    [Collection("PowerProvider")]
    public class PetsPowerProviderTests
    {
        [Fact]
        public void EachProviderTypeChoosesItsDriver()
        {
            using (new PowerBox())
            {
                PowerBox.Configure(PowerProviderType.APS3);
                Assert.IsType<ApsDriver>(PetsPowerProvider.CurrentProvider);
                Assert.True(PetsPowerProvider.APSInitialized);

                PowerBox.Configure(PowerProviderType.GUIPowerProvider);
                Assert.IsType<ManualDriver>(PetsPowerProvider.CurrentProvider);
                Assert.True(PetsPowerProvider.APSInitialized);

                // No driver is registered for this type: the current one stays.
                PowerBox.Configure(PowerProviderType.TTK2Device);
                Assert.IsType<ManualDriver>(PetsPowerProvider.CurrentProvider);
                Assert.False(PetsPowerProvider.UpdateForPowerProviderRequired(PowerProviderType.GUIPowerProvider));
                Assert.True(PetsPowerProvider.UpdateForPowerProviderRequired(PowerProviderType.APS3));
            }
        }

        [Fact]
        public void BoxWithoutADeviceDoesNotInitialize()
        {
            using (new PowerBox("Device=\n"))
            {
                PowerBox.Configure(PowerProviderType.APS3);
                Assert.False(PetsPowerProvider.APSInitialized);
            }
        }

        [Fact]
        public void ButtonsAndPowerSourceDriveTheBox()
        {
            using (var box = new PowerBox())
            {
                PowerBox.Configure(PowerProviderType.APS3);
                var aps = PetsPowerProvider.CurrentProvider;
                Assert.Equal(SystemState.S0, aps.GetSystemState());
                Assert.Equal(PowerSource.ACDC, aps.GetPowerSource());

                aps.ShortPowerButton();
                Assert.Equal(SystemState.S5, PowerBox.PollSystemState(SystemState.S5));
                Assert.Equal(MeState.OFF, aps.GetMeState());
                aps.PowerButton(1);
                Assert.Equal(SystemState.S0, PowerBox.PollSystemState(SystemState.S0));
                Assert.True(aps.IsSystemInState(SystemState.S0));

                aps.ShortResetButton();
                Assert.Equal(SystemState.S0, PowerBox.PollSystemState(SystemState.S0));

                aps.SetPowerSource(PowerSource.G3);
                Assert.Equal(SystemState.G3, PowerBox.PollSystemState(SystemState.G3));
                Assert.Equal(PowerSource.G3, aps.GetPowerSource());
                aps.ShortPowerButton();
                aps.SetPowerSource(PowerSource.AC);
                Assert.Equal(SystemState.S5, PowerBox.PollSystemState(SystemState.S5));
                Assert.Equal(PowerSource.AC, aps.GetPowerSource());

                // A reading that does not parse (the box's answer cut short) keeps the last state, which steps poll.
                System.IO.File.AppendAllText(System.Environment.GetEnvironmentVariable("APS_STATE"), "SystemState=\n");
                ApsDriver.UpdateSystemSignals();
                Assert.True(aps.IsSystemInState(SystemState.S5));

                aps.SetActiveUsbSwitchOut(UsbSwitchOut.Out2);
                Assert.Equal(UsbSwitchOut.Out2, aps.GetActiveUsbSwitchOut());
                Assert.Contains("UsbSwitch=Out2", box.State);
            }
        }

        [Fact]
        public void ManualProviderAsksTheOperatorThroughItsDialogs()
        {
            using (new PowerBox())
            {
                PowerBox.Configure(PowerProviderType.GUIPowerProvider);
                var manual = PetsPowerProvider.CurrentProvider;

                Answer<GUISystemState>("SystemStateS3");
                Assert.Equal(SystemState.S3, manual.GetSystemState());
                Answer<GUIPowerSource>("PowerSourceDC");
                Assert.Equal(PowerSource.DC, manual.GetPowerSource());
                Answer<GUIDeepSleepState>("btnDS5");
                Assert.Equal(DeepSleepState.DeepSleep5, manual.GetDeepSleepState());
            }
        }

        /// <summary>
        /// Presses the button once the dialog is up (the dialog's own message loop runs the timer).
        /// </summary>
        private static void Answer<TDialog>(string button) where TDialog : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<TDialog>().FirstOrDefault();
                if (dialog != null && dialog.Visible)
                {
                    timer.Stop();
                    timer.Dispose();
                    ((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
                }
            };
            timer.Start();
        }
    }
}

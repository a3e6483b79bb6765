using System;
using System.IO;
using System.Linq;
using Tests.PIPower;
using Utils;
using Xunit;

namespace Tests.PIEmulator
{
    /// <summary>
    /// PIEmulator's steps run as packages through TestCaseManager on the test SUT of 011, with the
    /// keyboard emulator switched on in the AutomationParameters: the keys reach the emulator
    /// stand-in (its log), the restarts go through the power box (the APS_Software stand-in), the
    /// MEBx state is read from the AMT stand-in.
    /// </summary>
    [Collection("ConfigRepository")]
    public class EmulatorStepsTests : IDisposable
    {
        private readonly string _keys = Path.GetTempFileName();

        public EmulatorStepsTests()
        {
            Environment.SetEnvironmentVariable("KEYBOARD_EMULATOR_LOG", _keys);
            UseKeyboardEmulator("true");
        }

        private static void UseKeyboardEmulator(string value)
        {
            AutomationParameters.Instance.Single(s => s.SectionName == "KeyboardEmulator").AutomationParameter.Single(p => p.Name == "UseKeyboardEmmulator").Value = value;
        }

        private string[] KeysSent => File.ReadAllLines(_keys).Select(line => line.Substring(line.IndexOf(' ') + 1)).ToArray();

        [Fact]
        public void SettingsThatDifferAreTypedAfterARestartAndOnesThatMatchAreLeft()
        {
            var steps = Packages.RunOnPowerBox("PIEmulator", "Settings.pkg", "PIEmulator", "");

            Assert.True(steps.All(step => step.IsPass), Packages.Log(steps));
            // The SUT's agent does not answer, so S5 after G3 is not seen and is set; SOL is on in
            // the AMT, so disabling it is typed and enabling it is not.
            Assert.Equal(("F2 Right Right Down Down Enter Down Enter Esc F10 Enter " +
                          "Ctrl+P Down Down Enter Down Enter Down Enter Down Enter Esc Esc Y").Split(' '), KeysSent);
        }

        [Fact]
        public void AConfirmationScreenIsAnsweredWithTheMenuKeys()
        {
            var me = Packages.Sut().MeBlock.Networks.Default;
            string address = me.Address;
            // No address answers: the ME is silent, as it is while the BIOS shows the screen.
            me.Address = "";
            try
            {
                var steps = Packages.Run("PIEmulator", "SendKeys.pkg", "PIEmulator");

                Assert.True(steps.Single().IsPass, Packages.Log(steps));
            }
            finally
            {
                me.Address = address;
            }
            Assert.Equal(new[] { "Y" }, KeysSent);
        }

        [Fact]
        public void WithTheEmulatorOffAnMebxSettingIsLeftToTheOperator()
        {
            UseKeyboardEmulator("false");
            var steps = Packages.RunOnPowerBox("PIEmulator", "MebxRestart.pkg", "PIEmulator", "");

            Assert.True(steps.Single().IsPass, Packages.Log(steps));
            // The SUT is not restarted into the MEBx and no key is sent: the setting is made by hand.
            Assert.DoesNotContain("Entering the MEBx", Packages.Log(steps));
            Assert.Empty(KeysSent);
        }

        public void Dispose()
        {
            UseKeyboardEmulator("false");
            Environment.SetEnvironmentVariable("KEYBOARD_EMULATOR_LOG", null);
            File.Delete(_keys);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Amt;
using PIRedirection.UserConsentCode;
using Tests.PIPower;
using Utils;
using Utils.MessagesManager;
using Xunit;

namespace Tests.PIRedirection
{
    /// <summary>
    /// PIRedirection's packages run through TestCaseManager on the test SUT of 011, whose AMT (the
    /// HLAPI stand-in) is at 127.0.0.1; the SOL terminal is the terminal-program stand-in, the power
    /// button that of the power-box stand-in.
    /// </summary>
    [Collection("ConfigRepository")]
    public class RedirectionTests
    {
        private static string ReadAmt(string className, string property)
        {
            return Packages.Sut().MeBlock.GetWsmanConnection().NewReference(CimClassesUtils.GetQueryString(className, null)).Get().GetProperty(property)?.ToString();
        }

        [Fact]
        public void SolAndIderSessionsOpenAndCloseAndTheSutBootsFromTheImage()
        {
            var asked = new List<string>();
            // The operator sees the SUT boot from the image and says so.
            Func<object, UserDialogEventArgs, DialogResponse> user = (sender, args) => { asked.Add(args.StrMsg); return DialogResponse.Yes; };
            UserDialogManager.Me.UserDialogEvent += user;
            try
            {
                var steps = Packages.RunOnPowerBox("PIRedirection", "Sessions.pkg", "PIRedirection", "");

                Assert.True(steps.Where((step, i) => i != 3).All(step => step.IsPass), Packages.Log(steps));
                Assert.False(steps[3].IsPass, "IDER from a missing image");
                Assert.Equal(3, asked.Count);
                Assert.Equal("Did the SUT show the image's boot screen?", asked[1]);
                Assert.Contains("Hello from PETS - CD", asked[2]);
                Assert.Equal("32768", ReadAmt("AMT_RedirectionService", "EnabledState"));
            }
            finally
            {
                UserDialogManager.Me.UserDialogEvent -= user;
            }
        }

        [Fact]
        public void CheckingTheIderInterfaceLeavesItEnabled()
        {
            var steps = Packages.Run("PIRedirection", "Interfaces.pkg", "PIRedirection");

            Assert.True(steps.All(step => step.IsPass), Packages.Log(steps));
            // 32768 + 1: IDER on, SOL off.
            Assert.Equal("32769", ReadAmt("AMT_RedirectionService", "EnabledState"));
        }

        [Fact]
        public void ConsentCodeShownOnTheSutIsEnteredAndSentInASessionAndTheManualFlow()
        {
            bool running = true;
            var answered = new List<Form>();
            // The operator reads the code on the SUT's screen and types it into the dialog.
            var operatorAtTheConsole = new Thread(() =>
            {
                while (running)
                {
                    Thread.Sleep(100);
                    var form = Application.OpenForms.OfType<UserConsentCodeForm>().FirstOrDefault(shown => !answered.Contains(shown));
                    if (form == null || !form.IsHandleCreated)
                        continue;
                    answered.Add(form);
                    string code = ReadAmt("IPS_OptInService", "OptInCode");
                    form.Invoke(() =>
                    {
                        form.Controls.Find("codeTextBox", true)[0].Text = code;
                        ((Button)form.Controls.Find("okButton", true)[0]).PerformClick();
                    });
                }
            }) { IsBackground = true };
            operatorAtTheConsole.Start();
            try
            {
                var steps = Packages.Run("PIRedirection", "UserConsent.pkg", "PIRedirection");

                // A wrong code would fail the session step and the manual flow; the consent process is cancelled at the end.
                Assert.Equal(2, answered.Count);
                Assert.True(steps.All(step => step.IsPass), Packages.Log(steps));
                Assert.Equal("0", ReadAmt("IPS_OptInService", "FailedCodes"));
                Assert.Equal("0", ReadAmt("IPS_OptInService", "OptInState"));
                Assert.Equal("German", ReadAmt("IPS_ScreenSettingData", "SpriteLanguage"));
            }
            finally
            {
                running = false;
            }
        }
    }
}

using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Amt;
using PIRedirection.UserConsentCode;
using Tests.PIPower;
using Xunit;

namespace Tests.PIRedirection
{
    /// <summary>
    /// PIRedirection's packages run through TestCaseManager on the test SUT of 011, whose AMT (the
    /// HLAPI stand-in) is at 127.0.0.1; the SOL terminal is the terminal-program stand-in.
    /// </summary>
    [Collection("ConfigRepository")]
    public class RedirectionTests
    {
        private static string ReadAmt(string className, string property)
        {
            return Packages.Sut().MeBlock.GetWsmanConnection().NewReference(CimClassesUtils.GetQueryString(className, null)).Get().GetProperty(property)?.ToString();
        }

        [Fact]
        public void SolAndIderSessionsOpenAndClose()
        {
            var steps = Packages.Run("066_PIRedirection", "Sessions.pkg", "PIRedirection");

            Assert.True(steps.Take(3).All(step => step.IsPass), Packages.Log(steps));
            Assert.False(steps[3].IsPass, "IDER from a missing image");
            Assert.Equal("32768", ReadAmt("AMT_RedirectionService", "EnabledState"));
        }

        [Fact]
        public void ConsentCodeShownOnTheSutIsEnteredAndSent()
        {
            bool running = true;
            // The operator reads the code on the SUT's screen and types it into the dialog.
            var operatorAtTheConsole = new Thread(() =>
            {
                while (running)
                {
                    Thread.Sleep(100);
                    var form = Application.OpenForms.OfType<UserConsentCodeForm>().FirstOrDefault();
                    if (form == null || !form.IsHandleCreated)
                        continue;
                    string code = ReadAmt("IPS_OptInService", "OptInCode");
                    form.Invoke((Action)(() =>
                    {
                        form.Controls.Find("codeTextBox", true)[0].Text = code;
                        ((Button)form.Controls.Find("okButton", true)[0]).PerformClick();
                    }));
                    return;
                }
            }) { IsBackground = true };
            operatorAtTheConsole.Start();
            try
            {
                var steps = Packages.Run("066_PIRedirection", "UserConsent.pkg", "PIRedirection");

                // A wrong code would fail the session step; the consent process is cancelled at the end.
                Assert.True(steps.All(step => step.IsPass), Packages.Log(steps));
                Assert.Equal("0", ReadAmt("IPS_OptInService", "FailedCodes"));
                Assert.Equal("0", ReadAmt("IPS_OptInService", "OptInState"));
            }
            finally
            {
                running = false;
            }
        }
    }
}

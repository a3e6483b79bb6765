using System;
using System.Linq;
using Tests.Amt;
using Utils;
using Utils.MessagesManager;
using Xunit;

namespace Tests.PIConfiguration
{
    /// <summary>
    /// ConfirmHashes as a package through TestCaseManager: the question reaches whoever handles the
    /// user dialogs (the main window; here the test), and the answer decides the step.
    /// </summary>
    [Collection("ConfigRepository")]
    public class ConfirmHashesTests
    {
        [Theory]
        [InlineData(DialogResponse.Yes, true)]
        [InlineData(DialogResponse.No, false)]
        public void TheUsersAnswerOnTheShownHashesDecides(DialogResponse answer, bool pass)
        {
            string asked = null;
            Func<object, UserDialogEventArgs, DialogResponse> user = (sender, args) => { asked = args.StrMsg; return answer; };
            UserDialogManager.Me.UserDialogEvent += user;
            try
            {
                var steps = AmtSut.RunPackage("PIConfiguration", "PIConfiguration", "ConfirmHashes.pkg");

                Assert.Equal(pass, steps.Single().IsPass);
            }
            finally
            {
                UserDialogManager.Me.UserDialogEvent -= user;
            }
            Assert.Contains("OEM Root (Default)", asked);
            Assert.Contains("0123-4567-89AB-CDEF-0123-4567-89AB-CDEF-0123-4567", asked);
        }
    }
}

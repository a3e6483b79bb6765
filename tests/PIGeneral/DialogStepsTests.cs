using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using global::PIGeneral;
using global::PIGeneral.TextInputValueUI;
using TestCasesLib;
using Utils;
using Utils.MessagesManager;
using Utils.ResultsLog;
using Xunit;

namespace Tests.PIGeneral
{
    /// <summary>
    /// PIGeneral's operator dialogs in a package run through TestCaseManager, with operator data
    /// collected: each dialog is answered under Xvfb as an operator would, by typing and clicking;
    /// the message, the file choice and the picture go to whoever handles the user dialogs (the main
    /// window; here the test).
    /// </summary>
    [Collection("ConfigRepository")]
    public class DialogStepsTests
    {
        [Fact]
        public void OperatorAnswersQuestionsAndTypesAValue()
        {
            bool saved = Utils.Properties.Settings.Default.CollectTestOperatorDataOnFailure;
            Utils.Properties.Settings.Default.CollectTestOperatorDataOnFailure = true;
            bool notesAsked = false, ended = false;
            string shown = null, picture = null;
            Func<object, UserDialogEventArgs, DialogResponse> user = (sender, args) =>
            {
                shown = shown ?? args.StrMsg;
                if (args.FileDialog != null)
                    args.FileDialog.FileName = "/tmp/image.bin";
                if (args.MessageParams != null)
                    picture = args.MessageParams.ImagePath;
                return args.DialogType == UserDialogTypes.MediaMessage ? DialogResponse.Yes : DialogResponse.OK;
            };
            UserDialogManager.Me.UserDialogEvent += user;
            Task operatorAnswers = Task.Run(() =>
            {
                Answer<QuestionFrm>(f => { f.Controls.Find("txtNotes", true).Single().Text = "fan ok"; Click(f, "Yes"); });
                Answer<TextInputValueFrm>(f => { Controls<TextBox>(f).Single().Text = "SN123"; Click(f, "OK"); });
                Answer<QuestionFrm>(f => Click(f, "No"));
                Answer<TestOperatorNotesFrm>(f => { notesAsked = true; Click(f, "OK"); }, () => ended);
            });
            try
            {
                var steps = PackageRun.Run("DialogSteps.pkg");
                ended = true;
                operatorAnswers.Wait();

                Assert.True(steps[0].IsPass, PackageRun.Log(steps[0]));
                Assert.Contains(((IResultReader)steps[0].Logger).Records, r => r.Result == "fan ok");
                Assert.True(steps[1].IsPass, PackageRun.Log(steps[1]));
                Assert.False(steps[2].IsPass, "a question answered No");
                Assert.False(notesAsked, "operator notes asked after a question, whose dialog takes them");
                Assert.True(steps[3].IsPass, PackageRun.Log(steps[3]));
                Assert.Equal("Connect the debug cable", shown);
                Assert.True(steps[4].IsPass, PackageRun.Log(steps[4]));
                Assert.Contains("image full path = /tmp/image.bin", PackageRun.Log(steps[4]));
                Assert.True(steps[5].IsPass, PackageRun.Log(steps[5]));
                Assert.Equal(Utils.Configuration.AppConfig.GetAbsolutePath("Images/jumper.png"), picture);
            }
            finally
            {
                UserDialogManager.Me.UserDialogEvent -= user;
                Utils.Properties.Settings.Default.CollectTestOperatorDataOnFailure = saved;
            }
        }

        private static System.Collections.Generic.IEnumerable<T> Controls<T>(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => Controls<T>(c).Concat(c is T t ? new[] { t } : new T[0]));
        }

        private static void Click(Form form, string text)
        {
            Controls<Button>(form).Single(b => b.Text == text).PerformClick();
        }

        /// <summary>Waits up to 30 s (or until stopped) for the dialog to show, then answers it on its thread.</summary>
        private static void Answer<T>(Action<T> answer, Func<bool> stopped = null) where T : Form
        {
            for (int i = 0; i < 300 && !(stopped?.Invoke() ?? false); i++)
            {
                T form = null;
                try
                {
                    form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                }
                catch (InvalidOperationException)
                {
                }
                if (form != null)
                {
                    form.Invoke(() => answer(form));
                    while (form.Visible)
                        Thread.Sleep(50);
                    return;
                }
                Thread.Sleep(100);
            }
        }
    }
}

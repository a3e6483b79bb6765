using System;
using System.Threading;
using System.Windows.Forms;
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using TestCasesLib;
using Utils.Configuration;

namespace ComplianceTool
{
    /// <summary>
    /// The window's members that its other parts call and none held: the SUTs file, the step-end
    /// handler, the user-dialog time state, the flow-manager menu, the log line and a new step
    /// dropped from the steps kit.
    /// </summary>
    public partial class MainDesign : Form
    {
        private static readonly string DEFALT_SUTS_XML_FILE = AppConfig.SutsFile;

        private long _timeCounterBeforeUserDialog;
        private RichTextBox rtbLogWindow;

        /// <summary>
        /// A finished step's row is refreshed like a started one; the worker waits until the grid
        /// shows it. A pause asked for during the step takes effect here: the run waits before the
        /// next step, the step time stops, the pause window is released and Run (resume) and Stop
        /// are offered again.
        /// </summary>
        private void OnTestStepEnd(object sender, StepEndEventArgs args)
        {
            backgroundWorkerTesting.ReportProgress(_updateTestBlocksGridProgress);

            if (!_progressChangedResetEvent.WaitOne(REPORT_PROGRESS_TIMEOUT))
            {
                throw new Exception("An internal error has occurred, and PETS was unable to synchronize its operations.");
            }

            if (_runningState == Status.Paused)
            {
                _isPause = true;
                _completedAbortPauseEvent.Set();
                BeginInvoke(new Action(() =>
                {
                    btnRun.Enabled = toolStripMenuItemRunPackage.Enabled = true;
                    btnAbort.Enabled = toolStripMenuItemCancel.Enabled = true;
                }));
            }
        }

        /// <summary>
        /// While a step waits for the user (true), the elapsed step time is held; once answered
        /// (false) it continues from the held value, so the wait is not counted.
        /// </summary>
        private void OnSetTimeStateEvent(bool waitingForUser)
        {
            if (waitingForUser)
            {
                _timeCounterBeforeUserDialog = _timeCounter;
            }
            else
            {
                _timeCounter = _timeCounterBeforeUserDialog;
            }
        }

        /// <summary>The Tools menu offers the flow manager only where it is installed.</summary>
        private void CheckFlowManagerExe()
        {
            tsmTools.Visible = IsFlowMangerInstalled;
        }

        private void UiAppendTextBoxMessage(RichTextBox box, string message)
        {
            if (box == null)
            {
                return;
            }
            if (box.InvokeRequired)
            {
                box.BeginInvoke(new Action(() => UiAppendTextBoxMessage(box, message)));
                return;
            }
            box.AppendText(message + Environment.NewLine);
        }

        /// <summary>
        /// A step dragged from the steps kit (its full name, "TestSet.Step") is created and inserted
        /// at the drop row; the rows below are renumbered.
        /// </summary>
        private void DragDropNewStep(DragEventArgs e, Guid testcaseIdGuid, ITestCase testCase, int index)
        {
            string fullName = e.Data.GetData(typeof(string)) as string;
            if (string.IsNullOrEmpty(fullName) || fullName.IndexOf('.') < 0)
            {
                return;
            }
            int dot = fullName.IndexOf('.');
            ILogicTestBlock tb = TestCaseManager.Instance.Factory.CreateLogicTestBlock(fullName.Substring(0, dot), fullName.Substring(dot + 1), false);
            tb.ID = index + 1;
            testCase.AddTestBlockInSpecificPlace(tb, index);
            for (int i = 0; i < testCase.TestBlocks.Length; i++)
            {
                testCase.TestBlocks[i].ID = i + 1;
            }
            packageHasChanges = true;
            FillTestBlocksGrid(testcaseIdGuid);
        }
    }
}

/*
 * Runs a test package on a BackgroundWorker and keeps the WinForms grids and menus in step with
 * it. DoWork subscribes the test-case and step handlers, calls TestCaseManager.Instance.Exec(),
 * then unsubscribes them. Those handlers report progress and block on _progressChangedResetEvent
 * until backgroundWorkerTesting_ProgressChanged has refreshed the grids and set the event.
 * ProgressPercentage carries either the sentinel _updateTestBlocksGridProgress, which refreshes
 * the step grid, or a test-row index, which moves the running-row marker. RunWorkerCompleted saves
 * reports, shows the outcome and, in multiple-package mode, dequeues and loads the next package.
 * Pause, resume and abort switch the same controls and shared fields.
 */
using AMT_SW_GUI;
using APSCommon;
using ConfigCore;
using ConfigMe.DataStructure.Entiteis;


using PackagesManagerLib;
using DocumentFormat.OpenXml.Bibliography;
using System;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Security;
using System.Security.AccessControl;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using Intel.PeTS.TDK;
using Intel.PeTS.TDK.Plugins;
using ConfigCore.DataStructure.Info;
using TestCasesLib;
using ConfigCore.DataStructure.Entiteis;
using ComplianceTool;
using Reports;
using Utils.Exceptions;
using Utils.GlobalParameter;


namespace ComplianceTool
{
    public partial class MainDesign : Form
    {
        #region Utility

        private void ResumeTest()
        {
            // The state is set before the buttons change so any code that checks _runningState
            // already sees a running test.
            _runningState = Status.Running;

            // While resumed, only Pause is offered; run, open, save and package-editing entries
            // stay disabled until EnableGuiCompletedWork or AbortTest turns them back on.
            btnPause.Enabled = true;
            toolStripMenuItemPause.Enabled = true;

            btnRun.Enabled = false;
            toolStripMenuItemRunPackage.Enabled = false;
            toolStripMenuItemOpen.Enabled = false;
            newPackageToolStripMenuItem.Enabled = false;
            toolStripMenuItemSave.Enabled = false;
            editPackageToolStripMenuItem.Enabled = false;
            toolStripMenuItemSaveAs.Enabled = false;
            toolStripMenuItemPackageParam.Enabled = false;
            // A failure to resume is only logged, so the grid refresh below still runs and the
            // window does not stay half updated.
            try
            {
                TestCaseManager.Instance.Resume();
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
            }


            // Redraws the row the progress handler last marked as running, then selects the row of
            // the current test; getTestRow returns -1 when that test has no row, and the selection
            // is then left as it is.
            UpdateTestsRow(_prevSelectedTestRowind);
            int r = getTestRow(_currentTestCase);
            if (r != -1)
            {
                DGV_TestCases.ClearSelection();
                DGV_TestCases.Rows[r].Selected = true;
            }
            
            // Reloads the step grid for the current test so it shows the step states reached
            // before the pause.
            FillTestBlocksGrid(_currentTestCase.Uuid);
        }
        #endregion

        /// <summary>
        /// Raises the <see cref="E:TestCaseStarted"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="TestStartEventArgs"/> instance containing the event data.</param>
        private void OnTestCaseStarted(object sender, TestStartEventArgs args)
        {
            var bgWorker = backgroundWorkerTesting;

            if (bgWorker.IsBusy)
            {
                // _timeCounter is set to -1 whenever a test starts while the worker is running;
                // OnTestStepStart later sets it to 0.
                _timeCounter = -1;
            }
          
            ITestCase testCase = args.Test;

            // Checking for test case begin
            if (testCase != null && testCase.RunTest)
            {
                try
                {
                    // The last APS info is cleared only for tests that will run; a failure here is
                    // logged and does not stop the test.
                    Utils.APSInfoLogger.ResetLastAPSInfo();
                }
                catch(Exception e)
                {
                   _debugLog.DebugFormat("Error why trying to close the current APS Trace Logger :{0}", e.ToString());
                }
               
            }



            // After AbortTest calls CancelAsync, no new test becomes current; the running row is
            // still reported so the grid redraws it, and the handler returns.
            if (bgWorker.CancellationPending)
            {
                bgWorker.ReportProgress(_runningTestRowInd);

                // Blocks until ProgressChanged sets the event in its finally block; if the UI
                // thread does not answer within REPORT_PROGRESS_TIMEOUT the run stops with an
                // exception, which DoWork turns into GeneralError.
                if (!_progressChangedResetEvent.WaitOne(REPORT_PROGRESS_TIMEOUT))
                {
                    throw new Exception("An internal error has occurred, and PETS was unable to synchronize its operations");
                }

                return;
            }

            if (testCase != null)
            {
                // index reset
                Interlocked.Exchange(ref _currentStepIndex, 0);

                // Only the first iteration of a repeated test changes the network interface or the
                // current test; for example, iterations 2 and 3 of a test repeated three times
                // return here after the step index reset above.
                if (testCase.LoopIteration != 1)
                {
                    return;
                }

                // The switch to wireless happens only when the test asks for it and the SUT's
                // network SKU includes wireless; OnTestCaseEnded makes the matching switch back to
                // wired.
                SupportedNetworkInterfaces networkInterfaces = SelectedSUT.SystemBlock.NetworkSkuData.SupportedNetworkInterface;  
                if (testCase.UseWirelessAddress)
                {
                    
                    if (networkInterfaces == SupportedNetworkInterfaces.WIRED_AND_WIRELESS || networkInterfaces == SupportedNetworkInterfaces.WIRELESS_ONLY)
                    {                       
                        SetHostNetworkInterface(true);
                        SetMeNetworkInterface(true);
                        
                    }
                  
                }

                // Update the running test item
                if (testCase.RunTest)
                {
                    // _currentTestCase is swapped atomically because the UI thread reads it in
                    // ResumeTest, AbortTest and RunWorkerCompleted.
                    Interlocked.Exchange(ref _currentTestCase, testCase);
                    bgWorker.ReportProgress(_runningTestRowInd);
                    if (!_progressChangedResetEvent.WaitOne(REPORT_PROGRESS_TIMEOUT))
                    {
                        throw new Exception("An internal error has occurred, and PETS was unable to synchronize its operations");
                    }
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:TestCaseEnded"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="TestEndEventArgs"/> instance containing the event data.</param>
        private void OnTestCaseEnded(object sender, TestEndEventArgs args)
        {
            // resetFlags(3) runs first, before any progress report or early return, so it applies
            // to every test that ends.
            resetFlags(3);

            // Asks the UI thread to redraw the running row and the step grid for the test that
            // just ended.
            backgroundWorkerTesting.ReportProgress(_updateTestBlocksGridProgress);

            ITestCase testCase = args.Test;

            // Update the next test item
            if (testCase != null && testCase.LoopIteration == 1)
            {
                // The running-row index advances once per test, on its first iteration, matching
                // the first-iteration check in OnTestCaseStarted; the next test's start then
                // reports the next row.
                Interlocked.Increment(ref _runningTestRowInd);
            }

            // Checking for test case begin
            if (testCase != null)
            {
                // A test that still reports Running is treated as not finished, so its report and
                // the network restore are skipped.
                if (testCase.CurrentStatus == Status.Running)
                {
                    return;
                }

                // The test's own report and the main report are both rewritten after each finished
                // test, so results on disk stay current if a later test fails or the run is
                // aborted.
                UpdateReportLogFile(testCase);

                SupportedNetworkInterfaces networkInterfaces = SelectedSUT.SystemBlock.NetworkSkuData.SupportedNetworkInterface;
                if (testCase.UseWirelessAddress)
                {
                    if (networkInterfaces == SupportedNetworkInterfaces.WIRED_AND_WIRELESS || networkInterfaces == SupportedNetworkInterfaces.WIRELESS_ONLY)
                    {
                        SetHostNetworkInterface(false);
                        SetMeNetworkInterface(false);
                    }
                }

                // Clears the per-test step state so the next test starts with an empty
                // stepsDictionary.
                flag = false;
                stepsDictionary = new Dictionary<Guid, int>();
                if (testCase.CurrentStatus == Status.Error)
                {
                    // Only tests that end in Error go to the notification manager, together with
                    // the package failure behaviour.
                    SPC.NotificationManager.HandleNotificaiton(testCase, TestCaseManager.Instance.PacakgeFailureBehavior);
                }

            }
           
        }

        private void SetMeNetworkInterface(bool wlanDefault = false)
        {
            NetworkDetails details;
            // The role lookup returns the selected or first SYSTEM_MACHINE entity; it is used only
            // when it is a MeEntity, otherwise nothing changes.
            var me = ConfigRepository.GetSelectedOrFirstEntity(EntityRole.SYSTEM_MACHINE) as MeEntity;
            if (me != null)
            {
                if (wlanDefault)
                {
                    details = me.MeBlock.Networks.Wireless;
                }
                else
                {
                    details = me.MeBlock.Networks.Wired;
                }

                // The default is changed only when the host has a wireless network defined;
                // without one, the ME keeps its current default even when wired is asked for.
                if (SelectedSUT.SystemBlock.OsData.HostNetworks.Wireless != null)
                {
                    ConfigRepository.GetSelectedOrFirstEntity(EntityRole.SYSTEM_MACHINE);
                    me.MeBlock.Networks.SetDefault(details);
                }
            }

        }
        
        private void SetHostNetworkInterface(bool wlanDefault = false)
        {
            NetworkDetails networkD;
            // The wireless argument picks the host's wireless network, otherwise the wired one, as
            // the candidate default.
            if (wlanDefault)
            {
                networkD = SelectedSUT.SystemBlock.OsData.HostNetworks.Wireless;

            }
            else
            {
                networkD = SelectedSUT.SystemBlock.OsData.HostNetworks.Wired;
            }

            // Same guard as in SetMeNetworkInterface: with no host wireless network defined, the
            // host default is left as it is.
            if (SelectedSUT.SystemBlock.OsData.HostNetworks.Wireless != null)
            {
                SelectedSUT.SystemBlock.OsData.HostNetworks.SetDefault(networkD);
            }
            
        }

        private void UpdateReportLogFile(ITestCase testCase)
        {
            // The test-case report is written before the main report, which takes in that test's
            // result.
            _report.SaveTestCaseReport(testCase);
            _report.SaveMainReport();
        }

        /// <summary>
        /// Raises the <see cref="E:TestStepStarted"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="StepStartEventArgs"/> instance containing the event data.</param>
        private void OnTestStepStart(object sender, StepStartEventArgs args)
        {
            // The step timer restarts at 0 for a new step, but not for the first step start after
            // a resume, so time already counted before the pause is kept.
            if (!_isPause && !_continueFromPause)
            {
                _timeCounter = 0;
            }
            else
            {
                // The continue flag is cleared here so that only one step start keeps the counter;
                // the next step resets it again.
                _continueFromPause = false;
            }
        
            // Each step start reports the sentinel so the UI marks the previous and next step
            // rows, then waits for that redraw before the step runs.
            backgroundWorkerTesting.ReportProgress(_updateTestBlocksGridProgress);

            if (!_progressChangedResetEvent.WaitOne(REPORT_PROGRESS_TIMEOUT))
            {
                throw new Exception("An internal error has occurred, and PETS was unable to synchronize its operations.");
            }
        }

        private void backgroundWorkerTesting_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bgWorker = sender as BackgroundWorker;
            // e.Argument must be a TestWork; a different type throws here and ends the run as
            // GeneralError through the catch below.
            TestWork tWorker = (TestWork)e.Argument;
            try
            {
				DGV_TestCases.Update();						  
                // Tests run only when a SUT is selected, meaning SelectedSUT differs from
                // nullAMTProperties, and no cancel is pending; otherwise the code below only sets
                // the result.
                if (bgWorker != null && !bgWorker.CancellationPending && !(SelectedSUT.Equals(nullAMTProperties)))
                {
                     // The first report passes the TestWork as user state and waits, so the UI has
                     // redrawn the grids before any test event arrives.
                     bgWorker.ReportProgress(_updateTestBlocksGridProgress, tWorker);
                    if (!_progressChangedResetEvent.WaitOne(REPORT_PROGRESS_TIMEOUT))
                    {
                        throw new Exception("An internal error has occurred, and PETS was unable to synchronize its operations");
                    }

                    bool switchToWirelessMode = false;

                    // The remote interface comes from a global parameter; when it is missing or
                    // empty, the run uses the SUT's own default interface.
                    if (GlobalParameterManager.Instance.Exist(REMOTE_INTERFACE_GLOBAL_NAME) &&
                        !string.IsNullOrEmpty(GlobalParameterManager.Instance[REMOTE_INTERFACE_GLOBAL_NAME]))
                    {
                        NetworkInterface ni;
                        // The parse ignores case; if it fails, ni keeps the enum's default value
                        // and that value is compared below.
                        Enum.TryParse(GlobalParameterManager.Instance[REMOTE_INTERFACE_GLOBAL_NAME], true, out ni);

                        // Check if running test over wireless
                        if (ni == NetworkInterface.WLAN)
                        {
                            // Cannot continue if WiFi is not supported/enabled
                            if (SelectedSUT.SystemBlock.OsData.HostNetworks.Wireless == null)
                            {
                                // A WLAN remote interface with no host wireless network cannot
                                // run, so the worker stops with RemoteInterfaceMismatch before
                                // changing any settings.
                                e.Result = BackgroundWorkerTestingResult.RemoteInterfaceMismatch;
                                return;
                            }

                            switchToWirelessMode = true;
                        }
                    }
                  
                    SystemEntity SUTEntity = (SystemEntity)ConfigRepository.GetSelectedOrFirstEntity(EntityRole.SYSTEM_MACHINE);
                    // The current default interface is saved so it can be put back after Exec when
                    // the run switches it to WLAN.
                    NetworkInterface originalDefaultInterface = SUTEntity.SystemBlock.NetworkSkuData.DefaultNetworkInterface;

                    // Change interface to WLAN if needed
                    if (switchToWirelessMode)
                    {
                        SUTEntity.SystemBlock.NetworkSkuData.DefaultNetworkInterface = NetworkInterface.WLAN;
                    }

                    // Removing each handler before adding it keeps it from being attached twice,
                    // for example when an earlier run left its subscriptions in place.
                    TestCaseManager.Instance.EventUtils.TestStart -= OnTestCaseStarted;
                    TestCaseManager.Instance.EventUtils.TestEnd -= OnTestCaseEnded;
                    TestCaseManager.Instance.EventUtils.StepStart -= OnTestStepStart;
                    TestCaseManager.Instance.EventUtils.StepEnd -= OnTestStepEnd;

                    TestCaseManager.Instance.EventUtils.TestStart += OnTestCaseStarted;
                    TestCaseManager.Instance.EventUtils.TestEnd += OnTestCaseEnded;
                    TestCaseManager.Instance.EventUtils.StepStart += OnTestStepStart;
                    TestCaseManager.Instance.EventUtils.StepEnd += OnTestStepEnd;

                    // The running-row index starts at 0 for the new run; OnTestCaseEnded moves it
                    // forward one row per test.
                    Interlocked.Exchange(ref _runningTestRowInd, 0);
                    // Runs the whole package; the subscribed handlers update the UI while it runs,
                    // and control returns here when the package ends or is aborted.
                    TestCaseManager.Instance.Exec();

                    // Unsubscribe
                    TestCaseManager.Instance.EventUtils.TestStart -= OnTestCaseStarted;
                    TestCaseManager.Instance.EventUtils.TestEnd -= OnTestCaseEnded;
                    TestCaseManager.Instance.EventUtils.StepStart -= OnTestStepStart;
                    TestCaseManager.Instance.EventUtils.StepEnd -= OnTestStepEnd;

                    // Restore the original default interface: in case we chenged it to WLAN mode

                    SUTEntity.SystemBlock.NetworkSkuData.DefaultNetworkInterface = originalDefaultInterface;
                    // The final row index goes to the UI so the last test row is redrawn; the
                    // index is reset to 0 before waiting, which does not change the value already
                    // reported.
                    bgWorker.ReportProgress(_runningTestRowInd);
                    Interlocked.Exchange(ref _runningTestRowInd, 0);
                    if (!_progressChangedResetEvent.WaitOne(REPORT_PROGRESS_TIMEOUT))
                    {
                        throw new Exception("An internal error has occurred, and PETS was unable to synchronize its operations");
                    }

                    // Marks the run completed; the block below can replace this with Canceled when
                    // a cancel is pending.
                    e.Result = BackgroundWorkerTestingResult.Completed;
                }

                // This runs on every path that does not throw, so the result is Canceled or
                // Completed even when the run was skipped because no SUT was selected.
                if (bgWorker != null)
                {
                    if (bgWorker.CancellationPending)
                    {
                        e.Result = BackgroundWorkerTestingResult.Canceled;
                    }
                    else
                    {
                        e.Result = BackgroundWorkerTestingResult.Completed;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a synchronisation timeout from the handlers, is logged
                // and ends the run as GeneralError.
                ex.ReportToDebugLog(_debugLog);
                e.Result = BackgroundWorkerTestingResult.GeneralError;
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the backgroundWorkerTesting control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private void backgroundWorkerTesting_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            try
            {
                // Runs on the UI thread once DoWork returns; it first redraws the last running row
                // and the step grid of the last test that ran.
                UpdateTestsRow(_prevSelectedTestRowind);

                // The step index is reset so the next run starts its step lookup from the first
                // step.
                _currentStepIndex = 0;
                // Update the last test item
                if (_currentTestCase != null)
                {
                    FillTestBlocksGrid(_currentTestCase.Uuid);
                }
                // A single-package run always gets its controls back here; in multiple-package
                // mode this happens only on cancel, because otherwise the next package starts
                // below.
                if (!_runMultiple || (_runMultiple && ((BackgroundWorkerTestingResult)e.Result) == BackgroundWorkerTestingResult.Canceled))
                {
                    EnableGuiCompletedWork();
                }

                _runningState = Status.NotRunning;

                BackgroundWorkerTestingResult execResult;

                // If e.Result cannot be cast, for example when it is null, the error is logged and
                // the run is treated as Completed.
                try
                {
                    execResult = (BackgroundWorkerTestingResult)e.Result;
                }
                catch (Exception ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                    execResult = BackgroundWorkerTestingResult.Completed;
                }

                bool reportSaveFailed = false;
                if (_runMultiple)
                {
                    // Each finished package counts toward _noPackagesToRun, which decides below
                    // whether another package is loaded.
                    _packagesExecuted++;
                }
                if (_runMultiple && (!IsSkipped))
                {
                    _report.PackagesResultOutputPath = txtPackagesResultsPath.Text;
                }
                // Reports are saved for a single-package run, and for a multiple-package run only
                // when this package was not skipped; SaveReports returns true on failure.
                if ((!_runMultiple) || (_runMultiple && IsSkipped == false))
                {
                    reportSaveFailed = this.SaveReports();

                    if (_runMultiple)
                    {
                        PackageReportName = _report.DirectoryName;
                        // Column 4 of the package row shows the report folder name of the package
                        // that just ran.
                        DGV_Packages.Rows[dequeRowIndex].Cells[4].Value = PackageReportName;
                    }

                }
              
                string message;
                string caption = "Information";

                // Chooses the message for the result; only GeneralError uses the "Error" caption.
                switch (execResult)
                {
                    case BackgroundWorkerTestingResult.Canceled:
                        TestCaseRepeat.ReadOnly = false; 
                        TestCaseFailureBehavior.ReadOnly = false;
                        TestCaseRun.ReadOnly = false;
                        TestBlockRun.ReadOnly = false;
                        TestBlockFailureBehavior.ReadOnly = false;
                        // On cancel, the step and test settings become editable again and
                        // _completedAbortPauseEvent is set, the event that AbortTest passes to its
                        // stop progress window.
                        _completedAbortPauseEvent.Set();
                        this.BringToFront();
                        _stopButtonClicked = true;
                        message = "Test canceled";
                        break;
                    case BackgroundWorkerTestingResult.ConnecteionFailed:
                        message = "Test did not run because connection failed";
                        break;
                    case BackgroundWorkerTestingResult.RemoteInterfaceMismatch:
                        message = "Test cannot be executed since RemoteInterface is set to WLAN, while wireless address is empty";
                        break;
                    case BackgroundWorkerTestingResult.GeneralError:
                        caption = "Error";
                        message = "An internal error has occurred and PETS is unable to run the program properly";
                        break;
                    default:
                        message = "Test Completed";
                        break;
                }
                // Single-package runs clear sysInfo, run the notification manager and show the
                // result, except on cancel, where the user already pressed Stop.
                if(!_runMultiple)
                {
                    sysInfo = string.Empty;
                    SPC.NotificationManager.HandleNotificaiton();
                    if (execResult != BackgroundWorkerTestingResult.Canceled)
                    {
                        ProgramMessage.ShowMessage(message, caption, this);
                    }
                }

                // When the report could not be written, the report viewers and the
                // failure-behaviour menu stay disabled so nothing opens an incomplete report.
                if (reportSaveFailed && !_runMultiple)
                {
                    btnReport.Enabled = false;
                    toolStripViewTCReport.Enabled = false;
                    DisableEnableMenuItemSelection(toolStripMenuItemFailureBehavior, false);
                    toolStripMenuItemReport.Enabled = false;
                    ProgramMessage.ShowErrorMessage("Unable to write run report", "Error", this);
                }

                // The current test is cleared so a later AbortTest does not call Abort on the
                // manager for a test that has already finished.
                Interlocked.Exchange(ref _currentTestCase, null);

                AutomatedGui.RunEnded();

                
                if (_runMultiple)
                
                {
                 
                    GridPackageStatus(dequeRowIndex);
                    IntializeStatus();
                    // The next package's file name and grid row come from the queue; if the queue
                    // is empty, the previous values remain.
                    if (_multiplePackages.Count > 0)
                    {
                        queuePackages = _multiplePackages.Dequeue();
                        dequeFileName = queuePackages.Item1;
                        dequeRowIndex = queuePackages.Item2;
                       
                    }

                    // The next package is loaded and started only when the run was not canceled
                    // and packages are left; for example, with 3 queued packages and 2 executed,
                    // the third one starts here.
                    if(execResult != BackgroundWorkerTestingResult.Canceled && _noPackagesToRun != _packagesExecuted)
                    {
                        LoadProjectAndUpdateGui(dequeFileName);
                        if (cbxManualTests.Checked)
                        {
                            SelectAllMultipleAutomatedTests();
                        }
                            
                        InitializePackagesGrid();
                        HandleThePlayButton();
                        CheckIfSkipped();

                    }
                    // Once all packages are done or the user canceled, the multiple-package
                    // controls and the normal run controls are enabled again.
                    if (_noPackagesToRun == _packagesExecuted || execResult == BackgroundWorkerTestingResult.Canceled)
                    {
                        sysInfo = string.Empty;
                        _checkPackageFailureBehavior = true;
                        EnableMultipleControls(true);
                        EnableGuiCompletedWork();
                    }

                  

                }
            }
            finally
            {
                // A close that was requested during the run happens only here, after the reports
                // are saved, and runs even if the code above throws.
                if (_closeForm)
                {
                    Close();
                }
            }
            
        }

        private void EnableGuiCompletedWork()
        {
            toolStripMenuItemCancel.Enabled = false;
            toolStripMenuItemPause.Enabled = false;
            toolStripMenuItemRunPackage.Text = "Run";
            toolStripMenuItemRunPackage.Enabled = true;
            toolStripMenuItemOpen.Enabled = true;
            toolStripMenuItemSaveAs.Enabled = true;
            toolStripMenuItemSave.Enabled = true;
            editPackageToolStripMenuItem.Enabled = true;
            newPackageToolStripMenuItem.Enabled = true;
            recentPackagesToolStripMenuItem.Enabled = true;
            runMultiplePackagesToolStripMenuItem.Enabled = true;
            _mruManager.EnableOwnerMenuItem();
            btnAbort.Enabled = false;
            btnRun.Enabled = true;
            btnPause.Enabled = false;
            btnReport.Enabled = true;
            toolStripViewTCReport.Enabled = true;
            DisableEnableMenuItemSelection(toolStripMenuItemFailureBehavior, true);
            EnableEditModeControls(true);
            toolStripMenuItemReport.Enabled = true;
            TestCaseRepeat.ReadOnly = false;
            TestCaseFailureBehavior.ReadOnly = false;
            TestCaseRun.ReadOnly = false;
            TestBlockRun.ReadOnly = false;
            TestBlockFailureBehavior.ReadOnly = false;
            toolStripMenuItemOpen.Enabled = true;
            recentPackagesToolStripMenuItem.Enabled = true;
            _mruManager.EnableOwnerMenuItem();
            // The package-parameters entry is disabled when there are no global parameters outside
            // edit mode, or when the only parameter's name starts with "@@"; for example, a single
            // parameter named "@@x" leaves it disabled even in edit mode.
            if ((GlobalParameterManager.Instance.Names.Length == 0) && !_editMode )
            {
                toolStripMenuItemPackageParam.Enabled = false;
            }
            else if ((GlobalParameterManager.Instance.Names.Length == 1) && (GlobalParameterManager.Instance.Names[0].StartsWith("@@")))
            {
                toolStripMenuItemPackageParam.Enabled = false;
            }
            else
            {
                toolStripMenuItemPackageParam.Enabled = true;
            }

           

           
        }

        private bool SaveReports()
        {
            // ret is true only on failure, so callers read the return value as "save failed".
            bool ret = false;
            try
            {
                // The main report is always saved; only multiple-package runs also build the Excel
                // report.
                _report.SaveMainReport();
                if (_runMultiple)
                {

                    // The Excel report is built inside a modal progress window; an exception there
                    // is shown from ExceptionCaught and does not set ret, so only SaveMainReport
                    // or window errors make the save count as failed.
                    using (var progressWindow = new ProgressWindow(new Action<BackgroundWorker, DoWorkEventArgs, object[]>((bg, e, args) => _report.GenerateExcelReport()), null, "Execution Reports", "PETS is saving the test results report. Please wait...", false, false))
                    {
                        progressWindow.ShowDialog(this);

                        if (progressWindow.ExceptionCaught != null)
                        {
                            ProgramMessage.ShowErrorMessage("Saving PETS Test Results \n" + progressWindow.ExceptionCaught.Message, "Failure");
                        }
                    }
                    
                }


            }
            catch (Exception)
            {
                ret = true;
            }
            finally
            {
                // CloseReport runs on both success and failure, so the report is closed before the
                // next package or run.
                _report.CloseReport();
            }
            return ret;
        }

        private void toolStripMenuItemPause_Click(object sender, System.EventArgs e)
        {
            PauseTest();
        }

        private void toolStripMenuItemCancel_Click(object sender, System.EventArgs e)
        {
            AbortTest();
        }

        private void AbortTest()
        {
            // resetFlags(2) runs first, then a wait cursor and a progress window are shown; that
            // window is given _completedAbortPauseEvent, which this method and RunWorkerCompleted
            // set.
            resetFlags(2);
            Cursor.Current = Cursors.WaitCursor;
            _debugLog.DebugFormat("---> AbortTest()");

            createProgressWindows("Stop", "Stopping in progress...", _completedAbortPauseEvent);
            // Notifies the test case about the test termination
            if (_currentTestCase != null)
            {
                _debugLog.DebugFormat("---> TestCaseManager.Instance.Abort()");
                TestCaseManager.Instance.Abort();
                _debugLog.DebugFormat("<--- TestCaseManager.Instance.Abort()");
            }

            _debugLog.DebugFormat("---> backgroundWorkerTesting.CancelAsync()");
            // CancelAsync only sets CancellationPending; OnTestCaseStarted and DoWork check it,
            // and the run ends through RunWorkerCompleted with Canceled.
            backgroundWorkerTesting.CancelAsync();
            _debugLog.DebugFormat("<--- backgroundWorkerTesting.CancelAsync()");

            _completedAbortPauseEvent.Set();
            toolStripMenuItemCancel.Enabled = false;
            toolStripMenuItemPause.Text = "Pause";
            toolStripMenuItemPause.Enabled = false;

            btnAbort.Enabled = false;
            btnPause.Enabled = false;

            // While the worker is still busy, Run stays disabled; RunWorkerCompleted enables it
            // later through EnableGuiCompletedWork.
            if (backgroundWorkerTesting.IsBusy)
            {
                toolStripMenuItemRunPackage.Enabled = false;
                btnRun.Enabled = false;
            }
            else
            {
                toolStripMenuItemRunPackage.Text = "Run";
                toolStripMenuItemRunPackage.Enabled = true;
                btnRun.Enabled = true;
                toolStripMenuItemOpen.Enabled = true;
                newPackageToolStripMenuItem.Enabled = true;
                recentPackagesToolStripMenuItem.Enabled = true;
                runMultiplePackagesToolStripMenuItem.Enabled = true;
                _mruManager.EnableOwnerMenuItem();
            }

            UpdateTestsRow(_prevSelectedTestRowind);
            // If the running row is selected, its step grid is reloaded from the test UUID stored
            // in the row's Tag; otherwise selecting the row triggers whatever selection handling
            // the grid has.
            if (DGV_TestCases.Rows[_prevSelectedTestRowind].Selected)
            {
                Guid uuid = (Guid)DGV_TestCases.Rows[_prevSelectedTestRowind].Tag;
                FillTestBlocksGrid(uuid);
            }
            else
            {
                DGV_TestCases.Rows[_prevSelectedTestRowind].Selected = true;
            }

            _debugLog.DebugFormat("<--- AbortTest()");
        }

        /// <summary>
        /// Gets the next index of the step to run.
        /// </summary>
        /// <param name="uuid">The uuid of the test case to run.</param>
        /// <returns></returns>
        private int getNextStepToRun(Guid uuid)
        {
            // Reads the test's blocks, its actual failure behaviour and its current block;
            // GetTestCase is called three times for the same UUID.
            ILogicTestBlock[] tBlocks = TestCaseManager.Instance.GetTestCase(uuid).TestBlocks;
            TestItemFailureBehavior iFailureBehavior = TestCaseManager.Instance.GetTestCase(uuid).ActualFailureBehavior;
            ILogicTestBlock currentTestblock = TestCaseManager.Instance.GetTestCase(uuid).CurrentTestBlock;
            
            // Resolves the failure behaviour from the current block upward: block, then test case,
            // then package, and DoNotOverrideChain if all three are OverrideChild. For example, a
            // block OverrideChild, test OverrideChild and package ContinueOnStepError gives
            // ContinueOnStepError.
            if (currentTestblock != null)
            {
                TestItemFailureBehavior failureBehavior = currentTestblock.FailureBehavior;

                if (failureBehavior == TestItemFailureBehavior.OverrideChild)
                {
                    failureBehavior = TestCaseManager.Instance.GetTestCase(uuid).FailureBehavior;
                }

                if (failureBehavior == TestItemFailureBehavior.OverrideChild)
                {
                    failureBehavior = TestCaseManager.Instance.PacakgeFailureBehavior;
                }

                if (failureBehavior == TestItemFailureBehavior.OverrideChild)
                {
                    failureBehavior = TestItemFailureBehavior.DoNotOverrideChain;
                }

                iFailureBehavior = failureBehavior;
            }
            // The sub-test list and the step map come from the manager each call. StepsWithSkipped
            // keys are step indices, and each key minus its value is compared with SubTestIndex
            // entries.
            SubTestIndex = TestCaseManager.Instance.SubTestIndex;

            StepsWithSkipped = TestCaseManager.Instance.StepsWithSkipped;
            if (iFailureBehavior == TestItemFailureBehavior.ContinueOnStepError)
            {
                // No step has run yet, so the first key of the map is returned; an empty map gives
                // 0.
                if (_currentStepIndex <= 0)
                {
                    return StepsWithSkipped.FirstOrDefault().Key;
                }

                // The block before the current index failed without a warning: the next step is
                // the key whose key minus value equals the first sub-test index, and that sub-test
                // index is consumed. With no sub-tests left the result is -1, which
                // ProgressChanged treats as "no next step".
                if (tBlocks[_currentStepIndex - 1].IsPass == false && tBlocks[_currentStepIndex - 1].isWarning == false)
                {
                    int n = SubTestIndex.FirstOrDefault();
                    // FirstOrDefault returns 0 when no key matches; for example, with map {0:0,
                    // 1:0, 4:1} and first sub-test index 3, key 4 is picked because 4 - 1 = 3.
                    int nextIndex = StepsWithSkipped.Where(value => value.Key - value.Value == n).Select(value => value.Key).FirstOrDefault();
                 
                    if (SubTestIndex.Count > 0)
                    {
                        SubTestIndex.RemoveAt(0);
                        _currentStepIndex = nextIndex;
                    }
                    else
                    {
                        _currentStepIndex = -1;
                    }

                    return _currentStepIndex;
                }
                else if (tBlocks[_currentStepIndex - 1].IsPass == true || (tBlocks[_currentStepIndex - 1].IsPass == false && tBlocks[_currentStepIndex - 1].isWarning == true))
                {
                    // After a pass or a warning, the next step is the first key at or after the
                    // current index; for example, map {0:0, 1:0, 3:1} and index 2 gives 3.
                    int nextIndex = StepsWithSkipped.Where(value => value.Key >= _currentStepIndex).Select(value => value.Key).FirstOrDefault();
                    _currentStepIndex = nextIndex;
                    
                    if (SubTestIndex.Count > 0)
                    {
                        // The first sub-test index is dropped once reached; continuing the
                        // example, 3 - map[3] = 2, so a first sub-test index of 2 is removed.
                        if (_currentStepIndex - StepsWithSkipped[_currentStepIndex] >= SubTestIndex[0])
                        {
                            SubTestIndex.RemoveAt(0);
                        }
                    }

                    return _currentStepIndex;
                }
                else
                {
                    return 0;
                }
            }

            // For any other failure behaviour, the next step is the first key at or after the
            // current index, or -1 when the map is empty.
            if(StepsWithSkipped.Count > 0)
            {
                int nextIndex = StepsWithSkipped.Where(value => value.Key >= _currentStepIndex).Select(value => value.Key).FirstOrDefault();
                _currentStepIndex = nextIndex;
            }
            else
            {
                _currentStepIndex = -1;
            }

            return _currentStepIndex;
        }

        /// <summary>
        /// Handles the ProgressChanged event of the backgroundWorkerTesting control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ProgressChangedEventArgs"/> instance containing the event data.</param>
        private void backgroundWorkerTesting_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // Runs on the UI thread for each ReportProgress call; the worker waits on
                // _progressChangedResetEvent until the finally block below sets it.
                Cursor.Current = Cursors.Default;    // reset cursor
                // The sentinel value asks for a step-grid refresh; any other value is a test-row
                // index.
                if (e.ProgressPercentage == _updateTestBlocksGridProgress)
                {
                    UpdateTestsRow(_prevSelectedTestRowind);

                    if (DGV_TestCases.Rows[_prevSelectedTestRowind].Selected)
                    {
                        Guid uuid = (Guid)DGV_TestCases.Rows[_prevSelectedTestRowind].Tag;

                        // The row of the step that just ran is redrawn, the index moves to the
                        // next step, and that step's row is redrawn too unless there is none (-1).
                        UpdateTbRow(uuid, _currentStepIndex);

                        Interlocked.Exchange(ref _currentStepIndex, getNextStepToRun(uuid));
                        if (_currentStepIndex != -1)
                        {
                            UpdateTbRow(uuid, _currentStepIndex);
                        }

                    }
                    else
                    {
                        // When the running row is not selected, it is selected instead, and the
                        // step grid is not changed here.
                        DGV_TestCases.Rows[_prevSelectedTestRowind].Selected = true;
                    }
                    
                }
                else
                {                	
                    BackgroundWorker bgWorker = (BackgroundWorker)sender;

                    // After a cancel, only the previous running row is redrawn and the running-row
                    // marker stays where it is.
                    if (bgWorker.CancellationPending)
                    {
                        UpdateTestsRow(_prevSelectedTestRowind);
                    }
                    else
                    {
                        int curRow = e.ProgressPercentage;

                        // A row index equal to RowCount is reported after the last test, so both
                        // the last row and that index are redrawn instead of moving a progress
                        // marker.
                        if (curRow == DGV_TestCases.RowCount)
                        {
                            UpdateTestsRow(_prevSelectedTestRowind);
                            UpdateTestsRow(curRow);
                        }
                        else
                        {
                            UpdateTestCaseProgress(_prevSelectedTestRowind, curRow);
                        }

                        // The reported row becomes the new running row used by the next refresh
                        // and by AbortTest, ResumeTest and RunWorkerCompleted.
                        _prevSelectedTestRowind = curRow;

                    }
                }
            }
            catch (Exception)
            {
                // ignore in case of sudden exit. There is nothing that should not simply be ignored
            }
            finally
            {
                // The event is set even after an exception; without it the waiting worker would
                // time out and end the run with GeneralError.
                _progressChangedResetEvent.Set();
            }
        }


        
    }
}

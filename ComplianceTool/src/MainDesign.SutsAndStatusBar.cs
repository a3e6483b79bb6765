/*
 * Drives the SUT side of the main window: the drop-down menu of configured systems, switching the
 * selected system, the SUT label, the status bar (network addresses, elapsed step time, power, ME
 * and power-source state) and the edit-mode toolbar for test cases. Choosing a SUT marks it as the
 * only Selected entity in ConfigRepository, saves the repository, reconfigures the power provider
 * and then calls RefreshSUTInfo. RefreshSUTInfo redraws the label and status bar, starts a
 * background SysScope check and may reload the open package. UpdateSutManagementToolStrip rebuilds
 * the menu from ConfigRepository.AllEntities and brings _selectedSuts back in line with the
 * repository. Fields such as _SutsMenuOpend, _sutMenuShouldBeClosed, _timeCounter and
 * _preTimeCounterValue carry state between event handlers and between successive status-bar
 * updates.
 */
using AMT_SW_GUI;
using ComplianceTool.Properties;
using ConfigCore.ConfigEngine;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigLayout.Engine;
using ConfigMe.DataStructure.Blocks;
using Intel.PeTS.TDK;
using PetsPowerDataStructure;
using Power;
using PowerDataStructure;
using RemoteUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TestCasesLib;
using Utils;
using Utils.Configuration;
using Utils.OSUtilities;

namespace ComplianceTool
{
    public partial class MainDesign : Form
    {
        /// <summary>
        /// Refreshes the status cell of test-case row ind from TestCaseManager. The same index
        /// addresses both TestCases and the grid rows, so both must be in the same order. An index
        /// past the end returns after only hiding the processing picture. While a case is running,
        /// the cell shows "(iteration/count)", for example "(2/5)", and the step grid is rebuilt
        /// only when that text changes, that is, once per new loop iteration. Any status other than
        /// Running or Fail also rebuilds the grid.
        /// </summary>
        private void UpdateTestsRow(int ind)
        {
            pictureBoxProcessing_Test.Visible = false;
            var tcs = TestCaseManager.Instance.TestCases;
            if (ind >= tcs.Length)
            {
                return;
            }
            var tc = tcs[ind];
            string status = tc.CurrentStatus.ToString();
            if (tc.CurrentStatus == Status.Running)
            {
                status = String.Format("({0}/{1})", tc.LoopIteration, tc.LoopCounter);
                if (!status.Equals(DGV_TestCases.Rows[ind].Cells[TcColumns.TestCaseStatus.ToString()].Value.ToString()))
                {
                    // The shared step index is reset atomically before the step grid is rebuilt
                    // for the test case whose Guid is stored in the row's Tag.
                    Interlocked.Exchange(ref _currentStepIndex, 0);
                    FillTestBlocksGrid((Guid)DGV_TestCases.Rows[ind].Tag);
                }
            }
            else if (tc.CurrentStatus == Status.Fail)
            {
                // Finished (the test case's Fail, its result in IsPass) is shown as Passed or Failed.
                status = tc.IsPass ? Status.Passed.ToString() : Status.Failed.ToString();
            }
            else
            {
                Interlocked.Exchange(ref _currentStepIndex, 0);
                FillTestBlocksGrid((Guid)DGV_TestCases.Rows[ind].Tag);
            }

            DGV_TestCases.Rows[ind].Cells[TcColumns.TestCaseStatus.ToString()].Value = status;
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            PauseTest();
        }

        private void btnAbort_Click(object sender, EventArgs e)
        {
            AbortTest();
        }

      
        /// <summary>
        /// Sets the pause, stop and abort flags for a state change. Option 1 resumes from pause.
        /// Option 2 resumes and marks the run aborted, leaving _stopButtonClicked as it is. Option
        /// 3 clears everything, including _isAborted. Any other value clears the same flags as 3
        /// but leaves _isAborted unchanged.
        /// </summary>
        private void resetFlags(int option = 0)
        {
            switch (option)
            {
                case 1:
                    _continueFromPause = true;
                    _isPause = false;
                    _stopButtonClicked = false;
                    break;
                case 2:
                    _continueFromPause = true;
                    _isPause = false;
                    _isAborted = true;
                    break;
                case 3:
                    _continueFromPause = false;
                    _isPause = false;
                    _stopButtonClicked = false;
                    _isAborted = false;
                    break;
                default:
                    _continueFromPause = false;
                    _isPause = false;
                    _stopButtonClicked = false;
                    break;
            }
        }
        /// <summary>
        /// Acts only when a SUT is selected and has a name. The combined BothExternalAndAPS
        /// provider type is written back to the SUT's device block as None before any provider work
        /// is done, so that value is never configured. The update then runs only if
        /// PetsPowerProvider reports that one is required.
        /// </summary>
        public void UpdateCurrentSutPowerProvider()
        {
            if (_selectedSuts.Count > 0 && !string.IsNullOrEmpty(SelectedSUT.UniqueName))
            {

                if (SelectedSUT.DeviceBlock.Aps.ProviderType == PowerProviderType.BothExternalAndAPS)
                {
                    SelectedSUT.DeviceBlock.Aps.ProviderType = PowerProviderType.None;
                }

                try
                {
                    if (PetsPowerProvider.UpdateForPowerProviderRequired(SelectedSUT.DeviceBlock.Aps.ProviderType))
                    {
                        // The configuration runs in a modal, non-cancellable progress window. An
                        // exception inside the worker comes back through ExceptionCaught rather
                        // than being thrown, so it is checked here. The outer catch handles
                        // failures raised by the requirement check or by the dialog itself.
                        using (var progressWindow = new ProgressWindow(new Action<BackgroundWorker, DoWorkEventArgs, object[]>((w, e, pars_array) =>
                        {
                            PetsPowerProvider.UpdateAndConfigPowerProvider(SelectedSUT.DeviceBlock.Aps,true);
                        }), null, "PETS Power Provider", "Configuring PETS power provider", cancelButton: false, isCancellable: false))
                        {
                            progressWindow.ShowDialog(this);
                            if (progressWindow.ExceptionCaught != null)
                            {
                                ProgramMessage.ShowErrorMessage("Configuring PETS power provider failed. Please check the connection between the console and the selected power provider device.", "PETS Power Provider");
                            }
                        }
                    }
                }
                catch
                {
                    ProgramMessage.ShowErrorMessage("Configuring PETS power provider failed. Please check the connection between the console and the selected power provider device.", "PETS Power Provider");
                }
            }
        }
        private void buttonSUT_Click(object sender, EventArgs e)
        {
            
            // An empty page name is passed to the layout manager as the page to open, then the
            // info reader is set again.
            DisplaySutConfigGui(string.Empty);
            SetInfoReader();
        }

        /// <summary>
        /// Only fills the menu and power provider when the repository has no entities yet.
        /// Otherwise it does nothing.
        /// </summary>
        private void LoadSutDataToMenu(bool silent)
        {
            if (ConfigRepository.AllEntities.Count == 0)
            {
                UpdateSutManagementToolStrip(silent);
                UpdateCurrentSutPowerProvider();
            }
        }

        private void OpenSutsMenu()
        {
            UpdateSutManagementToolStrip(false);
            // Each menu item is given 22 pixels. For example, three SUTs plus the separator and
            // the manage item make five items, or 110 pixels. The menu opens just below Ip_panel,
            // one pixel in from its left edge.
            SutsMenuStrip.Height = SutsMenuStrip.Items.Count * 22;
            var loc = new Point(1, Ip_panel.Height);
            SutsMenuStrip.Show(Ip_panel, loc);
            SetInfoReader();
            
        }

        /// <summary>
        /// Opens the SUT configuration UI, optionally at pageName. If the repository is empty, the
        /// menu and power provider are filled first. The layout manager is configured lazily from
        /// AppConfig.ConfigLayoutSettingsPath in a progress window. IsConfigured is checked again
        /// afterwards because that configuration can fail, and in that case the layout is not
        /// shown. The first argument to DisplayConfigLayout is true whenever a run is in progress,
        /// running or paused. After the layout returns, the menu, power provider and status bar are
        /// refreshed, but only when no test worker is busy.
        /// </summary>
        private void DisplaySutConfigGui(string pageName)
        {
            try
            {
                if (ConfigRepository.AllEntities.Count == 0)
                {
                    UpdateSutManagementToolStrip(false);
                    UpdateCurrentSutPowerProvider();
                }
                if (!ConfigLayoutManager.Instance.IsConfigured)
                {
                    using (var progressWindow = new ProgressWindow(new Action<BackgroundWorker, DoWorkEventArgs, object[]>((w, e, pars_array) =>
                    {
                        ConfigLayoutManager.Instance.Configure(AppConfig.ConfigLayoutSettingsPath);
                    }), null, "Config UI initialization", "Loading Config UI plugins", cancelButton: false, isCancellable: false))
                    {
                        progressWindow.ShowDialog(this);
                        if (progressWindow.ExceptionCaught != null)
                        {
                            ProgramMessage.ShowErrorMessage("Loading Config UI plugins\n" + progressWindow.ExceptionCaught.Message, "Failure");
                        }
                    }
                }
                if (ConfigLayoutManager.Instance.IsConfigured)
                {
                    ConfigLayoutManager.Instance.DisplayConfigLayout(_runningState != Status.NotRunning, pageName);

                    if (!backgroundWorkerTesting.IsBusy)
                    {
                        UpdateSutManagementToolStrip(false);
                        UpdateCurrentSutPowerProvider();
                        UpdateStatusBar();
                    }
                }
            }
            catch (UnauthorizedAccessException exception)
            {
                // An access failure is reported as a permissions problem while saving SUT data.
                // Every other exception is shown with its message.
                ProgramMessage.ShowErrorMessage(string.Format("Error saving SUTs data\n Please check permission\n {0}", exception.Message), "Error");
            }
            catch(Exception exception)
            {
                ProgramMessage.ShowErrorMessage(string.Format("An internal error:\n {0}", exception.Message), "Error");
            }
        }

        /// <summary>
        /// Updates the SUT selection menu according to the systems defined in the ConfigRepository.
        /// Performs menu item removal, creation, and updates regarding the ACTIVE and SELECTED SUTs.
        /// </summary>
        public void UpdateSutManagementToolStrip(bool silent = false)
        {
            // Sorting first makes the menu follow the entities' own comparison order.
            ConfigRepository.AllEntities.Sort();
            // The last two items are the designer-owned separator and manage item, so the loop
            // runs Items.Count - 2 times, each time taking index 0. For example, with three SUT
            // entries and the two fixed items it runs three times. Each SUT item has its click
            // handler detached and is disposed. Clear then drops the two fixed items without
            // disposing them, so they can be appended again below.
            for (int i = 0, count = SutsMenuStrip.Items.Count - 2; i < count; i++)
            {
                ToolStripMenuItem item = SutsMenuStrip.Items[0] as ToolStripMenuItem;
                if (item != null)
                {
                    item.Click -= this.sutItem_click;
                    SutsMenuStrip.Items.Remove(item);
                    item.Dispose();
                }
            }
            SutsMenuStrip.Items.Clear();

            foreach (SystemEntity entity in ConfigRepository.AllEntities)
            {
                ToolStripMenuItem sutEntityMenuItem = new ToolStripMenuItem();
                sutEntityMenuItem.Text = entity.UniqueName;
                SutsMenuStrip.Items.Add(sutEntityMenuItem);
                sutEntityMenuItem.Image = Resources.icon_computer;
                sutEntityMenuItem.ImageScaling = ToolStripItemImageScaling.SizeToFit;
                sutEntityMenuItem.Click += this.sutItem_click;
                sutEntityMenuItem.Visible = true;

            }

            SutsMenuStrip.Items.Add(toolStripSeparatorSutsMenu);
            toolStripSeparatorSutsMenu.Visible = true;

            toolStripSutManageItem.Visible = true;

            SutsMenuStrip.Items.Add(toolStripSutManageItem);

            // Brings _selectedSuts in line with the repository. An existing first slot is replaced
            // by the repository's selected, or else first, SYSTEM_MACHINE entity. An empty
            // repository empties the list. An empty list gets that entity when the repository has
            // entries. A null result, including an entity that is not a SystemEntity, throws.
            // RefreshSUTInfo then redraws everything from the new selection.
            if (_selectedSuts.Count > 0)
            {
                if (ConfigRepository.AllEntities.Count > 0)
                {
                    var selectedSystemEntity = ConfigRepository.GetSelectedOrFirstEntity(EntityRole.SYSTEM_MACHINE) as SystemEntity;
                    if(selectedSystemEntity == null)
                    {
                        throw new Exception("Unable to find a selected Entity with the specified role");
                    }
                    _selectedSuts[0] = selectedSystemEntity;
                }
                else
                {
                    _selectedSuts = new List<SystemEntity>(0);
                }
            }
            else if (ConfigRepository.AllEntities.Count > 0)
            {
                _selectedSuts = new List<SystemEntity>();
                var selectedSystemEntity = ConfigRepository.GetSelectedOrFirstEntity(EntityRole.SYSTEM_MACHINE) as SystemEntity;
                if (selectedSystemEntity == null)
                {
                    throw new Exception("Unable to find a selected Entity with the specified role");
                }
                _selectedSuts.Add(selectedSystemEntity);
            }
            RefreshSUTInfo();              
        }
        /// <summary>
        /// Calls SetUIControls(true) for the selected SUT, reporting failure in a message box
        /// unless the call is silent.
        /// </summary>
        private void UpdateLocalAgentExtensionsIfNeeded(bool silent)
        {
            if (_selectedSuts.Count > 0)
            {
                if (SelectedSUT != null)
                {
                    // The form-level _silent setting overrides a non-silent call, so a caller can
                    // only make the call quieter, never louder.
                    if (!silent && _silent)
                    {
                        silent = _silent;
                    }
                    try
                    {
                        SetUIControls(true);
                    }
                    catch (Exception ex)
                    {
                        if (!silent)
                        {
                            MessageManager.ShowErrorMessage("Updating local agent failed.\nPlease check the system under test is active and the OS settings are correct.\nRecevied error: " + ex.Message, "Update agent failed.\n", this);
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// Updates the UI to reflect the currently selected SUT, if one exists.
        /// </summary>
        private void UpdateSutLabel()
        {
            // The label shows the selected SUT's name. It is blank when the repository is empty,
            // nothing is selected, or the name is empty.
            if (ConfigRepository.AllEntities.Count > 0)
            {
                if (_selectedSuts.Count > 0 && !string.IsNullOrEmpty(SelectedSUT.UniqueName))
                {
                    labelSut.Text = SelectedSUT.UniqueName;
                }
                else
                {
                    labelSut.Text = "";
                }

            }
            else
            {
                labelSut.Text = "";
            }
        }

        /// <summary>
        /// Updates the UI to reflect SUT-specific status (after SUT refresh).
        /// </summary>
        private void UpdateStatusBar()
        {
            // With no selected SUT, every status label and both APS-related menu items are hidden
            // or disabled through HideLables.
            if (SelectedSUT != null)
            {
                checkUsedAPS();
                if (SelectedSUT.SystemBlock.OsData.HostNetworks.HasDefault)
                {
                    networkStatusLabel.Visible = true;
                    // When both wired and wireless networks exist, both addresses are shown, for
                    // example "(LAN: a, WLAN: b)". Otherwise the default network's interface name
                    // and address are shown.
                    if (SelectedSUT.SystemBlock.OsData.HostNetworks.Wired != null && SelectedSUT.SystemBlock.OsData.HostNetworks.Wireless != null)
                    {
                        networkStatusLabel.Text = String.Format("(LAN: {0}, WLAN: {1})", SelectedSUT.SystemBlock.OsData.HostNetworks.Wired.Address,
                            SelectedSUT.SystemBlock.OsData.HostNetworks.Wireless.Address);
                    }
                    else
                    {
                        networkStatusLabel.Text = String.Format("({0}: {1})", SelectedSUT?.SystemBlock?.OsData?.HostNetworks?.Default?.NetworkInterface, SelectedSUT?.SystemBlock?.OsData?.HostNetworks?.Default?.Address);
                    }
                }
                //Update Step Time between the Steps
                if ((_stopButtonClicked && _preTimeCounterValue >= 0) || (!(backgroundWorkerTesting.IsBusy) && _preTimeCounterValue >=0))
                {
                    TimeSpan t = TimeSpan.FromSeconds(_preTimeCounterValue);
                    string timeCounter = string.Format("{0:D2} {1:D2}:{2:D2}:{3:D2}",
                                t.Days,
                                t.Hours,
                                t.Minutes,
                                t.Seconds);

                    counterStatusTextLable.Text = "Elapsed Test Step Time:";
                    counterStatusTextLable.Visible = true;
                    counterStatusLabel.Visible = true;
                    counterStatusLabel.Text = string.Format("{0}", timeCounter);
                    _timeCounter = 0;
                }
                else if (backgroundWorkerTesting.IsBusy && _timeCounter >= 0)
                {
                    _preTimeCounterValue = _timeCounter;
                    TimeSpan t = TimeSpan.FromSeconds(_timeCounter);
                    string timeCounter = string.Format("{0:D2} {1:D2}:{2:D2}:{3:D2}",
                                t.Days,
                                t.Hours,
                                t.Minutes,
                                t.Seconds);

                    counterStatusTextLable.Text = "Elapsed Test Step Time:";
                    counterStatusTextLable.Visible = true;
                    counterStatusLabel.Visible = true;
                    counterStatusLabel.Text = string.Format(" {0} ", timeCounter);
                       
                    if (backgroundWorkerTesting.IsBusy && !_isPause)
                    {
                        _timeCounter++;
                    }
                }

                // System state
                try
                {
                    // With an uninitialized APS or a manual provider, there is no state to query,
                    // so every state text is cleared.
                    if (!PetsPowerProvider.APSInitialized ||
                        PowerProviderHelper.IsManualProvider(SelectedSUT.DeviceBlock.Aps.ProviderType))
                    {
                        systemStateStatusLabel.Text = string.Empty;
                        systemStateStatusTextLabel.Text = string.Empty;
                        MEStateStatusTextLabel.Text = string.Empty;
                        MEStateStatusLabel.Text = string.Empty;
                        powerSourceStatusTextLabel.Text = string.Empty;
                        powerSourceStatusLabel.Text = string.Empty;
                    }
                    else if (PowerProviderHelper.IsAutomatedProvider(SelectedSUT.DeviceBlock.Aps.ProviderType)
                        && PetsPowerProvider.APSInitialized)
                    {
                        // Starts from the upper-cased system state and replaces it with the
                        // deep-sleep state whenever that state is neither None nor DxState.
                        var deviceStateStr = PetsPowerProvider.CurrentProvider.GetSystemState().ToString().ToUpper();

                        if (PowerProviderHelper.IsAutomatedProvider(
                            SelectedSUT.DeviceBlock.Aps.ProviderType) == true)
                        {
                            DeepSleepState deepDxState = PetsPowerProvider.CurrentProvider.GetDeepSleepState();
                            if (deepDxState != DeepSleepState.None && deepDxState != DeepSleepState.DxState)
                            {
                                deviceStateStr = deepDxState.ToString();
                            }
                        }
                        MEStateStatusTextLabel.Visible = true;
                        // Running several packages is offered only when no run is active or
                        // paused.
                        if (_runningState != Status.Running && _runningState != Status.Paused)
                        {
                            runMultiplePackagesToolStripMenuItem.Enabled = true;
                        }

                        powerSourceStatusTextLabel.Visible = true;
                        systemStateStatusTextLabel.Visible = true;
                        systemStateStatusTextLabel.Text = "System State:";
                        systemStateStatusLabel.Text = string.Format("{0}", deviceStateStr);
                        systemStateStatusLabel.Visible = true;
                        toolStripMenuItemAPSControls.Enabled = true;
                        SystemState systemState = PetsPowerProvider.CurrentProvider.GetSystemState();
                        apS_Panel_Controls.UpdatePowerText(systemState);

                        // Desktop and NUC platforms get their AC/DC buttons disabled, and every
                        // other platform gets them enabled.
                        if (SelectedSUT.SystemBlock.PlatformData.PlatformType == PlatformType.Desktop || SelectedSUT.SystemBlock.PlatformData.PlatformType == PlatformType.NUC)
                        {
                            apS_Panel_Controls.disableACDCButtons();
                        }
                        else
                        {
                            apS_Panel_Controls.enableACDCButtons();
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Any failure talking to the APS shows the state as N/A, disables the APS and
                    // multi-package menu items, and unchecks and hides the APS panel so it cannot
                    // issue commands.
                    _debugLog.Error("Failed to get system state from APS: " + ex.Message);
                    MEStateStatusTextLabel.Visible = false;
                    powerSourceStatusTextLabel.Visible = false;
                    systemStateStatusTextLabel.Visible = true;
                    systemStateStatusTextLabel.Text = "System State:";
                    systemStateStatusLabel.Text = string.Format(" N/A");
                    MEStateStatusLabel.Text = string.Empty;
                    powerSourceStatusLabel.Text = string.Empty;
                    runMultiplePackagesToolStripMenuItem.Enabled = false;
                    toolStripMenuItemAPSControls.Enabled = false;
                    if (toolStripMenuItemAPSControls.Checked)
                    {
                        toolStripMenuItemAPSControls.Checked = false;
                    }
                    if (apS_Panel_Controls.Visible)
                    {
                        apS_Panel_Controls.Visible = false;
                    }
                }

                // ME state is shown only when IsTxeExtension is false. Power source is shown for
                // any automated provider. Failures here are only logged, and the labels keep their
                // earlier values.
                if (PetsPowerProvider.APSInitialized
                    && PowerProviderHelper.IsAutomatedProvider(SelectedSUT.DeviceBlock.Aps.ProviderType))
                {
                    try
                    {
                        if (!IsTxeExtension)
                        {
                            MEStateStatusTextLabel.Text = "ME State:";
                            MEStateStatusLabel.Text = string.Format("{0}", PetsPowerProvider.CurrentProvider.GetMeState());
                            MEStateStatusLabel.Visible = true;
                            MEStateStatusTextLabel.Visible = true;
                        }
                        powerSourceStatusTextLabel.Text = "Power Source:";
                        powerSourceStatusLabel.Text = string.Format("{0}", PetsPowerProvider.CurrentProvider.GetPowerSource().ToString().ToUpper());
                        powerSourceStatusTextLabel.Visible = true;
                        powerSourceStatusLabel.Visible = true;
                    }
                    catch (Exception ex) { _debugLog.Error("Failed to get Deep Sx state from Aps:" + ex.Message); }
                }
            }
            else
            {
                HideLables();
            }           
        }
        private void HideLables()
        {
            networkStatusLabel.Visible = false;
            systemStateStatusTextLabel.Visible = false;
            systemStateStatusLabel.Visible = false;
            MEStateStatusTextLabel.Visible = false;
            MEStateStatusLabel.Visible = false;
            powerSourceStatusTextLabel.Visible = false;
            powerSourceStatusLabel.Visible = false;
            counterStatusTextLable.Visible = false;
            counterStatusLabel.Visible = false;
            toolStripMenuItemAPSControls.Enabled = false;
            runMultiplePackagesToolStripMenuItem.Enabled = false;
        }
        /// <summary>
        /// Starts the background refresh of the PIT (ME) / SysScope (TXE) status.
        /// </summary>
        private void UpdatePITVersion()
        {
            // CancelAsync only requests cancellation, so a worker that was busy is usually still
            // busy on the next check. In that case no new run starts, which also avoids calling
            // RunWorkerAsync on a busy worker.
            if (ToolsUpdaterInBackgroundWorker.IsBusy)
            {
                ToolsUpdaterInBackgroundWorker.CancelAsync();
            }
            if (SelectedSUT != null)
            {
                if (!ToolsUpdaterInBackgroundWorker.IsBusy)
                {
                    ToolsUpdaterInBackgroundWorker.RunWorkerAsync();
                }
            }
        }
        private void ToolsUpdaterInBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            UpdateSysScopeStatus();
        }

        /// <summary>
        /// Runs on the background worker's thread. The SUT's default address is pinged first, and
        /// only a reachable machine is asked through its PETS services for SysScope availability.
        /// SysScope_Status is left empty when there is no default network, the ping fails or any
        /// call throws. The completion handler reads the result back on the UI thread.
        /// </summary>
        private void UpdateSysScopeStatus()
        {
            try
            {
                bool isMachineAlive = false;

                NetworkDetails defaultNetDetails = SelectedSUT.SystemBlock.OsData.HostNetworks.Default;
                if (defaultNetDetails != null)
                {
                     isMachineAlive = Pinger.SendPing(defaultNetDetails.Address,Pinger.PingDestination.Dut);
                }

                if (isMachineAlive)
                {
                    new PETSServicesClient(SelectedSUT).Using<IOSUtilities>((proxy) =>
                    {
                        SysScope_Status = proxy.CheckSysScopeAvailablity();
                    });
                }
                else
                {
                    SysScope_Status = String.Empty;
                }
            }
            catch (Exception)
            {
                SysScope_Status = String.Empty; // We swallow all exceptions as the background execution is done there is nothing that can be done anyway.
            }
        }
        
        
        /// <summary>
        /// Dispatches on extension type: ME systems get the PIT status path and TXE systems the
        /// SysScope path.
        /// </summary>
        private void ToolsUpdaterInBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (IsMeExtension)
            {
                SetPITStatus();
            }
            else if (IsTxeExtension)
            {
                SetSysScopeStatus();
            }
        }

        private void SetPITStatus()
        {
            if (!string.IsNullOrEmpty(PIT_Version))
            {
            }
        }
        private void SetSysScopeStatus()
        {
            if (!string.IsNullOrEmpty(SysScope_Status))
            {
            }
        }
        private void sutItem_click(object sender, EventArgs e)
        {
            // Each menu item's text is set to the entity's UniqueName when the menu is built, so
            // the text identifies the SUT.
            SelectSutByName(((ToolStripDropDownItem)sender).Text);
        }

        private void SelectSutByName(string SutName)
        {
            // A name not found in the repository throws InvalidOperationException.
            var sut = ConfigRepository.GetEntityByName(SutName);
            if (sut == null)
            {
                throw new InvalidOperationException("The selected SUT does not exist");
            }

            // During a run, choosing a different SUT only shows an error, and prerequisites are
            // then reinitialized for the unchanged selection. Choosing the current SUT returns at
            // once.
            if (_runningState != Status.NotRunning)
            {
                if (sut != SelectedSUT)
                {
                    MessageManager.ShowErrorMessage("You cannot change the selected SUT \n during test execution", "Error");
                }
                else
                {
                    return;
                }
            }
            else
            {
                // A package reload is requested only when both the new SUT and the current one
                // carry an MeBlock. RefreshSUTInfo reads this flag and clears it afterwards.
                ConfigLayoutManager.Instance.SetIsRequiredPackageRefresh(false);
                var currentMeBlock = sut.Blocks.GetBlock(typeof(MeBlock)) as MeBlock;
                if (SelectedSUT.Blocks.GetBlock(typeof(MeBlock)) is MeBlock selectedMeBlock && currentMeBlock != null)
                {
                    ConfigLayoutManager.Instance.SetIsRequiredPackageRefresh(true);
                }

                if (_selectedSuts.Count == 0)
                {
                    _selectedSuts = new List<SystemEntity>(1);
                    _selectedSuts.Add(sut);
                }
                else
                {
                    _selectedSuts[0] = sut;
                }
                // Exactly one entity ends up Selected. Saving to DefaultSutsFile keeps that choice
                // for the next load.
                foreach (GenericEntity sutIterator in ConfigRepository.AllEntities)
                {
                    sutIterator.Selected = false;
                }
                sut.Selected = true;

                ConfigXmlUtils.SaveConfiguration(ConfigRepository, DefaultSutsFile);
                UpdateCurrentSutPowerProvider();
                RefreshSUTInfo();
                checkUsedAPS();

                // The flash descriptor's platform version is taken from the SUT's platform value
                // cast to uint.
                lanmeNia.PchSpiFlash.PlatformVersion = (uint)sut.SystemBlock.PlatformData.Platform;
            }
            Prerequisites.Core.PrerequisitesManager.Initialize(SelectedSUT);
        }

        /// <summary>
        /// Refreshes everything that depends on the selected SUT: info reader, label, status bar,
        /// the background SysScope check and prerequisites. The open package is saved if needed and
        /// reloaded only when a reload was requested, the package file still exists and edit mode
        /// is off. The flag is always cleared at the end, so the next refresh will not reload
        /// unless it is requested again.
        /// </summary>
        private void RefreshSUTInfo()
        {
            SetInfoReader();
            UpdateSutLabel();
            UpdateStatusBar();

            UpdatePITVersion();

            Prerequisites.Core.PrerequisitesManager.Initialize(SelectedSUT);

            if (!string.IsNullOrEmpty(TestCaseManager.Instance.CurrentPacakgeFileName) 
                && ConfigLayoutManager.Instance.IsRequiredPackageRefresh && !_editMode
                && File.Exists(TestCaseManager.Instance.CurrentPacakgeFileName))
            {
                SavePackageCheck();
                LoadProjectAndUpdateGui(TestCaseManager.Instance.CurrentPacakgeFileName);
            }
            ConfigLayoutManager.Instance.SetIsRequiredPackageRefresh(false);
        }


        private void arrowSut_Click(object sender, EventArgs e)
        {         
            // Toggles the SUT menu and swaps the panel background and arrow image to match.
            // _sutMenuShouldBeClosed is false only when the click that just closed the menu landed
            // on labelSut. In that case this click does not reopen it. The flag is then reset to
            // true for the next click.
            if (_SutsMenuOpend)
            {
                SutsMenuStrip.Close();
                _SutsMenuOpend = false;
                Ip_panel.BackgroundImage = Resources.top_menubar_ip;
                arrowSut.Image = Resources.arrow_close;
            }
            else if (_sutMenuShouldBeClosed)
            {
                OpenSutsMenu();
                _SutsMenuOpend = true;
                Ip_panel.BackgroundImage = Resources.box_squares_corners;
                arrowSut.Image = Resources.arrow_open;
            }
            SetInfoReader();
            _sutMenuShouldBeClosed = true;
        }

        private void toolStripSutManageItem_Click(object sender, EventArgs e)
        {
            DisplaySutConfigGui(string.Empty);
        }

        private void SutsMenuStrip_Opened(object sender, EventArgs e)
        {
            _SutsMenuOpend = true;
        }

        private void SutsMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            Console.WriteLine(e.CloseReason.ToString());

            _SutsMenuOpend = false;
            Ip_panel.BackgroundImage = Resources.top_menubar_ip;
            arrowSut.Image = Resources.arrow_close;
            // The mouse position is tested against labelSut's bounds on the form. Those bounds are
            // built by adding the offsets of labelSut, Ip_panel and panel4. For example, with
            // offsets 10, 200 and 0 and a width of 120, X must lie between 210 and 330.
            Point p = this.PointToClient(Control.MousePosition);
            // Click on SUT panel
            if (p.X >= (labelSut.Location.X + Ip_panel.Location.X + panel4.Location.X))
            {
                if (p.X <= (labelSut.Location.X + Ip_panel.Location.X + panel4.Location.X + labelSut.Width))
                {
                    if (p.Y >= (labelSut.Location.Y + Ip_panel.Location.Y + panel4.Location.Y))
                    {
                        if (p.Y <= (labelSut.Location.Y + Ip_panel.Location.Y + panel4.Location.Y + labelSut.Height))
                        {
                            _sutMenuShouldBeClosed = false;
                        }
                    }
                }
            }
        }

        private void SutsMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            _SutsMenuOpend = true;
        }
        /// <summary>
        /// Runs the SysScope tool on the selected SUT in a modal progress window. A worker
        /// exception is rethrown here on the UI thread. On success the collected XML is returned.
        /// </summary>
        private string RunSysScopeAndGetInfo()
        {
            string SysScopeXml = null;
            bool showCancel = true;
            using (var progressWindow =
                new ProgressWindow(new Action<BackgroundWorker, DoWorkEventArgs, object[]>((w, e, pars_array) =>
                {
                    new PETSServicesClient(SelectedSUT).Using<IOSUtilities>((proxy) =>
                    {
                        SysScopeXml = proxy.GetSysScopeInfo();
                    });
                }), null,
                    "SysScope", "Running SysScope tool", cancelButton: showCancel, isCancellable: false))
            {
                progressWindow.ShowDialog(this);
                if (progressWindow.ExceptionCaught != null)
                {
                    throw progressWindow.ExceptionCaught;
                }
            }
            if (SysScopeXml == null && !showCancel)
            {
                throw new Exception("Failed to retrieve SysScope information");
            }
            return SysScopeXml;
        }

        /// <summary>
        /// Any exception, such as having no current provider or a communication error, is reported
        /// as "not in S0".
        /// </summary>
        private bool IsSutInS0()
        {
            try
            {
                return PetsPowerProvider.CurrentProvider.IsSystemInState(SystemState.S0);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Switches the window to its edit layout. New test is enabled only when a package file
        /// name is set, and adding steps only when the package has test cases. displayState shows
        /// or hides the step grid panel and the editing toolbar items.
        /// </summary>
        private void ShowEditModeItems(bool displayState)
        {
            tabRunMultiple.Visible = false;
            editTabControl.Visible = true;
            CloseEditMode.BringToFront();
            btnNewTest.Enabled = !string.IsNullOrEmpty(TestCaseManager.Instance.CurrentPacakgeFileName);
            addTestSteps1.Enabled = TestCaseManager.Instance.TestCases.Length > 0;
            SplitterEditGrids.Panel1Collapsed = !displayState;
            toolStripSeparator8.Visible = displayState;
            deleteStepToolStripMenuItem.Visible = displayState;
            toolStripStepProperties.Visible = displayState;
            toolStripSeparator10.Visible = displayState;
            DGV_TestBlocks.AllowDrop = displayState;
            toolStripProperties.Visible = displayState;
            toolStripSeparator13.Visible = displayState;
            toolStripMenuItemNewTest.Visible = displayState;
            toolStripMoveUp.Visible = displayState;
            toolStripMoveDown.Visible = displayState;
            toolStripClone.Visible = displayState;
            toolStripDelete.Visible = displayState;
            toolStripSeparator15.Visible = displayState;
            // In edit mode with both a test case and a step selected, the step's properties are
            // loaded into the property pane. UpdateDgv_BlocksRow is passed as the callback that
            // updates the step's grid row.
            if (_editMode && DGV_TestCases.SelectedRows.Count > 0 &&
                DGV_TestBlocks.SelectedRows.Count > 0)
            {
                Guid testGuid = (Guid)DGV_TestCases.SelectedRows[0].Tag;
                // The test case is found through the Guid in its row's Tag. The step is then taken
                // by its grid row position, which must match its position inside the test case.
                ILogicTestBlock testBlock = TestCaseManager.Instance.GetTestCase(testGuid).GetTestBlock(DGV_TestBlocks.Rows[DGV_TestBlocks.SelectedRows[0].Index].Index);

                stepsProperties.LoadProperties(ref testBlock, UpdateDgv_BlocksRow);
            }

        }

        private void toolStripMenuItemMoveDown_Click(object sender, EventArgs e)
        {
            if (DGV_TestCases.SelectedRows.Count > 0)
            {
                // Only the first selected row is moved or cloned.
                int rowIndex = DGV_TestCases.SelectedRows[0].Index;

                TestMoveDown(rowIndex);
            }
        }

        private void toolStripMenuItemClone_Click(object sender, EventArgs e)
        {
            if (DGV_TestCases.SelectedRows.Count > 0)
            {
                int rowIndex = DGV_TestCases.SelectedRows[0].Index;

                TestClone(rowIndex);
            }
        }

        private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            if (DGV_TestCases.SelectedRows.Count > 0)
            {

                int rowIndex = DGV_TestCases.SelectedRows[0].Index;

                // The Guid is read from the row's Tag before the row is removed, so the manager
                // and the grid drop the same test case.
                TestCaseManager.Instance.RemoveTestCase((Guid)DGV_TestCases.Rows[rowIndex].Tag);
                DGV_TestCases.Rows.Remove(DGV_TestCases.Rows[rowIndex]);
            }

        }

        private void toolStripMenuItemNewTest_Click(object sender, EventArgs e)
        {
            CreateNewTest();
        }
    }
}

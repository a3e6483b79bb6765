using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AMT_SW_GUI;
using ComplianceTool.Properties;
using ComplianceTool.Report;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using Intel.PeTS.TDK;
using log4net;
using PackagesManagerLib;
using Prerequisites.Core;
using Power;
using PowerDataStructure;
using RemoteUtils;
using ReportPluginInterface;
using SPC;
using TestCasesLib;
using Utils;
using Utils.Exceptions;
using Utils.MeInfo;
using Utils.PrerequesDownload;
// <summary>
// The MainDesign class.
// </summary>

namespace ComplianceTool
{
    /// <summary>
    /// The MainDesign class.
    /// </summary>
    /// <seealso cref="System.Windows.Forms.Form" />
    /// <seealso cref="ComplianceTool.IMsGui" />
    public partial class MainDesign : Form
    {
        private Utils.DialogResponse ShowPluginUserDialog(Object obj, Utils.UserDialogEventArgs args)
        {
            // Plugins raise this event from worker threads. Invoke blocks until the re-entered
            // call has run on the UI thread and filled args.res, so returning args.res here gives
            // the caller the user's answer.
            if (this.InvokeRequired)
            {
                // The delegate type has to match this method's signature, because the same method
                // is re-entered on the UI thread.
                RefreshFormCallback del = new RefreshFormCallback(ShowPluginUserDialog);
                this.Invoke(del, new object[] { obj, args });
                return args.res;
            }
            DialogResult result = DialogResult.None;
            switch (args.DialogType)
            {
                case Utils.UserDialogTypes.Image:
                    // The image dialog is centred on the screen but owned by this form, so it
                    // stays modal to the main window.
                    using (ImageMessage msg = new ImageMessage(args.MessageParams))
                    {
                        msg.StartPosition = FormStartPosition.CenterScreen;
                        result = msg.ShowDialog(this);
                    }
                    break;
                case Utils.UserDialogTypes.Form:
                    // The plugin supplies this form, and it is disposed here once it closes, so
                    // the plugin cannot show it again afterwards.
                    using (Form formmsg = args.Displayform)
                    {
                        formmsg.StartPosition = FormStartPosition.CenterScreen;
                        result = formmsg.ShowDialog(this);
                    }
                    break;
                case Utils.UserDialogTypes.File:
                    // The plugin supplies the file dialog and keeps ownership of it; only the
                    // result is read here.
                    result = args.FileDialog.ShowDialog(this);
                    break;
                case Utils.UserDialogTypes.Folder:
                    result = args.FolderDialog.ShowDialog(this);
                    break;
                case Utils.UserDialogTypes.CustomForm:
                    try
                    {
                        // Custom forms display themselves, so result stays None and the caller
                        // always gets DialogResponse.None for this type.
                        ((ITBHandleGUI)args.CustomForm.plugin).CreateAndDisplayGUI(args.CustomForm.args);
                    }

                    catch (Exception e)
                    {
                        // A failing plugin GUI is reported to the user instead of breaking the
                        // event chain back to the plugin.
                        MessageManager.ShowErrorMessage($"Error in Handling Custom Form Event{e.Message}", "Error", this);
                    }
                    break;
                case Utils.UserDialogTypes.Information:
                    String info = args.Title ?? "Information";
                    String message = String.Empty;
                    // Plugin text carries literal backslash-n pairs, which become real line breaks
                    // here. Question text is converted the same way, but Error and Warning text is
                    // shown as given.
                    result = MessageManager.ShowMessage(args.StrMsg.Replace("\\n", Environment.NewLine), info, this);
                    break;
                case Utils.UserDialogTypes.Question:
                    String que = args.Title ?? "Question";
                    message = String.Empty;
                    result = MessageManager.ShowQuestionMessage(args.StrMsg.Replace("\\n", Environment.NewLine), que, this);
                    break;
                case Utils.UserDialogTypes.Error:
                    String err = args.Title ?? "Error";
                    result = MessageManager.ShowErrorMessage(args.StrMsg, err, this);
                    break;
                case Utils.UserDialogTypes.Warning:
                    String warn = args.Title ?? "Warning";
                    result = MessageManager.ShowWarningMessage(args.StrMsg, warn, MessageBoxButtons.OK, this);
                    break;
            }
            // Only Abort, No, Yes and OK have a matching response, and Abort is reported as
            // Cancel. Cancel, Ignore, Retry and None all become DialogResponse.None.
            switch (result)
            {
                case (DialogResult.Abort):
                    args.res = DialogResponse.Cancel;
                    break;
                case (DialogResult.No):
                    args.res = DialogResponse.No;
                    break;
                case (DialogResult.Yes):
                    args.res = DialogResponse.Yes;
                    break;
                case (DialogResult.OK):
                    args.res = DialogResponse.Ok;
                    break;
                default:
                    args.res = DialogResponse.None;
                    break;
            }
            return args.res;
        }

        /// <summary>
        /// Ensures that the method <paramref name="methodToInvoke"/> runs on the main thread, even if it's called from another thread.
        /// </summary>
        /// <param name="methodToInvoke">The method to invoke.</param>
        /// <param name="args">The arguments to be passed to the method being invoked, wrapped in EventArgs.</param>
        private void RunCodeFromMainThread(Action<EventArgs> methodToInvoke, EventArgs args)
        {
            // The call is marshalled onto the UI thread and re-entered there, so the try block
            // below always runs on the UI thread.
            if (InvokeRequired == true)
            {
                // Invoke blocks the calling thread until the action finishes. Exceptions are
                // caught by the re-entered call, so none of them reach the calling thread.
                Invoke(new Action(() => RunCodeFromMainThread(methodToInvoke, args)));
                return;
            }

            // Exceptions are logged and shown to the user, not rethrown, so callers cannot tell
            // whether the action succeeded.
            try
            {
                methodToInvoke.Invoke(args);
            }
            catch (Exception exception)
            {
                exception.ReportToDebugLog(_debugLog);
                ProgramMessage.ShowErrorMessage("Error invoking code from main thread", "Error");
            }
        }

        /// <summary>
        /// Ensures that the method <paramref name="methodToInvoke"/> runs on the main thread, even if it's called from another thread.
        /// </summary>
        /// <param name="methodToInvoke">The method to invoke.</param>
        private void RunCodeFromMainThread(Action methodToInvoke)
        {
            // This matches the overload above, for actions that take no argument.
            if (InvokeRequired == true)
            {
                Invoke(new Action(() => RunCodeFromMainThread(methodToInvoke)));
                return;
            }

            try
            {
                methodToInvoke.Invoke();
            }
            catch (Exception exception)
            {
                exception.ReportToDebugLog(_debugLog);
                ProgramMessage.ShowErrorMessage("Error invoking code from main thread", "Error");
            }
        }

        /// <summary>
        /// Handles the Click event of the toolStripMenuItemFailureBehavior control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void toolStripMenuItemFailureBehavior_Click(object sender, EventArgs e)
        {
            // The failure-behavior items work as a radio group: all are cleared, then only the
            // clicked one is checked.
            foreach (ToolStripMenuItem item in toolStripMenuItemFailureBehavior.DropDownItems)
            {
                item.Checked = false;
            }

            ((ToolStripMenuItem)sender).Checked = true;
            packageHasChanges = true;
            // Each item's Tag must hold a TestItemFailureBehavior value, or this cast throws. The
            // change marks the package as modified.
            TestCaseManager.Instance.PacakgeFailureBehavior = (TestItemFailureBehavior)((ToolStripMenuItem)sender).Tag;
        }

        /// <summary>
        /// Handles the SplitterMoved event of the splitterGrids control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SplitterEventArgs"/> instance containing the event data.</param>
        private void splitterGrids_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // The processing indicator is hidden while the grids are resized and its height is
            // recalculated.
            pictureBoxProcessing_Test.Visible = false;

            // The indicator must not extend past the separator. When it already ends above the
            // separator it is reset to 15 pixels; otherwise it is cut to end at the separator.
            if (pictureBoxProcessing_Test.Location.Y + pictureBoxProcessing_Test.Height < panelSperator.Location.Y)
            {
                pictureBoxProcessing_Test.Height = 15;
            }
            else
            {
                pictureBoxProcessing_Test.Height = panelSperator.Location.Y - pictureBoxProcessing_Test.Location.Y;
            }

            // The status column is redrawn, because its cells depend on the new layout.
            DGV_TestCases.InvalidateColumn(DGV_TestCases.Columns["TestCaseStatus"].Index);
            // The height is stored so that the next Resize scales the lower panel from the current
            // size.
            updateFormSize();
        }

        /// <summary>
        /// Handles the Click event of the systemsUnderTestToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/></param>
        private void systemsUnderTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DisplaySutConfigGui(String.Empty);
        }

        /// <summary>
        /// Handles the Click event of the powerProviderToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void powerProviderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This opens the SUT configuration on the power provider page, where the empty string
            // used above opens the default page.
            DisplaySutConfigGui("PETS Power Provider");
        }

        /// <summary>
        /// Creates the new package.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        private void CreateNewPackage(out string fileName)
        {
            // fileName always returns the new-package placeholder name, whatever the user answers.
            fileName = _newPackageName;
            if (DialogResult.Cancel == SavePackageCheck())
            {
                return;
            }

            // If the user answered No, SavePackageCheck has cleared the flag and an empty package
            // replaces the current one. If a save failed, the flag stays set and nothing is
            // replaced.
            if (!packageHasChanges)
            {
                TestCaseManager.Instance.CreateEmptyPackage(_newPackageName);
                UpdateGUI();
            }
        }

        /// <summary>
        /// Asks to save changes if any were made to loaded package.
        /// </summary>
        /// <returns>result of dialog window.</returns>
        private DialogResult SavePackageCheck()
        {
            // When there are no pending changes the result stays None, which callers treat as
            // permission to go on.
            DialogResult result = DialogResult.None;
            try
            {
                string packageName = string.Empty;
                if (packageHasChanges)
                {
                    result = MessageManager.ShowWarningMessage("Do you want to save changes made in package: \"" + _currentPackageName + "\"?"
                                                            , "Question", MessageBoxButtons.YesNoCancel);

                    if (result == DialogResult.Yes)
                    {
                        // A package that still has the placeholder name has no file yet, so it
                        // must go through Save As. Cancelling that dialog cancels the caller's
                        // action.
                        if (TestCaseManager.Instance.CurrentPacakgeFileName == _newPackageName)
                        {
                            if (!SaveAsPackage("Save Package"))
                            {
                                return DialogResult.Cancel;
                            }
                        }
                        else
                        {
                            // The original global parameter values are written out before saving,
                            // and the loop below uses them.
                            Utils.GlobalParameter.LoadDefaultParameters.Instance.SaveOriginalValuesToXMLFile();
                            if (PackagesManager.Instance.Package == null)
                            {
                                if (!SaveAsPackage("Save As"))
                                {
                                    result = DialogResult.Cancel;
                                    return result;
                                }
                            }
                            else
                            {
                                if (_editMode)
                                {
                                    // Saving from edit mode marks the test items as edited, which
                                    // affects how they are colored after a reload.
                                    TestCaseManager.Instance.HasEditedTestItems = true;
                                }

                                // Each original global parameter value is restored before the
                                // package file is written. Keys are looked up as given but
                                // assigned upper-cased.
                                foreach (var key in Utils.GlobalParameter.LoadDefaultParameters.Instance.OriginalValues)
                                {
                                    if (Utils.GlobalParameter.GlobalParameterManager.Instance.Exist(key.Key))
                                        Utils.GlobalParameter.GlobalParameterManager.Instance[key.Key.ToUpper()] = key.Value;
                                }
                                // write to a package file
                                TestCaseManager.Instance.UpdatePackageManager(TestCaseManager.Instance.CurrentPacakgeFileName, true);
                                Package currentPackage = PackagesManager.Instance.Package;
                                bool fileSaved = CheckPackageValidity(currentPackage, TestCaseManager.Instance.CurrentPacakgeFileName, "");

                                // The flag stays set when the validity check fails, so the user is
                                // asked again on the next action.
                                if (fileSaved == true)
                                {
                                    packageHasChanges = false;
                                }
                            } // of if package is not empty
                        }
                    }
                    else if (result != DialogResult.Cancel)
                    {
                        // Answering No throws away the pending changes. Cancel leaves the flag set
                        // so that nothing is lost.
                        packageHasChanges = false;
                    }
                }
            
            }
            catch (Exception ex)
            {
                // The exception is shown to the user, and the answer from the prompt is still
                // returned to the caller.
                ProgramMessage.ShowErrorMessage(ex.Message, "Error");

            }
            return result;
        }

       

        /// <summary>
        /// Handles the Click event of the SysScope_InfoToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void IncludePITInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The setting is written only when the checkbox state differs, which avoids needless
            // saves to the settings file.
            if (Settings.Default.IncludeSysScopeInfo != SysScope_InfoToolStripMenuItem.Checked)
            {
                Settings.Default.IncludeSysScopeInfo = SysScope_InfoToolStripMenuItem.Checked;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Handles the Click event of the RunSutConfigurationMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void RunSutConfigurationMenuItem_Click(object sender, EventArgs e)
        {
            if (Settings.Default.RunSutConfig != RunSutConfigurationMenuItem.Checked)
            {
                Settings.Default.RunSutConfig = RunSutConfigurationMenuItem.Checked;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Handles the Activated event of the MainDesign control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void MainDesign_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Updates the size of the form.
        /// </summary>
        public void updateFormSize()
        {
            // The height is recorded so that the next resize can scale the lower panel in
            // proportion.
            formHight = this.Height;
        }


        /// <summary>
        /// Handles the Resize event of the MainDesign control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void MainDesign_Resize(object sender, EventArgs e)
        {
            // The lower panel keeps its share of the form height. For example, a 200 px panel in
            // an 800 px form becomes 250 px when the form grows to 1000 px. Nothing is scaled
            // until a height has been recorded.
            if (this.formHight.HasValue)
                panelDown.Height = Convert.ToInt32((float)panelDown.Height / formHight.Value * this.Height);
            updateFormSize();
        }
        /// <summary>
        /// Handles the TextChanged event of the labelSut control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void labelSut_TextChanged(object sender, EventArgs e)
        {
            // General parameters are disabled only for a TXE extension on a SUT that is not
            // Android.
            if (IsTxeExtension && !IsAndroidOSType)
            {
                GeneralParametersToolStripMenuItem.Enabled = false;
            }
            else
            {
                GeneralParametersToolStripMenuItem.Enabled = true;
            }
        }
        /// <summary>
        /// Handles the Click event of FWSTSMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FWSTSMenuItem_Click(object sender, EventArgs e)
        {
            // This setting belongs to the Power library's settings, not this application's, so it
            // is saved there.
            if (Power.Properties.Settings.Default.CheckFWSTSDataCollection != FWSTSMenuItem.Checked)
            {
                Power.Properties.Settings.Default.CheckFWSTSDataCollection = FWSTSMenuItem.Checked;
                Power.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Handles the Click event of the FlowManager plugin control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void tsmTools_Click(object sender, EventArgs e)
        {
            CheckFlowManagerExe();
        }

        /// <summary>
        /// Opens Prerequisites Manager.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ToolsPrerequisitesManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Internet access is checked first because the dialog downloads prerequisites.
                // Without access, the user is pointed to offline installation instead.
                if (PrerequisiteInstallManager.CheckForInternetConnection())
                {
                    using (var dialog = new PrerequiteDownload())
                    {
                        dialog.ShowDialog();
                    }
                }
                else
                {
                    MessageManager.ShowMessage("No internet connection. Please check your connection and try again. Otherwise, refer to the following section (1.1.4.2 Offline Installation of AMT tests prerequisites) in the PETS user guide.", "Notice");
                }
            }
            catch (Exception ex)
            {
                // Any failure while opening the manager is shown to the user and not rethrown.
                ProgramMessage.ShowErrorMessage(String.Format("Unable to open Prerequisites Manager.\nError: {0}", ex.Message), "Error");
            }
        }

        #region APS

        /// <summary>
        /// Checks wherther APS in use
        /// </summary>
        private void checkUsedAPS()
        {
            // With no SUT selected, APS controls and multi-package runs are both unavailable.
            if (SelectedSUT != null)
            {
                // A manual power provider cannot be driven by software, so APS controls and
                // multi-package runs are disabled and the panel is hidden. For other providers the
                // menu states are left as they are.
                if (PowerProviderHelper.IsManualProvider(SelectedSUT.DeviceBlock.Aps.ProviderType) == true)
                {
                    toolStripMenuItemAPSControls.Enabled = false;
                    runMultiplePackagesToolStripMenuItem.Enabled = false;

                    if (toolStripMenuItemAPSControls.Checked)
                    {
                        toolStripMenuItemAPSControls.Checked = false;
                    }

                    if (apS_Panel_Controls.Visible)
                    {
                        apS_Panel_Controls.Visible = false;
                    }
                }
            }
            else
            {
                runMultiplePackagesToolStripMenuItem.Enabled = false;
                toolStripMenuItemAPSControls.Enabled = false;
            }
        }
        /// <summary>
        /// Checks if APS is initialized.
        /// </summary>
        private void CheckAPS3Initialized()
        {
            // The connectivity result is cached in apsConnectivity. This method only ever disables
            // the APS menu item and never enables it again.
            apsConnectivity = PetsPowerProvider.APSInitialized;

            if (apsConnectivity == false)
            {
                toolStripMenuItemAPSControls.Enabled = false;
            }
        }
        #endregion

        /// <summary>
        /// Handles the Click event of the editPackageToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void editPackageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _runMultiple = false;
            // Edit mode is entered only once; further clicks only reload the package.
            if (!_editMode)
            {
                ShowEditModeItems(true);
                _editMode = true;
                toolStripMenuItemPackageParam.Enabled = true;
            }
            
            string newPacacgeFileName = TestCaseManager.Instance.CurrentPacakgeFileName;
            if (PackagesManager.Instance.Package != null)  // not the beginning of time
            {
                // The reload happens after _editMode is set, because the mode decides how edited
                // items are colored.
                LoadProjectAndUpdateGui(newPacacgeFileName);
            }

            editPackageToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the CloseEditMode control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void CloseEditMode_Click(object sender, EventArgs e)
        {
            // Cancel keeps the package in edit mode with its changes.
            DialogResult dlgSave = SavePackageCheck();
            if (dlgSave == DialogResult.Cancel)
            {
                return;
            }

            _editMode = false;//default settings

            // set edit mode before calling LoadProjectAndUpdateGui - influences TC & TS coloring - red for edited, black for unedited
            if (PackagesManager.Instance.Package != null)  // not the beginning of time
            {
                // The reload runs after _editMode is cleared, so items are drawn with the colors
                // used outside edit mode.
                LoadProjectAndUpdateGui(TestCaseManager.Instance.CurrentPacakgeFileName);
                editPackageToolStripMenuItem.Enabled = true;
            }
            else // New package, didn't save it or answerd No to Save
            {
                // A new package that was never saved is discarded only when the user answered No.
                // Yes, including a failed Save As that returned None, keeps it loaded.
                if (dlgSave == DialogResult.No)
                {
                    TestCaseManager.Instance.Clear();
                    UpdateGUI();
                    innerGrid1.ChangeHeaderLabelText("");
                    editPackageToolStripMenuItem.Enabled = false;
                }
            }

            EditModeStateChange(false);

            _runMultiple = false;
            // Package parameters stay available only while at least one global parameter exists.
            if (Utils.GlobalParameter.GlobalParameterManager.Instance.Names.Length == 0)
            {
                toolStripMenuItemPackageParam.Enabled = false;
            }
        }

        /// <summary>
        /// Handles the Click event of the toolStripMenuItemSaveAs control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void toolStripMenuItemSaveAs_Click(object sender, EventArgs e)
        {
            SaveAsPackage("Save Package");
        }

        /// <summary>
        /// Handles the Click event of the toolStripMenuItemSave control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void toolStripMenuItemSave_Click_1(object sender, EventArgs e)
        {
            SavePackageCheck();
        }

        /// <summary>
        /// Handles the F1 Key Press event .
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs" />.</param>
        private void Main_KeyDown(object sender, KeyEventArgs e)
        {
            // Only F1 opens help; other keys are ignored.
            if (e.KeyCode.ToString() == "F1")
            {
                MainDesign.ShowHelpScreen();
            }
        }


        /// <summary>
        /// Handles the Click event of the toolStripMenuItemView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void toolStripMenuItemView_Click(object sender, EventArgs e)
        {
            checkUsedAPS();
            CheckAPS3Initialized();
        }

        /// <summary>
        /// Handles the Click event of the toolStripMenuItemAPSControls control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void toolStripMenuItemAPSControls_Click(object sender, EventArgs e)
        {
            // The panel follows the menu check state, which the item toggles before Click fires.
            apS_Panel_Controls.Visible = toolStripMenuItemAPSControls.Checked;
        }
        #region LocalAgent
        private void UpdateLocalAgentTime()
        {
            try
            {
                // With no SUT or no default network the ping target is empty, and the agent time
                // is left unchanged. Otherwise the agent gets this host's time zone id and current
                // local time.
                if (Pinger.SendPing(SelectedSUT?.SystemBlock.OsData.HostNetworks.Default?.Address ?? string.Empty, Pinger.PingDestination.NormalSpeed))
                {
                    RemoteOSUtilities remote = new RemoteOSUtilities(SelectedSUT);

                     string sutTimeZone = System.TimeZoneInfo.Local.Id;
                     DateTime dt = DateTime.Now;
                     remote.SetLocalAgentTime(sutTimeZone, dt);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the user sees no message for them.
                ex.ReportToDebugLog(_debugLog);
            }
        }

        private void UpdateLocalAgentVersion(string address)
        {
            // The version is cleared first, so a failed query reads as an unavailable agent.
            localAgentVersion = string.Empty;
            string version = string.Empty;

            try
            {
                // Using opens an IMeInfo proxy to the given address and reads the agent version
                // through it.
                new PETSServicesClient(SelectedSUT, address: address).Using<IMeInfo>(proxy =>
                {
                    version = proxy.AgentVersion;
                });

                // The shared static version is kept equal to the latest value read, even when that
                // value is empty.
                if ((RemoteLocalAgentServices.LocalAgentVer == null) || (RemoteLocalAgentServices.LocalAgentVer != version))
                {
                    RemoteLocalAgentServices.LocalAgentVer = version;
                }

                if ((string.IsNullOrEmpty(version) == false) || (localAgentVersion.Equals(version) == false))
                {
                    localAgentVersion = version;
                }
            }
            catch
            {
                // Any failure, including an unreachable service, marks the agent as unavailable.
                localAgentVersion = string.Empty;
            }
        }

        /// <summary>
        /// Update LocalAgent Connectivity Status
        /// </summary>
        private void ChangeLocalAgentConnectivityStatus()
        {
            // The label text is reset on every update, so it is correct even after the labels were
            // hidden.
            LocalAgentLabel.Text = "Local Agent:";
            string current_text = toolStripStatusLabellocalAgentConnectivity.Text;
            // The status text is rewritten only when it changes, which avoids resetting the image
            // on every timer tick.
            if ((string.IsNullOrEmpty(localAgentVersion) == false) && (current_text.Contains(localAgentVersion) == false))
            {
                toolStripStatusLabellocalAgentConnectivity.Text = "Available (Version : " + localAgentVersion + " )";
                toolStripStatusLabellocalAgentConnectivity.Image = Resources.icon_succeed;
            }
            else if ((string.IsNullOrEmpty(localAgentVersion)) && (current_text.Contains("Unavailable") == false))
            {
                toolStripStatusLabellocalAgentConnectivity.Text = "Unavailable";
                toolStripStatusLabellocalAgentConnectivity.Image = Resources.icon_failed;
            }
        }

        /// <summary>
        ///  LocalAgent Label visability 
        /// </summary>
        /// <param name="localFlag"></param>
        private void LocalAgentLablesVisability(bool localFlag)
        {
            // Visibility is assigned only when it differs, so the status strip is not laid out
            // again on every tick.
            if (toolStripStatusLabellocalAgentConnectivity.Visible != localFlag)
            {
                toolStripStatusLabellocalAgentConnectivity.Visible = localFlag;
            }

            if (LocalAgentLabel.Visible != localFlag)
            {
                LocalAgentLabel.Visible = localFlag;
            }
        }
        #endregion
        /// <summary>
        /// Run Multiple Packages
        /// </summary>
        private void runMultipleForm_testInProgrssEvent()
        {

            // check if Run Multiple packages form exists and if yes check its runmode at that moment
            var frm = Application.OpenForms.OfType<frmRunMultiplePackages>();
            // An open run-multiple window takes precedence over the cached reference. When that
            // window is in progress, this form moves to the pause state.
            if (frm.Count() > 0)
            {
                formRunMultiple = frm.FirstOrDefault();
                _runningState = formRunMultiple.RunningState == frmRunMultiplePackages.Status.InProgress ? Status.Paused : Status.Running;
            }
            else if (formRunMultiple != null )
            {
                _runningState = formRunMultiple.RunningState == frmRunMultiplePackages.Status.InProgress ? Status.Paused : Status.Running;
            }

            if (formRunMultiple != null)
            {
                // While multiple packages run, the single-package grid is cleared and all package
                // editing is disabled. The return skips the idle state below.
                if (RunningState == Status.Paused || formRunMultiple.RunningState == frmRunMultiplePackages.Status.InProgress) // need to disable all stuff when form in in progress state
                {
                    ClearGUI();
                    DGV_TestCases.Rows.Clear();
                    toolStripMenuItemOpen.Enabled = false;
                    recentPackagesToolStripMenuItem.Enabled = false;
                    toolStripMenuItemSave.Enabled = false;
                    editPackageToolStripMenuItem.Enabled = false;
                    newPackageToolStripMenuItem.Enabled = false;
                    toolStripMenuItemPackageParam.Enabled = false;
                    toolStripMenuItemFailureBehavior.Enabled = false;
                    _mruManager.DisableOwnerMenuItem();
                    _packageHasChanges = false;
                    _runningState = Status.Paused;
                    return;
                }
            }

            // here in case package was not loade or when form was closing (waiting flag is false)
            if (!PackageLoaded)
            {
                // With no package loaded, only opening, recent packages and creating a new package
                // stay available.
                btnRun.Enabled = false;
                toolStripMenuItemRunPackage.Enabled = false;
                toolStripMenuItemOpen.Enabled = true;
                recentPackagesToolStripMenuItem.Enabled = true;
                toolStripMenuItemSaveAs.Enabled = false;
                toolStripMenuItemSave.Enabled = false;
                editPackageToolStripMenuItem.Enabled = false;
                newPackageToolStripMenuItem.Enabled = true;
                toolStripMenuItemPackageParam.Enabled = false;
                toolStripMenuItemFailureBehavior.Enabled = false;
                _mruManager.EnableOwnerMenuItem();
                _runningState = Status.Running;
            }
        }

        /// <summary>
        /// Handles the Click event of the toolStripMenuItemPackage control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void toolStripMenuItemPackage_Click(object sender, EventArgs e)
        {
            // The APS checks may enable multi-package runs, so the pause check below must come
            // after them.
            checkUsedAPS();
            CheckAPS3Initialized();

            if (RunningState == Status.Paused)
            {
                // A multi-package run already in progress must not be started a second time.
                runMultiplePackagesToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Check if connected to local agent and update version
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void localAgentCheckBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs on a worker thread and only sets localAgentVersion. The labels are updated
            // in RunWorkerCompleted on the UI thread.
            try
            {
                if (CheckPrerequisitesForLocalAgentAvailability())
                {
                    string ip = string.Empty;
                    // The wireless address is used whenever the SUT supports wireless; otherwise
                    // the default network address is used. With neither, the address stays empty
                    // and the ping fails.
                    if ((SelectedSUT?.SystemBlock?.NetworkSkuData?.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRELESS_ONLY) ||
                        (SelectedSUT?.SystemBlock?.NetworkSkuData?.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_AND_WIRELESS))
                    {
                        ip = SelectedSUT?.SystemBlock.OsData.HostNetworks.Wireless.Address;
                    }
                    else
                    {
                        var defaultNetwork = SelectedSUT?.SystemBlock.OsData.HostNetworks.Default;
                        if (defaultNetwork != null)
                        {
                            ip = defaultNetwork.Address;
                        }
                    }
                    
                    if (Utils.Pinger.SendPing(ip, Utils.Pinger.PingDestination.NormalSpeed))
                    {
                        UpdateLocalAgentVersion(ip);
                    }
                    else
                    {
                        // An unreachable SUT marks the agent as unavailable.
                        localAgentVersion = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                _debugLog.Error("Error while updating LocalAgent version: " + ex.Message);
            }
        }

        /// <summary>
        /// Check Prerequisites For LocalAgent Availability
        /// </summary>
        /// <returns></returns>
        private bool CheckPrerequisitesForLocalAgentAvailability()
        {
            try
            {
                // The agent is queried only when APS is initialized, the SUT is in S0 and a SUT is
                // selected. In every other case the version is cleared.
                if ((PetsPowerProvider.APSInitialized) &&
                   (PetsPowerProvider.CurrentProvider.GetSystemState() == SystemState.S0) &&
                   (this.SelectedSUT != null))
                {
                    return true;
                }
                else
                {
                    localAgentVersion = string.Empty;
                    return false;
                }
            }
            catch (Exception ex)
            {
                _debugLog.Error("Checking Prerequisites For LocalAgent Availability " + ex.Message);
                // A failing state query counts as not available, but the previous version is left
                // unchanged.
                return false;
            }
        }

        
        /// <summary>
        /// Handles the Tick event of the timer1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // The IsBusy checks prevent overlapping runs when a check takes longer than the
                // timer interval.
                if (statusBarBackgroundWorker.IsBusy == false)
                {
                    statusBarBackgroundWorker.RunWorkerAsync();
                }

                if (localAgentCheckBackgroundWorker.IsBusy == false)
                {
                    localAgentCheckBackgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                _debugLog.Error("Error in Timer of status bar and local agent connectivity: " + ex.Message);
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the localAgentCheckBackgroundWorker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
        private void localAgentCheckBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                SystemEntity selectSystem = SelectedSUT;
                // The agent labels are hidden when APS is not initialized or the provider is
                // manual. With no SUT selected, the dereference throws and the error is only
                // logged.
                if ((!Power.PetsPowerProvider.APSInitialized) || (PowerProviderHelper.IsManualProvider(selectSystem.DeviceBlock.Aps.ProviderType) == true))
                {
                    LocalAgentLablesVisability(false);
                }
                else
                {
                    LocalAgentLablesVisability(true);
                    ChangeLocalAgentConnectivityStatus();
                }
            }
            catch (Exception ex)
            {
                _debugLog.Error("Error while updating LocalAgent connectivity status: " + ex.Message);
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the statusBarBackgroundWorker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
        private void statusBarBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                UpdateStatusBar();
            }
            catch (Exception ex)
            {
                _debugLog.Error("Error while updating status bar: " + ex.Message);
            }
        }

        /// <summary>
        /// Handles the CellMouseClick event of the DGV_Packages control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellMouseEventArgs" /> instance containing the event data.</param>
        private void DGV_Packages_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The context menu opens only for data rows, because the header row has index -1, and
            // only when the form is in the running state.
            if ((e.Button == MouseButtons.Right) && (_runningState == Status.Running) && (e.RowIndex > -1))
            {
                contextMenuStripPackages.Show(Control.MousePosition);
            }
        }

        /// <summary>
        /// Handles the Click event of the collectTestOperatorDataOnFailureToolStripMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void collectTestOperatorDataOnFailureToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Utils.Properties.Settings.Default.CollectTestOperatorDataOnFailure != collectTestOperatorDataOnFailureToolStripMenuItem.Checked)
            {
                Utils.Properties.Settings.Default.CollectTestOperatorDataOnFailure = collectTestOperatorDataOnFailureToolStripMenuItem.Checked;
                Utils.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Handles the Click event of the AudibleNotificationsDuringTestingMenuItem control
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void audibleNotificationsDuringTestingMenuItem_Click(object sender, EventArgs e)
        {
            if (Utils.Properties.Settings.Default.AudibleNotificationsDuringTesting != audibleNotificationsDuringTestingMenuItem.Checked)
            {
                Utils.Properties.Settings.Default.AudibleNotificationsDuringTesting = audibleNotificationsDuringTestingMenuItem.Checked;
                Utils.Properties.Settings.Default.Save();
                NotificationManager.IsEnabled = audibleNotificationsDuringTestingMenuItem.Checked;
            }
        }

        #region tsmTestType
        /// <summary>
        /// Handles the Click event of menu items and sets the.TestType cell to their value
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void typeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow item in DGV_TestCases.SelectedRows)
            {
                // Column 5 holds the test type. The clicked item's Tag is written unchanged to
                // every selected row.
                item.Cells[5].Value = ((ToolStripMenuItem)sender).Tag;
            }
        }
        #endregion

        /// <summary>
        /// Handles the Click event of the VerifyPlatformDevices menu item
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void tsmVerifyPlatformDevices_Click(object sender, EventArgs e)
        {
            if (Utils.Properties.Settings.Default.RunVerifyPlatformDevicesTestStep != tsmVerifyPlatformDevices.Checked)
            {
                Utils.Properties.Settings.Default.RunVerifyPlatformDevicesTestStep = tsmVerifyPlatformDevices.Checked;
                Utils.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Handles the Click event of the RunGetBatteryChargeRemainingTestStepToolStripMenuItem control
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void RunGetBatteryChargeRemainingTestStepToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Utils.Properties.Settings.Default.SkipGetBatteryChargeRemainingTestStep != tsmSkipGetBatteryChargeRemaining.Checked)
            {
                Utils.Properties.Settings.Default.SkipGetBatteryChargeRemainingTestStep = tsmSkipGetBatteryChargeRemaining.Checked;
                Utils.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Handles  of generateExcelTemplateToolStripMenuItem control
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void generateExcelTemplateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GeneratePreWorkSheetConfiguration logsList = new GeneratePreWorkSheetConfiguration();
            // The worksheet dialog opens only when logs exist and no instance is already open.
            if (logsList.GetLogsList().Length() > 0)
            {
                GeneratePreWorkSheet reportForm = Application.OpenForms.OfType<GeneratePreWorkSheet>().FirstOrDefault();
                if (reportForm == null)
                {
                    using (reportForm = new GeneratePreWorkSheet())
                    {
                        reportForm.ShowDialog();
                    }
                }
            }
        }
        /// <summary>
        /// Update Generate Pre Work Sheet Label
        /// </summary>
        private void UpdateGeneratePreWorkLabel()
        {
            GeneratePreWorkSheetConfiguration updatecheck = new GeneratePreWorkSheetConfiguration();
            ListLog Loglist = new ListLog();
            if (updatecheck.GetLogsList().Length() > 0)
            {
                // Gray only hints that no logs exist; the item stays enabled, and its click does
                // nothing in that case.
                generateExcelTemplateToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                generateExcelTemplateToolStripMenuItem.ForeColor = System.Drawing.Color.Gray;
            }
        }
        /// <summary>
        /// Handles  of generateExcelTemplateToolStripMenuItem control
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ToolStripMenueItemReport_Click(object sender, EventArgs e)
        {
            UpdateGeneratePreWorkLabel();
        }

        /// <summary>
        /// Handles the Click event of the AutomationConfigurationToolStripMenuItem control
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void automationConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (AutomationConfigurations configurations = new AutomationConfigurations(this, _editMode))
            {
                configurations.ShowDialog();

                // check the package that is loaded - if configurations changed need to reload package with the new define automation parameters
                string currentPackageName = TestCaseManager.Instance.CurrentPacakgeFileName;
                // The package is reloaded only when it has a saved file, no test runs, and the
                // dialog reports changed parameters.
                if (!string.IsNullOrEmpty(currentPackageName) && !currentPackageName.Equals(_newPackageName)
                    && RunningState == Status.NotRunning && configurations.ParametersChanged)
                {
                    LoadProjectAndUpdateGui(currentPackageName);
                }
            }
        }

        /// <summary>
        /// Update Automation Configuration Label
        /// </summary>
        private void UpdateAutomationConfigurationLabel()
        {
            if (!Utils.Configuration.AppConfig.EnableAutomationConfigurationFromGUI)
            {
                // Disposing the item removes it from the menu for the rest of the session.
                automationConfigurationToolStripMenuItem.Dispose();
            }
        }

        #region interface_property

        #region IDisposable

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null) && !packageHasChanges)
            {
                components.Dispose();
            }
            if(packageHasChanges == false)
                {
                    base.Dispose(disposing);
                }
           

            // Forms and wait handles owned by this form are disposed here, whatever the state of
            // the package.
            if (formRunMultiple != null)
            {
                formRunMultiple.Dispose();
            }

            if (_addTestStepsForm != null)
            {
                _addTestStepsForm.Dispose();
            }

            if (_completedAbortPauseEvent != null)
            {
                _completedAbortPauseEvent.Dispose();
            }
            if (_progressChangedResetEvent != null)
            {
                _progressChangedResetEvent.Dispose();
            }
        }
        #endregion
        #endregion
    }

}

/*
 * Exports the log directories passed in by the caller into a user-chosen folder, in the format
 * picked with the radio buttons: a raw copy of the log directory (XML), an HTML report, or an
 * Excel spreadsheet. Load and Browse fill the target-directory box, and every control change goes
 * through ValidateForm to enable OK. OK runs the export loop inside a modal ProgressWindow and
 * asks the user through ConfirmCopyFiles whenever an output already exists. The answer is kept in
 * one Status value that carries on to later files. When the progress window closes,
 * ProgressWindows_Closed sets copyProcessTerminated, which stops the loop at its next check and
 * suppresses the final status message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Utils;
using log4net;
using Reports.Structs;
using System.IO;
using Reports;
using AMT_SW_GUI;
using System.Xml.Serialization;
using ComplianceTool.Properties;
using PETSCustomControls;
using Microsoft.Win32;

namespace ComplianceTool
{
    /// <summary>
    /// Export Report Format Form
    /// </summary>
    public partial class ExportReportFormatForm : BaseForm
    {
        /// <summary>
        /// The logs to export; only the constructor that takes them sets this field, and
        /// btnOk_Click enumerates it.
        /// </summary>
        IEnumerable<LogNode> selectedLogsForExport;
        /// <summary>
        /// Static DebugLog
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(ExportReportFormatForm));
        /// <summary>
        /// Set once the progress window has closed; the export loop reads it before each log to
        /// stop early and to skip the final status message.
        /// </summary>
        bool copyProcessTerminated;

        /// <summary>
        /// Creates the form without a log set and initializes the XML check box from the
        /// CreateExcelReport configuration value.
        /// </summary>
        public ExportReportFormatForm()
        {
            InitializeComponent();
            chbXMLFormat.Checked = Utils.Configuration.AppConfig.CreateExcelReport;
        }

        /// <summary>
        /// Creates the form for the given logs; btnOk_Click enumerates them in order when OK is
        /// pressed.
        /// </summary>
        public ExportReportFormatForm(IEnumerable<LogNode> selectedLogsForExport)
        {
            InitializeComponent();
            this.selectedLogsForExport = selectedLogsForExport;
        }

        /// <summary>
        /// Close Button Click
        /// </summary>
        /// <param name="sender">CloseButton</param>
        /// <param name="e">EventArgs</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Ignore is the result the caller sees when the user cancels from this form.
            DialogResult = DialogResult.Ignore;
            Close();
        }

        /// <summary>
        /// Reports true when an Excel.Application key exists under HKEY_CLASSES_ROOT, and false
        /// otherwise.
        /// </summary>
        private bool IsExcelInstalled()
        {
            if (Registry.ClassesRoot.OpenSubKey("Excel.Application") != null)
                return true;
            return false;
        }

        private void ReportFormatForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Handler for the button captioned Browse. It opens the folder dialog at the current
        /// target, stores the chosen folder, and re-checks whether OK may be enabled.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // Starts the folder dialog at the current target so the user does not have to browse
            // from scratch; an empty box leaves the dialog at its default.
            if (!string.IsNullOrEmpty(txtTargetDir.Text))
                dlgDirectory.SelectedPath = txtTargetDir.Text;

            DialogResult Result = dlgDirectory.ShowDialog();

            // Both OK and Yes count as acceptance; any other result leaves the existing target
            // text unchanged.
            if (Result == DialogResult.Yes || Result == DialogResult.OK)
            {
                txtTargetDir.Text = dlgDirectory.SelectedPath;
            }

            // Runs even if the dialog was dismissed, so the OK button always matches the current
            // box text.
            ValidateForm();
        }

        /// <summary>
        /// Runs the export through a ProgressWindow and then closes this form. The lambda captures
        /// the locals below, so changes it makes to them are seen afterwards.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // 0 means nothing was exported, 1 means at least one log reached an export step, and 2
            // means the user cancelled between logs. The value picks which message follows the
            // loop.
            int exportProcessStatus = 0;
            bool showCancelButton = true;
            ProgressWindow pwindow = null;
            string successMessage = string.Empty;
            string cancelMessage = string.Empty;
            // Counts the logs the loop has reached, not the logs exported; it is raised before the
            // cancel check, so cancelling at the second log still counts 2.
            int numberOfSelectedLogs = 0;
            using (pwindow = new ProgressWindow(new Action<BackgroundWorker, DoWorkEventArgs, object[]>((BackgroundWorker worker, DoWorkEventArgs workArgs, object[] args) =>
            {
                string TargetDir = txtTargetDir.Text;
                string SaveData = Settings.Default.LogsArchivingDirectory;
                // Stores the chosen folder as the archiving directory setting, so the next Load
                // starts from it.
                if (!TargetDir.Equals(SaveData))
                {
                    Settings.Default.LogsArchivingDirectory = TargetDir;
                }
                // Shared across files, formats and logs so that a Skip All or Replace All answer
                // is not asked again. It is reset to None after each log unless the answer was
                // SkipAllTests or ReplaceAllTests.
                ConfirmCopyFiles.CopyStatus Status = ConfirmCopyFiles.CopyStatus.None;
                
                foreach (LogNode item in selectedLogsForExport)
                {
                    // The progress window has closed, so the export stops without showing a status
                    // message.
                    if (copyProcessTerminated)
                    {
                        return;
                    }
                    numberOfSelectedLogs++;
                    // Cancel is only checked here, once per log, so a log already under way
                    // finishes first.
                    if (pwindow.DialogResult == DialogResult.Cancel)
                    {
                        exportProcessStatus = 2;
                        break;
                    }
                    // Worked paths: SourcePath C:\Logs\Run1 and target D:\Out give DirectoryName
                    // Run1, TargetDIr D:\Out\Run1 and destFileName D:\Out\Run1\Run1.htm.
                    string SourcePath = item.DirName;

                    string DirectoryName = Path.GetFileName(SourcePath);
                    string TargetDIr = Path.Combine(TargetDir, DirectoryName);
                    string destFileName = Path.Combine(TargetDIr, DirectoryName);
                    // ChangeExtension replaces whatever follows the last dot, so a folder named
                    // Run.1 produces Run.htm rather than Run.1.htm.
                    destFileName = Path.ChangeExtension(destFileName, "htm");

                    // XML export copies the log directory as it stands. If the target folder does
                    // not exist, the whole directory is copied in one call; otherwise files are
                    // copied one at a time so that existing ones can be confirmed.
                    if (rdbXMLFormat.Checked == true)
                    {
                        if (Directory.Exists(TargetDIr))//If Directory Exist
                        {
                            DirectoryInfo DirectoryInfo = new DirectoryInfo(SourcePath);
                            // Only top-level files go through the confirm dialog; subdirectories
                            // are copied later without any prompt.
                            FileInfo[] SourceFiles = DirectoryInfo.GetFiles();
                            DirectoryInfo[] SourceDirs = DirectoryInfo.GetDirectories();

                            foreach (FileInfo file in SourceFiles)
                            {
                                string FilePath = Path.Combine(TargetDIr, file.Name);

                                if (File.Exists(FilePath))
                                {
                                    /* if we are not terminating the copy process, skipping All or replacing
                                     * All files we need to collect the user confirm to decide to replace or
                                     * skip the file. */
                                    if (!copyProcessTerminated && Status != ConfirmCopyFiles.CopyStatus.SkipAll && Status != ConfirmCopyFiles.CopyStatus.ReplaceAll
                                        && Status != ConfirmCopyFiles.CopyStatus.SkipAllTests && Status != ConfirmCopyFiles.CopyStatus.ReplaceAllTests)
                                    {
                                        string message = String.Format("The File \"{0}/{1}\" already exists, Do you want to overwrite it?",
                                                                          DirectoryInfo.Name, file.Name);
                                        ConfirmCopyFiles ConfirmCopyFiles = new ConfirmCopyFiles("Replace or Skip files", message, Status);
                                        ConfirmCopyFiles.ShowDialog();
                                        Status = ConfirmCopyFiles.Status;
                                    }

                                    // now save the result of the confirm copy files dialog.
                                    switch (Status)
                                    {
                                        // Skip, SkipAll and the default case (None, SkipAllTests)
                                        // all leave the existing file and move on to the next
                                        // source file.
                                        case ConfirmCopyFiles.CopyStatus.Skip:
                                            continue;

                                        case ConfirmCopyFiles.CopyStatus.SkipAll:
                                            continue;

                                        case ConfirmCopyFiles.CopyStatus.Replace:
                                            // The existing file is deleted first because
                                            // FileInfo.CopyTo without an overwrite flag throws
                                            // when the destination exists.
                                            File.Delete(FilePath);
                                            file.CopyTo(FilePath);
                                            continue;

                                        case ConfirmCopyFiles.CopyStatus.ReplaceAll:
                                            File.Delete(FilePath);
                                            file.CopyTo(FilePath);
                                            continue;

                                        case ConfirmCopyFiles.CopyStatus.ReplaceAllTests:
                                            File.Delete(FilePath);
                                            file.CopyTo(FilePath);
                                            continue;

                                        // Terminate returns from the whole worker action, so later
                                        // logs are not processed and no status message is shown.
                                        case ConfirmCopyFiles.CopyStatus.Terminate:
                                            return;

                                        default:
                                            continue;
                                    }
                                }

                                // Reached only when no file of that name exists at the target.
                                file.CopyTo(FilePath);
                            }

                            foreach (DirectoryInfo directory in SourceDirs)
                            {
                                string SubDir = Path.Combine(SourcePath, directory.Name);
                                string TargetSubDir = Path.Combine(TargetDIr, directory.Name);
                                // Existing subdirectories at the target are handed to
                                // DirectoryManager.DirectoryCopy and are not checked here.
                                Utils.DirectoryManager.DirectoryCopy(SubDir, TargetSubDir, true); //Send to subDirectory Copy
                            }
                            exportProcessStatus = 1;
                        }
                        else
                        {
                            Utils.DirectoryManager.DirectoryCopy(SourcePath, TargetDIr, true); //Send to subDirectory Copy
                            exportProcessStatus = 1;
                        }
                    }

                    // HTML export writes a single .htm report named after the log folder. The
                    // confirm dialog is used only when both the folder and the file already exist.
                    if (rdbHTMLFormat.Checked == true)
                    {
                        HTMLReport htmlReport = new HTMLReport();
                        if (!Directory.Exists(TargetDIr))
                        {
                            // The folder is created before GenerateHTMLReport writes into it.
                            Directory.CreateDirectory(TargetDIr);
                            htmlReport.GenerateHTMLReport(SourcePath, destFileName);
                            exportProcessStatus = 1;

                        }
                        else if (!File.Exists(destFileName))
                        {
                            htmlReport.GenerateHTMLReport(SourcePath, destFileName);
                            exportProcessStatus = 1;
                        }
                        else
                        {
                            /* if we are not terminating the copy process, skipping All or replacing
                                 * All files we need to collect the user confirm to decide to replace or
                                 * skip the file. */
                            if (!copyProcessTerminated && Status != ConfirmCopyFiles.CopyStatus.SkipAll && Status != ConfirmCopyFiles.CopyStatus.ReplaceAll
                                && Status != ConfirmCopyFiles.CopyStatus.SkipAllTests && Status != ConfirmCopyFiles.CopyStatus.ReplaceAllTests)
                            {
                                string message = String.Format("The File \"{0}.htm\" already exists, Do you want to overwrite it?",
                                                                  DirectoryName);
                                ConfirmCopyFiles ConfirmCopyFiles = new ConfirmCopyFiles("Replace or Skip files", message, Status);
                                ConfirmCopyFiles.ShowDialog();
                                Status = ConfirmCopyFiles.Status;
                            }

                            // now save the result of the confirm copy files dialog.
                            switch (Status)
                            {
                                case ConfirmCopyFiles.CopyStatus.Replace:
                                    // The file is checked again before it is deleted, since it may
                                    // have been removed while the dialog was open.
                                    if (File.Exists(destFileName))
                                    {
                                        File.Delete(destFileName);
                                    }
                                    htmlReport.GenerateHTMLReport(SourcePath, destFileName);
                                    break;

                                case ConfirmCopyFiles.CopyStatus.ReplaceAll:
                                    if (File.Exists(destFileName))
                                    {
                                        File.Delete(destFileName);
                                    }
                                    htmlReport.GenerateHTMLReport(SourcePath, destFileName);
                                    break;

                                case ConfirmCopyFiles.CopyStatus.ReplaceAllTests:
                                    if (File.Exists(destFileName))
                                    {
                                        File.Delete(destFileName);
                                    }
                                    htmlReport.GenerateHTMLReport(SourcePath, destFileName);
                                    break;

                                case ConfirmCopyFiles.CopyStatus.Terminate:
                                    return;

                                case ConfirmCopyFiles.CopyStatus.Skip:
                                    break;

                                case ConfirmCopyFiles.CopyStatus.SkipAll:
                                    break;
                            }
                            // Set after skips as well, so the success message can appear even when
                            // every report was skipped.
                            exportProcessStatus = 1;
                        }
                    }

                    // Excel export reads the log's results file and writes a spreadsheet into the
                    // target folder, confirming first if one already exists.
                    if (rdbXSLFormat.Checked == true)
                    {
                        // The results XML is deserialized before the existence check, so it is
                        // read even when the spreadsheet is then skipped.
                        ReportRun root = XmlUtils.Deserialize<ReportRun>(Path.Combine(SourcePath, Utils.Configuration.AppConfig.ResultsLogsBaseFileName));
                        // Used only for the existence check and the delete. For example,
                        // D:\Out\Run1 and Run1 give D:\Out\Run1\Run1Spreadsheet.xls;
                        // GenerateExcelReport receives only the folder and the base name.
                        string xlsFileName = String.Format(@"{0}\{1}Spreadsheet.xls", TargetDIr, DirectoryName);
                        ExcelReport excelReport = new ExcelReport();
                        excelReport.XMLReportDirectory = SourcePath;
                        if (!Directory.Exists(TargetDIr))
                        {
                            Directory.CreateDirectory(TargetDIr);
                        }


                        if (!File.Exists(xlsFileName))
                        {
                            excelReport.GenerateExcelReport(TargetDIr, DirectoryName, root);
                            exportProcessStatus = 1;
                        }
                        else
                        {
                            /* if we are not terminating the copy process, skipping All or replacing
                                 * All files, and not skipAllTests or replaceAllTests we need to collect the 
                                 *  user confirm to decide to replace or skip the file. */
                            if (!copyProcessTerminated && Status != ConfirmCopyFiles.CopyStatus.SkipAll && Status != ConfirmCopyFiles.CopyStatus.ReplaceAll
                                && Status != ConfirmCopyFiles.CopyStatus.SkipAllTests && Status != ConfirmCopyFiles.CopyStatus.ReplaceAllTests)
                            {
                                string message = String.Format("The File {0} already exists, Do you want to overwrite it?",
                                                                  xlsFileName);
                                ConfirmCopyFiles ConfirmCopyFiles = new ConfirmCopyFiles("Replace or Skip files", message, Status);
                                ConfirmCopyFiles.ShowDialog();
                                Status = ConfirmCopyFiles.Status;
                            }

                            // now save the result of the confirm copy files dialog.
                            switch (Status)
                            {
                                case ConfirmCopyFiles.CopyStatus.Replace:
                                    if (File.Exists(xlsFileName))
                                    {
                                        File.Delete(xlsFileName);
                                    }
                                    excelReport.GenerateExcelReport(TargetDIr, DirectoryName, root);
                                    break;

                                case ConfirmCopyFiles.CopyStatus.ReplaceAll:
                                    if (File.Exists(xlsFileName))
                                    {
                                        File.Delete(xlsFileName);
                                    }
                                    excelReport.GenerateExcelReport(TargetDIr, DirectoryName, root);
                                    break;

                                case ConfirmCopyFiles.CopyStatus.ReplaceAllTests:
                                    if (File.Exists(xlsFileName))
                                    {
                                        File.Delete(xlsFileName);
                                    }
                                    excelReport.GenerateExcelReport(TargetDIr, DirectoryName, root);
                                    break;

                                case ConfirmCopyFiles.CopyStatus.Terminate:
                                    return;

                                case ConfirmCopyFiles.CopyStatus.Skip:
                                    break;

                                case ConfirmCopyFiles.CopyStatus.SkipAll:
                                    break;
                            }
                            exportProcessStatus = 1;
                        }
                    }

                    // The system-scope output file sits in the log's source folder and is copied
                    // next to the exported report.
                    string SystemScopeOutputFileName = Path.Combine(SourcePath, Utils.Configuration.AppConfig.SystemScopeOutputFileName);
                    string SystemScopeOutputFileDirectory = Path.Combine(TargetDIr, Utils.Configuration.AppConfig.SystemScopeOutputFileName);

                    // The copy is made only when the source file exists and the target does not,
                    // so an existing copy is never overwritten and no dialog is needed.
                    if (File.Exists(SystemScopeOutputFileName) && !File.Exists(SystemScopeOutputFileDirectory))
                    {
                        File.Copy(SystemScopeOutputFileName, SystemScopeOutputFileDirectory);
                    }

                    // SkipAll and ReplaceAll apply only within the current log. For example,
                    // ReplaceAll on the first log is reset to None, so the second log asks again,
                    // while ReplaceAllTests carries over to every remaining log.
                    if (Status != ConfirmCopyFiles.CopyStatus.SkipAllTests && Status != ConfirmCopyFiles.CopyStatus.ReplaceAllTests)
                    {
                        Status = ConfirmCopyFiles.CopyStatus.None;
                    }
                }
                // Singular or plural wording; with zero logs both messages stay empty and
                // exportProcessStatus stays 0, so nothing is shown.
                if (numberOfSelectedLogs == 1)
                {
                    successMessage = "The selected log directory has been exported successfully.";
                    cancelMessage = "Exporting the selected log directory has been canceled.";
                }
                else if (numberOfSelectedLogs > 1)
                {
                    successMessage = "The selected log directories have been exported successfully.";
                    cancelMessage = "Exporting the selected log directories has been canceled";
                }
                // Status 1 wins even if later logs were skipped; status 2 is set only by the
                // cancel check.
                if (exportProcessStatus == 1 && !copyProcessTerminated)
                {
                    MessageManager.ShowMessage(successMessage, "Export Process Status");
                }
                else if (exportProcessStatus == 2 && !copyProcessTerminated)
                {
                    MessageManager.ShowMessage(cancelMessage, "Export Process Status");
                }
            }), null, "Exporting Testing Reports", "PETS is exporting the selected reports. Please wait...", showCancelButton, false))
            {
                // Runs when the progress window closes, including closes caused by its cancel
                // button.
                pwindow.FormClosed += this.ProgressWindows_Closed;
                pwindow.ShowDialog(this);
                // An error the progress window recorded while running the export is reported here
                // after the window closes.
                if (pwindow.ExceptionCaught != null)
                {
                    ProgramMessage.ShowErrorMessage("Exporting PETS Testing Results \n" + pwindow.ExceptionCaught.Message, "Failure");
                }
            }

            // This form closes in every case once the progress window returns, whether the export
            // succeeded, was cancelled or failed.
            Close();
        }

        /// <summary>
        /// Closes any message or confirm dialogs still open from the export and flags the loop to
        /// stop at its next check.
        /// </summary>
        private void ProgressWindows_Closed(object sender, EventArgs e)
        {
            try
            {
                // ToList takes a snapshot first, because closing a form removes it from
                // Application.OpenForms and would break a direct enumeration.
                foreach (MessageForm messageForm in Application.OpenForms.OfType<MessageForm>().ToList())
                {
                    messageForm.Close();
                }

                foreach (ConfirmCopyFiles confirmCopyFiles in Application.OpenForms.OfType<ConfirmCopyFiles>().ToList())
                {
                    confirmCopyFiles.Close();
                }

                // Set after the dialogs close, so the loop's next check of the flag makes it
                // return without showing a status message.
                copyProcessTerminated = true;
            }
            catch (Exception ex)
            {
                // Logs each exception in the InnerException chain, outermost first, with its
                // message, source and stack trace.
                for (Exception exception = ex; exception != null; exception = exception.InnerException)
                {
                    if (_debugLog != null && _debugLog.IsErrorEnabled)
                    {
                        _debugLog.ErrorFormat("Exception: {0}", exception.Message);
                        _debugLog.ErrorFormat("Source: {0}", exception.Source);
                        _debugLog.ErrorFormat("StackTrace: {0}", exception.StackTrace);
                    }
                }
            }
        }

        /// <summary>
        /// Exports the Report Format Form Load.
        /// </summary>
        /// <param name="sender">Export Report Format Form</param>
        /// <param name="e">EventArgs</param>
        private void ExportReportFormatForm_Load(object sender, EventArgs e)
        {
            // Chooses the starting target folder from the saved setting.
            string LogsArchivingDirectory = Settings.Default.LogsArchivingDirectory;

            // With no saved folder, the setting falls back to the Desktop.
            if (string.IsNullOrEmpty(LogsArchivingDirectory))
                Settings.Default.LogsArchivingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            // A saved folder that no longer exists becomes empty, which leaves OK disabled until
            // the user browses to a new folder.
            if (!Directory.Exists(Settings.Default.LogsArchivingDirectory))
                Settings.Default.LogsArchivingDirectory = string.Empty;

            txtTargetDir.Text = Settings.Default.LogsArchivingDirectory;
            ValidateForm();
        }

        /// <summary>
        /// This handler and the other check-box handlers only re-run validation; ValidateForm
        /// itself reads just the radio buttons and the target box.
        /// </summary>
        private void chbXMLFormat_CheckedChanged(object sender, EventArgs e)
        {
            ValidateForm();
        }

        // validate the form as the user makes changes.
        private void ValidateForm()
        {
            // For example, HTML checked with target D:\Out enables OK, while the same choice with
            // an empty box disables it.
            btnOk.Enabled = (rdbXMLFormat.Checked || rdbHTMLFormat.Checked || rdbXSLFormat.Checked) && !string.IsNullOrEmpty(txtTargetDir.Text);
        }

        private void chbXSLFormat_CheckedChanged(object sender, EventArgs e)
        {
            ValidateForm();
        }

        private void chbHTMLFormat_CheckedChanged(object sender, EventArgs e)
        {
            ValidateForm();
        }

        /// <summary>
        /// Each radio-button change re-runs validation so that OK stays in step with the format
        /// choice.
        /// </summary>
        private void rdbHTMLFormat_CheckedChanged(object sender, EventArgs e)
        {
            ValidateForm();
        }

        private void rdbXMLFormat_CheckedChanged(object sender, EventArgs e)
        {
            ValidateForm();
        }

        private void rdbXSLFormat_CheckedChanged(object sender, EventArgs e)
        {
            ValidateForm();
        }
    }
}

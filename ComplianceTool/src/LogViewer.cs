/*
 * Lists test-result report directories under the configured results location in a checked list and
 * shows the selected report in an embedded WebBrowser. ShowLogsList rebuilds the list and replaces
 * the two FileSystemWatchers; the watchers' callbacks then insert, rename, drop or refresh
 * entries, re-running themselves on the UI thread through Invoke. Check marks on list items can
 * change only while the auth flag is raised, which the select-all box and clicks in the check-box
 * strip do around their SetItemChecked calls. Export, import and delete act on the checked
 * reports; export and delete are refused unless the main window reports it is not running. Links
 * in a report open LogTcViewer windows that are tracked by file path so one path reuses its
 * window.
 */
using System;
using AMT_SW_GUI;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using Utils;
using Utils.Configuration;
using Utils.Exceptions;
using Intel.PeTS.TDK;
using MessageManager = AMT_SW_GUI.MessageManager;
using ProgressWindow = AMT_SW_GUI.ProgressWindow;

namespace ComplianceTool
{
    #region LogViewer
    /// <summary>
    /// Test log viewer form.
    /// </summary>
    public class LogViewer : BaseForm
    {
        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public LogViewer()
        {
            // Must run first, since every line below touches controls that InitializeComponent
            // creates.
            InitializeComponent();

            axWebBrowser1.ScriptErrorsSuppressed = true;
            axWebBrowser1.IsWebBrowserContextMenuEnabled = false;


            // If the saved count differs from the designer's 20, ValueChanged fires here and
            // ShowLogsList runs against the status label's designer text, before frmViewer_Load
            // puts the results location there and lists again.
            numShowNLogs.Value = Properties.Settings.Default.NumberOfDisplayedLogs;


            // Export and delete read RunningState from this window; mainDesign stays null when no
            // MainDesign form is open.
            var forms = Application.OpenForms.OfType<MainDesign>();

            mainDesign = forms.FirstOrDefault();

            // Nothing is checked in a new list, so both buttons start disabled.
            btnExport.Enabled = lstReports.CheckedItems.Count > 0;
            btnDelete.Enabled = lstReports.CheckedItems.Count > 0;
            chkSelectAll.Checked = false;
        }
        #endregion


        #region Constants

        private readonly static log4net.ILog _debugLog = log4net.LogManager.GetLogger(typeof(LogViewer));

        #endregion


        #region Properties

        /// <summary>
        /// Read by lstReports_ItemCheck: while false, any check change is reverted, so code raises
        /// it around its own SetItemChecked calls and lowers it afterwards.
        /// </summary>
        private bool auth { get; set; }

        /// <summary>
        /// Gets and sets the property TestName
        /// </summary>
        public string TestName { get; set; }
        #endregion

        #region Attrbutes

        /// <summary>
        /// Watches files matching the results-log pattern in every report subfolder; replaced on
        /// each InitializeFileWatcher call.
        /// </summary>
        private FileSystemWatcher file_Watcher;
        /// <summary>
        /// Watches only folder names directly under the results location, so renames and deletions
        /// of a whole report folder are seen.
        /// </summary>
        private FileSystemWatcher directory_Watcher;
        /// <summary>
        /// The application's main window, found once in the constructor.
        /// </summary>
        private MainDesign mainDesign;
        /// <summary>
        /// The progress window of the running import; the import work reads its DialogResult
        /// between folders to detect a cancel.
        /// </summary>
        private ProgressWindow pwindow;

        /// <summary>
        /// Collects report folders and their log write times while ShowLogsList scans; cleared at
        /// the start of every scan.
        /// </summary>
        private ListLog log = new ListLog();
        /// <summary>
        /// Viewer windows keyed by the file path built in WebBrowser1_NewWindow; ReportFormClosing
        /// removes by TcReportUri.OriginalString, so an entry is dropped only when that string
        /// equals the key.
        /// </summary>
        private Dictionary<string, LogTcViewer> OpenTcViewers = new Dictionary<string, LogTcViewer>();
        // with this function you can refresh the report
        public void RefreshReport()
        {
                // The handler ignores its arguments, so null is passed; the call re-navigates the
                // browser to the selected report.
                lstReports_SelectedIndexChanged(this, null);               
        }

        #region Watcher delegates
        /// <summary>
        /// Initialize the filesystem watcher for the selected report.
        /// </summary>
        /// <param name="Path">Report path.</param>
        /// <returns>true if the watcher was created successfully.</returns>
        public bool InitializeFileWatcher(string Path)
        {
            // FileSystemWatcher raises ArgumentException for an empty or missing folder, which
            // turns into false here; other exceptions reach the caller.
            try
            {
                // Watchers from an earlier load are released before new ones replace them.
                if (file_Watcher != null) { file_Watcher.EnableRaisingEvents = false; file_Watcher.Dispose(); }
                if (directory_Watcher != null) { directory_Watcher.EnableRaisingEvents = false; directory_Watcher.Dispose(); }
                // Watch only changes for the file selected in the TreeView
                file_Watcher = new FileSystemWatcher
                {
                    Filter = AppConfig.ResultsLogsBaseFileName,     // *-log.xml
                    Path = Path,
                    IncludeSubdirectories = true,                   // The own directory can be deleted.
                    EnableRaisingEvents = true
                };
                // Changed refreshes the shown report, Deleted drops its list entry and Created
                // adds a new report entry.
                file_Watcher.Changed += new FileSystemEventHandler(m_Watcher_Changed);
                file_Watcher.Deleted += new FileSystemEventHandler(m_Watcher_Deleted);
                file_Watcher.Created += new FileSystemEventHandler(m_Watcher_Created);

                directory_Watcher = new FileSystemWatcher
                {
                    Path = Path,                // results-log directory.
                    EnableRaisingEvents = true,
                    IncludeSubdirectories = false,
                    NotifyFilter = NotifyFilters.DirectoryName
                };
                // Both watchers share the Deleted handler, which tells them apart by sender.
                directory_Watcher.Renamed += new RenamedEventHandler(m_Watcher_Renamed);
                directory_Watcher.Deleted += new FileSystemEventHandler(m_Watcher_Deleted);

                return true;
            }
            catch (ArgumentException)
            {
            }
            return false;
        }
        /// <summary>
        /// This event is raised when new files are added to the log folder that has yet to be analyzed.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Information about the change in directory name.</param>
        private void m_Watcher_Created(object sender, FileSystemEventArgs e)
        {
            try
            {
                // A report is identified by the folder holding its log file, e.g. a file created
                // as Results\Run1\a-log.xml gives Results\Run1.
                string DirName = Path.GetDirectoryName(e.FullPath);
                if (DirName != null && Directory.Exists(DirName))
                {
                    // Watcher events arrive off the UI thread; Invoke reruns this same handler on
                    // the UI thread, where the else branch does the work.
                    if (lstReports.InvokeRequired)
						Invoke(new Action(() => { m_Watcher_Created(sender, e); }));
                    else
                    {
                        LogNode logNode = new LogNode { DirName = DirName };
                        // The node is freshly built, so this duplicate test depends on LogNode's
                        // own equality.
                        if (!lstReports.Items.Contains(logNode))
                        {
                            // The newest report goes on top and the oldest is trimmed: with a
                            // limit of 20 and 20 items, the insert makes 21 and the last one is
                            // removed.
                            lstReports.Items.Insert(0, logNode);
                            if (lstReports.Items.Count > ((int)numShowNLogs.Value))
                            {
                                lstReports.Items.Remove(lstReports.Items[lstReports.Items.Count - 1]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
            }
        }

        /// <summary>
        /// This event is raised when the directory a name changes.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Information about the change in directory name.</param>
        private void m_Watcher_Renamed(object sender, RenamedEventArgs e)
        {
            try
            {
                if (lstReports.InvokeRequired)
					Invoke(new Action(() => { m_Watcher_Renamed(sender, e); }));
                else
                {
                    string OldDir = e.OldFullPath;
                    string NewDir = e.FullPath;

                    // The node is built from the old path only to locate the existing entry.
                    LogNode logNode = new LogNode { 
                                                    DirName = OldDir
                                                  };
                    // Folders that are not listed, e.g. reports beyond the display limit, are
                    // ignored.
                    if (lstReports.Items.Contains(logNode))
                    {
                        int i = lstReports.Items.IndexOf(logNode);
                        // The listed entry is replaced by the new node at the same index, so the
                        // report keeps its place in the list.
                        lstReports.Items.Remove(logNode);
                        logNode.DirName = NewDir;
                        lstReports.Items.Insert(i, logNode);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
            }
        }
        /// <summary>
        /// Event Invoked by FileWatcher. When a log is deleted form Log folder is deleted from the Log List.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Contains info regarding the deleted document.</param>
        private void m_Watcher_Deleted(object sender, FileSystemEventArgs e)
        {
            try
            {
                if (lstReports.InvokeRequired)
					Invoke(new Action(() => { m_Watcher_Deleted(sender, e); }));
                else
                {
                    // The node is built only to find the matching list entry.
                    LogNode logNode = new LogNode();
                    // In case entire directory has been deleted.
                    logNode.DirName = sender == directory_Watcher ? e.FullPath : Path.GetDirectoryName(e.FullPath);

                    // -1 when the folder is not listed, in which case nothing changes.
                    int i = lstReports.Items.IndexOf(logNode);
                    if (i > -1)
                    {
                        lstReports.Items.RemoveAt(i);
                        // When the removed item was selected the selection is lost, so the first
                        // report is selected, which navigates the browser to it.
                        if (lstReports.SelectedIndex == -1 && lstReports.Items.Count > 0)
                        {
                            lstReports.SelectedIndex = 0;
                        }
                        if (lstReports.Items.Count == 0)
                        {
                            // With no reports left the browser is blanked so the deleted report no
                            // longer shows.
                            LoadEmptyLog();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
            }
        }
        #endregion

        private void LoadEmptyLog()
        {
            this.axWebBrowser1.Navigate("about:blank");
        }

        /// <summary>
        ///  Event    Invoked when log is changed FileWatcher.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Contains info regarding the modified document.</param>
        private void m_Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                // The check is made on the browser because it is the control being refreshed.
                if (axWebBrowser1.InvokeRequired)
					Invoke(new Action(() => { m_Watcher_Changed(sender, e); }));
                else if (e.ChangeType == WatcherChangeTypes.Changed && lstReports.SelectedIndex != -1 && lstReports.Items.Count > 0 && ((LogNode)(lstReports.Items[lstReports.SelectedIndex])).DirName == Path.GetDirectoryName(e.FullPath))
                {
                    // A failed reload is logged on its own so the outer handler is not involved.
                    try
                    {
                        axWebBrowser1.Refresh();
                    }
                    catch (Exception ex)
                    {
                        ex.ReportToDebugLog(_debugLog);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
            }
        }
        #endregion

        /// <summary>
        /// Both selection changes and RefreshReport route through updateSelectedItem.
        /// </summary>
        private void lstReports_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateSelectedItem();
        }

        /// <summary>
        /// Raised when the report page tries to open a new window; apart from the case below, it is
        /// cancelled and the test case is shown in a LogTcViewer instead.
        /// </summary>
        private void WebBrowser1_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // When the browser status text holds the system scope output file name, the new window
            // opens as the browser would normally open it.
            if (axWebBrowser1.StatusText.Contains(AppConfig.SystemScopeOutputFileName))
            {
                return;//continue with navigation
            }

            e.Cancel = true;

            try
            {
                // Get new test and iteration names and encode for URI.
                string NewTestName = this.axWebBrowser1.Document.ActiveElement.GetAttribute("testName");
                string NewIteration = this.axWebBrowser1.Document.ActiveElement.GetAttribute("iteration");
                Uri statusTextAsUri = null;
                LogTcViewer frmViewer;
                string TestPath = "";
                // Unescaping before escaping makes raw and already encoded names agree, e.g. both
                // "My Test" and "My%20Test" become "My%20Test" before SpecialUriEncoder encodes
                // further.
                string EscapedTest = SpecialUriEncoder.EncodeUriUnescapedCharacters(Uri.EscapeDataString(Uri.UnescapeDataString(NewTestName)));

                if (!string.IsNullOrEmpty(NewIteration))
                {
                    // E.g. test "T1" with iteration "3" becomes "T1_Iteration3", and below
                    // "T1_Iteration3.xml".
                    EscapedTest = string.Format("{0}_Iteration{1}", EscapedTest, NewIteration);
                }

                // Try to convert to URI and create full must.
                try
                {
                    if (!string.IsNullOrEmpty(EscapedTest))
                    {
                        // The test is Contains, so ".xml" anywhere in the name stops the extension
                        // from being appended.
                        if (!EscapedTest.Contains(".xml")) EscapedTest = string.Concat(EscapedTest, ".xml");

                        // Throws when nothing is selected, which the catch below logs, leaving
                        // TestPath empty.
                        TestPath = ((LogNode)lstReports.Items[lstReports.SelectedIndex]).DirName + @"\" + EscapedTest;
                    }
                }
                catch (Exception ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                }

                // An empty path means no test name or no selected report, and nothing is opened.
                if (string.IsNullOrEmpty(TestPath))
                    return;

                // SingleOrDefault throws when more than one open viewer matches; that lands in the
                // outer catch and shows the error message.
                frmViewer = Application.OpenForms.OfType<LogTcViewer>()
                                                 .SingleOrDefault(s => s.TcReportUri.Equals(statusTextAsUri));

                // Viewers opened from this form are found by their file path.
                if (frmViewer == null && OpenTcViewers.ContainsKey(TestPath))
                {
                    frmViewer = OpenTcViewers[TestPath];
                }

                if (frmViewer != null)
                {
                    // Restored first, because BringToFront does not un-minimise a window.
                    if (frmViewer.WindowState == FormWindowState.Minimized)
                    {
                        frmViewer.WindowState = FormWindowState.Normal;
                    }
                }
                else
                {
                    // The viewer's closing removes it from OpenTcViewers, and this form's closing
                    // is passed on to the viewer.
                    frmViewer = new LogTcViewer(TestPath);
                    frmViewer.FormClosing += ReportFormClosing;
                    FormClosing += frmViewer.ParentFormClosing;
                    OpenTcViewers.Add(TestPath, frmViewer);
                }
                // Helps bring the window forward
                frmViewer.BringToFront();
                frmViewer.Show();


            }
            catch (Exception ex)
            {
                ex.ReportToDebugLog(_debugLog);
                ProgramMessage.ShowErrorMessage("Unable to open test case report", "Error");
            }
        }

        private void frmViewer_Load(object sender, EventArgs e)
        {
            // The label text doubles as the folder that ShowLogsList watches and scans, so it is
            // set before the call.
            this.statusStripLogLocation.Text = AppConfig.ResultsLogsLocation;

            ShowLogsList((int)this.numShowNLogs.Value);

            this.exportToolTip.SetToolTip(this.btnExport, "Export selected logs outside PETS logs directory");
            this.importToolTip.SetToolTip(this.btnImport, "Import logs to be available within PETS logs directory");
            this.deleteToolTip.SetToolTip(this.btnDelete, "Delete selected logs from PETS logs directory");

            // Import starts from the desktop when no import folder has been remembered.
            if (string.IsNullOrEmpty(Properties.Settings.Default.LogsImportingDirectory))
                Properties.Settings.Default.LogsImportingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }

        /// <summary>
        /// Rebuilds the list with at most ShowNLogs reports and replaces the watchers for the
        /// folder named in the status label.
        /// </summary>
        private void ShowLogsList(int ShowNLogs)
        {
            // On a bad folder the label is cleared and the current list is left as it was, because
            // Clear comes after this check.
            if (!InitializeFileWatcher(this.statusStripLogLocation.Text))
            {
                this.statusStripLogLocation.Text = String.Empty;
                return;
            }

            this.lstReports.Items.Clear();
            try
            {
                int i;

                // Only direct subfolders are scanned; a folder counts as a report only if it holds
                // a log file at its top level, and the first match's write time is recorded.
                string[] Directories = Directory.GetDirectories(statusStripLogLocation.Text);

                log.Clear();
                foreach (string Report in Directories)
                {

                    DirectoryInfo reportDirectory = new DirectoryInfo(Report);
                    FileInfo[] logsFiles = reportDirectory.GetFiles(AppConfig.ResultsLogsBaseFileName);

                    if (logsFiles.Length > 0)
                        log.AddLog(Report, logsFiles[0].LastWriteTime);
                }

                // The count is clamped after sorting, e.g. 35 reports with a limit of 20 show the
                // first 20 in ListLog's order, while 5 reports with a limit of 20 show all 5.
                log.Sort();

                if (ShowNLogs > log.Length())
                {
                    ShowNLogs = log.Length();
                }

                for (i = 0; i < ShowNLogs; i++)
                {
                    this.lstReports.Items.Add(log.GetItem(i));
                }

                // The selection is gone after Clear, so the first report is selected, which fires
                // SelectedIndexChanged and loads it.
                if (this.lstReports.SelectedIndex == -1 && this.lstReports.Items.Count > 0)
                {
                    this.lstReports.SelectedItem = this.lstReports.Items[0];
                }
            }
            catch (Exception ex)
            {
                MessageManager.ShowErrorMessage(ex.Message, "Log Viewer");
            }
        }
        private void numShowNLogs_ValueChanged(object sender, EventArgs e)
        {
            // While the mouse is held on the spinner the reload is deferred; _countChanged lets
            // MouseUp reload once, e.g. holding the up arrow from 20 to 30 reloads a single time
            // on release, while typed changes reload at once.
            if (!_counListPressed)
                ShowLogsList((int)numShowNLogs.Value);
            _countChanged = true;
        }
        /// <summary>
        /// Raised by MouseDown and MouseClick, lowered by MouseUp.
        /// </summary>
        private bool _counListPressed;
        /// <summary>
        /// Set by every value change and cleared once MouseUp has reloaded.
        /// </summary>
        private bool _countChanged;
        private void LogViewer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Save the number of displayed logs config settings
            Properties.Settings.Default.NumberOfDisplayedLogs = (int)numShowNLogs.Value;

            // Watchers are stopped and detached before disposal so no callbacks reach the closed
            // form.
            if (file_Watcher != null)
            {
                file_Watcher.EnableRaisingEvents = false;

                file_Watcher.Changed -= m_Watcher_Changed;
                file_Watcher.Deleted -= m_Watcher_Deleted;
                file_Watcher.Created -= m_Watcher_Created;
                file_Watcher.Dispose();
            }

            if (directory_Watcher != null)
            {
                directory_Watcher.EnableRaisingEvents = false;

                directory_Watcher.Renamed -= m_Watcher_Renamed;
                directory_Watcher.Deleted -= m_Watcher_Deleted;
                directory_Watcher.Dispose();
            }
        }
        private void numShowNLogs_MouseUp(object sender, MouseEventArgs e)
        {
            _counListPressed = false;
            if (_countChanged)
            {
                ShowLogsList((int)numShowNLogs.Value);
                _countChanged = false;
            }
        } 
        private void numShowNLogs_MouseDown(object sender, MouseEventArgs e)
        {
            _counListPressed = true;
        }
        private void numShowNLogs_MouseClick(object sender, MouseEventArgs e)
        {
            _counListPressed = true;
        }

        private void ReportFormClosing(object sender, EventArgs eventArgs)
        {
            // Removes the closed viewer by the original string of its report URI, then reloads the
            // selected report in this form's browser.
            LogTcViewer logTcViewer = (LogTcViewer)sender;
            OpenTcViewers.Remove(logTcViewer.TcReportUri.OriginalString);
            if (lstReports.SelectedIndex == -1)
                return;
            string filesBaseName = ((LogNode)lstReports.Items[lstReports.SelectedIndex]).GetBaseFileName();
            axWebBrowser1.Navigate(filesBaseName);
        }

        /// <summary>
        /// Selecting index 0 fires SelectedIndexChanged, so the first report is loaded.
        /// </summary>
        public void ZeroSelectedIndex() 
        {
            if (lstReports.Items.Count > 0)
            {
                lstReports.SelectedIndex = 0;
            }
        }

        public void SpecificIndex(string packageName) 
        {
            // Path.Combine drops earlier parts when a later one is rooted, so an absolute
            // ResultsLogsLocation ignores the application path.
            string logFolder = Path.Combine(AppConfig.GetAbsolutePath("."), AppConfig.ResultsLogsLocation, packageName);
            LogNode logNode = new LogNode{DirName = logFolder};
            
            int i = this.lstReports.Items.IndexOf(logNode);
            if (i == -1)
            {
                // A report missing from the list is inserted on top and selected, then the list is
                // trimmed to the display limit as the Created handler does.
                lstReports.Items.Insert(0, logNode);
                lstReports.SelectedIndex = 0;
                if (lstReports.Items.Count > ((int)numShowNLogs.Value))
                {
                    lstReports.Items.Remove(lstReports.Items[lstReports.Items.Count - 1]);
                }
            }
            else
            {
                lstReports.SelectedIndex = i;
            }
        }

        private void lstReports_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Reverting NewValue cancels the change, so plain clicks on an item never toggle it;
            // only code that raises auth can.
            if (!auth)
            {
                e.NewValue = e.CurrentValue;
            }
        }

        #region "Logs Export"

        const string WARN_MESSAGE_EXPORT_RUNNING_STATE = "You can not export logs during test execution.";

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Export is refused while the main window reports a test running.
            if (this.mainDesign.RunningState == Status.NotRunning)
            {
                this.dlgDirectory.ShowNewFolderButton = true;
                
                try
                {
                    // Cast is lazy, so the checked items are read when the export dialog
                    // enumerates them.
                    using (ExportReportFormatForm ExportFormatForm = new ExportReportFormatForm(this.lstReports.CheckedItems.Cast<LogNode>()))
                    {
                        ExportFormatForm.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    ProgramMessage.ShowErrorMessage(string.Format("An internal error:\n {0}",ex.Message), "Error");
                }

            }
            else
            {
                MessageManager.ShowWarningMessage(WARN_MESSAGE_EXPORT_RUNNING_STATE, "Warning", MessageBoxButtons.OK, this);
            }
        }

        #endregion

        /// <summary>
        /// CheckedChanged fires before chkSelectAll_Click when the user clicks, so the items still
        /// hold their old marks here; e.g. unchecking the box with all 5 items checked disables
        /// both buttons before Click clears the items.
        /// </summary>
        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // An empty list forces the box off, which raises CheckedChanged again.
            if (lstReports.Items.Count <= 0) chkSelectAll.Checked = false;

            // These SetItemChecked calls pass through lstReports_ItemCheck, which reverts them
            // unless auth is raised; the second branch writes each item's current state back
            // unchanged.
            if (chkSelectAll.CheckState == CheckState.Checked && lstReports.Items.Count == lstReports.CheckedItems.Count)
                for (int i = 0; i < lstReports.Items.Count; i++) lstReports.SetItemChecked(i, chkSelectAll.Checked);
            else if (chkSelectAll.CheckState == CheckState.Checked && lstReports.Items.Count != lstReports.CheckedItems.Count)
                for (int i = 0; i < lstReports.Items.Count; i++) lstReports.SetItemChecked(i, lstReports.GetItemChecked(i));
            
            if (chkSelectAll.Checked)
            {
                btnExport.Enabled = chkSelectAll.Checked;
                btnDelete.Enabled = chkSelectAll.Checked;
            }
            else if (!chkSelectAll.Checked && lstReports.Items.Count == lstReports.CheckedItems.Count)
            {
                btnExport.Enabled = chkSelectAll.Checked;
                btnDelete.Enabled = chkSelectAll.Checked;
            }
            else
            {
                // Reached when the box is off but not every item is checked, so the buttons follow
                // the checked count.
                btnExport.Enabled = lstReports.CheckedItems.Count > 0;
                btnDelete.Enabled = lstReports.CheckedItems.Count > 0;
            }
        }

        #region Import Logs

        private void btnImport_Click(object sender, EventArgs e)
        {
            // The last import folder, or the desktop set at load, is preselected in the dialog.
            string importDir = Properties.Settings.Default.LogsImportingDirectory;
            dlgDirectory.ShowNewFolderButton = false;
            if (!string.IsNullOrEmpty(importDir)) dlgDirectory.SelectedPath = importDir;            

            DialogResult res = DialogResult.None;
            DialogResult dialogResult = dlgDirectory.ShowDialog();

            // Both Yes and OK count as accepting the folder.
            if (dialogResult == DialogResult.Yes || dialogResult == DialogResult.OK)
            {

                const string title = "Importing Testing Reports";
                const string description = "PETS is importing the selected reports. Please wait...";
                DirectoryInfo[] resLogsDir;
                FileInfo[] logFiles;
                string destDir = string.Empty;
                string sourceDir = string.Empty;

                // The import work runs in this lambda inside the progress window; list updates go
                // through Invoke, and exceptions thrown here are read from ExceptionCaught after
                // the dialog closes.
                using (pwindow = new ProgressWindow((dWorker, dWork, parameters) =>
                {
                    string selectedDir = dlgDirectory.SelectedPath;
                    // The chosen folder is remembered for the next import.
                    if (!selectedDir.Equals(importDir))
                    {
                        Properties.Settings.Default.LogsImportingDirectory = selectedDir;
                    }
                    DirectoryInfo selectedDirInfo = new DirectoryInfo(selectedDir);
                    logFiles = selectedDirInfo.GetFiles(AppConfig.ResultsLogsBaseFileName, SearchOption.TopDirectoryOnly);
                    // The trailing backslash is removed so FullName compares equal to the selected
                    // folder's FullName.
                    DirectoryInfo destDirectory = new DirectoryInfo(AppConfig.ResultsLogsLocation.TrimEnd(new char[] { '\\' }));

                    // Picking the results location itself, or one of its direct subfolders, is
                    // rejected; e.g. with results in C:\R, both C:\R and C:\R\Run1 raise an error,
                    // while a drive root has no parent and passes this test.
                    if (!destDirectory.FullName.Equals(selectedDirInfo.FullName))
                    {
                        if (selectedDirInfo.Parent != null ? !destDirectory.FullName.Equals(selectedDirInfo.Parent.FullName) : true)
                        {

                            // A folder holding a log file itself is one report and is copied whole
                            // under its own name.
                            if (logFiles.Length > 0)    // To handle the case that the selected directory is one of test results directories.
                            {
                                destDir = Path.Combine(AppConfig.ResultsLogsLocation, selectedDirInfo.Name);
                                // An existing report with the same name is replaced only after the
                                // user answers Yes; No leaves it untouched and shows nothing.
                                if (Directory.Exists(destDir))
                                {
                                    res = MessageManager.ShowWarningMessage("\"" + selectedDirInfo.Name + "\" already exists, Do you want to overwrite it?", "Question", MessageBoxButtons.YesNo);
                                    if (res == DialogResult.Yes)
                                    {
                                        Directory.Delete(destDir, true);
                                        Directory.CreateDirectory(destDir);
                                        // The overwrite of a single report copies every file in all
                                        // subfolders, as the fresh copy does.
                                        Utils.DirectoryManager.DirectoryCopy(selectedDir, destDir, false, true, null, SearchOption.AllDirectories);

                                        MessageManager.ShowMessage("\"" + selectedDirInfo.Name + "\" has been imported successfully", "Import Process Status");
                                    }

                                }
                                else
                                {
                                    // Copy the logs & states files
                                    Utils.DirectoryManager.DirectoryCopy(selectedDir, destDir, false, true, null, SearchOption.AllDirectories);

                                    MessageManager.ShowMessage("\"" + selectedDirInfo.Name + "\" has been imported successfully", "Import Process Status");
                                }

                            }
                            else        // the selected directory is within the user's logs directory
                            {
                                // Otherwise the folder is read as a container of reports:
                                // importResult is 0 when nothing was copied, 1 after at least one
                                // copy and 2 after a cancel.
                                int importResult = 0;
                                resLogsDir = selectedDirInfo.GetDirectories();
                                int validTestResults = 0;
                                if (resLogsDir.Length > 0)
                                {
                                    foreach (DirectoryInfo iDir in resLogsDir)
                                    {
                                        // Cancel is checked only between subfolders, so a copy in
                                        // progress always finishes.
                                        if (pwindow.DialogResult == DialogResult.Cancel)
                                        {
                                            importResult = 2;
                                            break;
                                        }
                                        // Subfolders without a log file are skipped and do not
                                        // count as valid.
                                        logFiles = iDir.GetFiles(AppConfig.ResultsLogsBaseFileName);

                                        if (logFiles.Length > 0)
                                        {
                                            validTestResults++;
                                            destDir = Path.Combine(AppConfig.ResultsLogsLocation, iDir.Name);
                                            sourceDir = Path.Combine(selectedDir, iDir.Name);
                                            if (Directory.Exists(destDir))
                                            {
                                                res = MessageManager.ShowWarningMessage("\"" + iDir.Name + "\" already exists, Do you want to overwrite it?", "Question", MessageBoxButtons.YesNo);

                                                if (res == DialogResult.Yes)
                                                {
                                                    Directory.Delete(destDir, true);
                                                    Directory.CreateDirectory(destDir);
                                                    // Copy the logs & states files
                                                    Utils.DirectoryManager.DirectoryCopy(sourceDir, destDir, false, true, null, SearchOption.AllDirectories);
                                                    importResult = 1;
                                                }
                                            }
                                            else
                                            {
                                                // Copy the logs & states files
                                                Utils.DirectoryManager.DirectoryCopy(sourceDir, destDir, false, true, null, SearchOption.AllDirectories);
                                                importResult = 1;

                                            }

                                        }
                                    }
                                    // An error is raised when no subfolder held a log file; if
                                    // valid reports existed but every overwrite was declined,
                                    // importResult stays 0 and no message is shown.
                                    if (validTestResults == 0)
                                    {
                                        throw new Exception(string.Format("It seems you are trying to import a directory that is empty or does not include valid log files."));
                                    }
                                    else if (importResult == 1)
                                    {
                                        MessageManager.ShowMessage("The Log files inside the directory \"" + selectedDirInfo.Name + "\" have been imported successfully.", "Import Process Status");
                                        // The list is rebuilt only in this branch; a single
                                        // imported report reaches the list through the file
                                        // watcher's Created event.
                                        Invoke(new Action(() => { ShowLogsList((int)numShowNLogs.Value); }));
                                    }
                                    else if (importResult == 2)
                                    {
                                        MessageManager.ShowMessage("Importing process for the log files inside the directory \"" + selectedDirInfo.Name + "\" has been canceled", "Import Process Status");
                                    }

                                }
                                else
                                {
                                    throw new Exception(string.Format("It seems you are trying to import a directory that is empty or does not include valid log files."));
                                }
                            }
                        }
                        else
                        {
                            throw new Exception(string.Format("It seems you are trying to import a directory that is already exist within PETS logs directory."));
                        }
                    }
                    else
                    {
                        throw new Exception(string.Format("It seems you are trying to import a directory that is already exist within PETS logs directory."));
                    }

                    // The first report is reselected on the UI thread once the work ends.
                    Invoke(new Action(() =>
                    {
                        if (this.lstReports.Items.Count > 0)
                        {
                            this.lstReports.SelectedItem = this.lstReports.Items[0];
                        }
                    }));

                    // Closes the progress window when the work returns normally, including after a
                    // cancel.
                    if (pwindow != null)
                        pwindow.Close();

                    return;

                }, null, title, description, true, true))
                {
                    // The closed handler clears message dialogs the work left open.
                    pwindow.FormClosed += new FormClosedEventHandler(ProgressWindows_Closed);
                    pwindow.ShowDialog(this);

                    // Errors raised by the import work, including the rejected folder cases, are
                    // reported here after the window closes.
                    if (pwindow.ExceptionCaught != null)
                    {
                        ProgramMessage.ShowErrorMessage("Importing PETS Testing Results \n" + pwindow.ExceptionCaught.Message, "Failure");
                    }
                }

            }            
        }



        /// <summary>
        /// used to close all opening messages forms when the progress window is clolsed by the cancel button
        /// </summary>
        private void ProgressWindows_Closed(object sender, EventArgs e)
        {
            // The ToList calls take a snapshot because closing a form changes
            // Application.OpenForms during the loop.
            try
            {
                // close any messages, to avoid the non closing problem, as the progress form close signal is sent after all the replies are being aborted
                foreach (var form in Application.OpenForms.OfType<MessageForm>().ToList())
                    form.Close();

                // close any open ConfirmCopyFiles,to avoid the non closing problem
                foreach (var form in Application.OpenForms.OfType<ConfirmCopyFiles>().ToList())
                    form.Close();
            }
            catch (Exception ex)
            {
                // Every exception in the inner-exception chain is logged, outermost first.
                for (Exception e2 = ex; e2 != null; e2 = e2.InnerException)
                {
                    if (_debugLog != null && _debugLog.IsErrorEnabled)
                    {
                        _debugLog.ErrorFormat("Exception: {0}", e2.Message);
                        _debugLog.ErrorFormat("Source: {0}", e2.Source);
                        _debugLog.ErrorFormat("StackTrace: {0}", e2.StackTrace);
                    }
                }
            }
        }
        #endregion

        #region Delete Logs

        const string WARN_MESSAGE_DELETE_RUNNING_STATE = "You can not delete logs during test execution.";

        /// <summary>
        /// This function called when deleting the selected logs from the log folder
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Deletion is refused while the main window reports a test running.
            if (this.mainDesign.RunningState == Status.NotRunning)
            {
                string question = string.Empty;

                if (lstReports.CheckedItems.Count > 1)
                    question = "Are you sure you want to delete the selected log directories?";
                else
                    question = "Are you sure you want to delete the selected log directory?";

                if (MessageManager.ShowWarningMessage(question, "Question", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    var checkedReports = this.lstReports.CheckedItems.Cast<LogNode>();
                    string dir = string.Empty;

                    foreach (var checkedReport in checkedReports)
                    {
                        // When DirName is rooted, Path.Combine returns DirName alone and the
                        // results location is ignored.
                        dir = Path.Combine(AppConfig.ResultsLogsLocation, checkedReport.DirName);

                        if (Directory.Exists(dir))
                            Directory.Delete(dir, true);
                    }
                    // The list is rebuilt from disk after all deletions.
                    ShowLogsList((int)numShowNLogs.Value);

                    if (lstReports.Items.Count == 0 && chkSelectAll.Checked)
                    {
                        // The select-all box is cleared when nothing is left to select.
                        chkSelectAll.Checked = !chkSelectAll.Checked;
                    }

                    if (this.lstReports.Items.Count == 0)
                    {
                        LoadEmptyLog();
                    }
                }
            }
            else
            {
                MessageManager.ShowWarningMessage(WARN_MESSAGE_DELETE_RUNNING_STATE, "Warning", MessageBoxButtons.OK, this);
            }
        }
        #endregion

        private void chkSelectAll_Click(object sender, EventArgs e)
        {
            // Runs after CheckedChanged and copies the box's new state to every item, with auth
            // raised so lstReports_ItemCheck accepts each change.
            this.auth = true;
            for (int i = 0; i < lstReports.Items.Count; i++)
                lstReports.SetItemChecked(i, this.chkSelectAll.Checked);
            this.auth = false;
        }
        
        private void lstReports_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            updateSelectedItem();
        }

        public void updateSelectedItem()
        {
            // Buttons follow whether any report is checked.
            this.btnExport.Enabled = this.lstReports.CheckedItems.Count > 0;
            this.btnDelete.Enabled = this.lstReports.CheckedItems.Count > 0;
           
            if (lstReports.SelectedIndex != -1)
            {
                try
                {
                    // The browser loads the report's base file, with the test name as a fragment,
                    // e.g. path P and TestName T1 give P#T1.
                    string path = ((LogNode)lstReports.Items[lstReports.SelectedIndex]).GetBaseFileName();
                    if (!String.IsNullOrEmpty(TestName))
                    {
                        path += "#" + TestName;
                    }
                    axWebBrowser1.Navigate(path);
                }
                catch (Exception ex)
                {
                    ex.ReportToDebugLog(_debugLog);
                }
            }
            
            // The select-all box mirrors the item marks, e.g. 3 of 5 checked turns it off, 5 of 5
            // turns it on and an empty list leaves it off; setting CheckState raises
            // CheckedChanged.
            if (lstReports.CheckedItems.Count != lstReports.Items.Count && lstReports.CheckedItems.Count > 0 && chkSelectAll.Checked == true)
                this.chkSelectAll.CheckState = CheckState.Unchecked;
            else if (lstReports.CheckedItems.Count == lstReports.Items.Count && lstReports.CheckedItems.Count > 0)
                this.chkSelectAll.CheckState = CheckState.Checked;
            else this.chkSelectAll.CheckState = CheckState.Unchecked;
        }

        private void lstReports_MouseDown(object sender, MouseEventArgs e)
        {
            // The cursor position is taken from Cursor.Position rather than from the event
            // arguments.
            var point = lstReports.PointToClient(Cursor.Position);
            for (int i = 0; i < lstReports.Items.Count; ++i)
            {
                var rec = lstReports.GetItemRectangle(i);
                // Only the leftmost 19 pixels of each row, the check-box strip, count as a hit.
                rec.Width = 19; 
                if (rec.Contains(point))
                {
                    auth = true;
                    // Toggles the item at SelectedIndex, with auth raised so lstReports_ItemCheck
                    // lets it through, and stops at the first hit.
                    lstReports.SetItemChecked(lstReports.SelectedIndex, !lstReports.GetItemChecked(lstReports.SelectedIndex));
                    auth = false;
                    return;
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The browser and container are disposed when the form closes, before the base handler
            // runs.
            Dispose(true);
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // The browser is disposed explicitly because it is not one of the components in
                // the container.
                axWebBrowser1.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Owns the buttons and tooltips created with it in InitializeComponent, and is disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shared by import, which shows it, and export, which only sets its new-folder button.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog dlgDirectory;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.WebBrowser axWebBrowser1;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Designer range is 1 to 300 with a default of 20; its value is the display limit used
        /// throughout.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numShowNLogs;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        /// <summary>
        /// Its text is the results folder that ShowLogsList watches and scans, and it is emptied
        /// when that folder cannot be watched.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel statusStripLogLocation;
        /// <summary>
        /// Each item is a LogNode whose DirName is a report folder.
        /// </summary>
        private System.Windows.Forms.CheckedListBox lstReports;
        private System.Windows.Forms.CheckBox chkSelectAll;
        private AMT_SW_GUI.AMT_InnerButton btnExport;
        private AMT_SW_GUI.AMT_InnerButton btnImport;
        private AMT_SW_GUI.AMT_InnerButton btnDelete;
        private System.Windows.Forms.ToolTip exportToolTip;
        private System.Windows.Forms.ToolTip importToolTip;
        private System.Windows.Forms.ToolTip deleteToolTip;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogViewer));
            this.lstReports = new System.Windows.Forms.CheckedListBox();
            this.dlgDirectory = new System.Windows.Forms.FolderBrowserDialog();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.axWebBrowser1 = new System.Windows.Forms.WebBrowser();
            this.label2 = new System.Windows.Forms.Label();
            this.numShowNLogs = new System.Windows.Forms.NumericUpDown();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStripLogLocation = new System.Windows.Forms.ToolStripStatusLabel();
            this.chkSelectAll = new System.Windows.Forms.CheckBox();
            this.btnExport = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btnImport = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.btnDelete = new AMT_SW_GUI.AMT_InnerButton(this.components);
            this.exportToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.importToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.deleteToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numShowNLogs)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstReports
            // 
            this.lstReports.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstReports.FormattingEnabled = true;
            this.lstReports.HorizontalScrollbar = true;
            this.lstReports.Location = new System.Drawing.Point(0, 0);
            this.lstReports.Name = "lstReports";
            this.lstReports.ScrollAlwaysVisible = true;
            this.lstReports.Size = new System.Drawing.Size(208, 564);
            this.lstReports.TabIndex = 3;
            this.lstReports.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstReports_ItemCheck);
            this.lstReports.SelectedIndexChanged += new System.EventHandler(this.lstReports_SelectedIndexChanged);
            this.lstReports.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstReports_MouseDoubleClick);
            this.lstReports.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstReports_MouseDown);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.Location = new System.Drawing.Point(26, 38);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lstReports);
            this.splitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.axWebBrowser1);
            this.splitContainer1.Size = new System.Drawing.Size(917, 564);
            this.splitContainer1.SplitterDistance = 213;
            this.splitContainer1.TabIndex = 4;
            // 
            // axWebBrowser1
            // 
            this.axWebBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axWebBrowser1.Location = new System.Drawing.Point(0, 0);
            this.axWebBrowser1.Name = "axWebBrowser1";
            this.axWebBrowser1.Size = new System.Drawing.Size(700, 564);
            this.axWebBrowser1.TabIndex = 0;
            this.axWebBrowser1.NewWindow += new System.ComponentModel.CancelEventHandler(this.WebBrowser1_NewWindow);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(674, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(209, 15);
            this.label2.TabIndex = 6;
            this.label2.Text = "Maximum number of  displayed logs:";
            // 
            // numShowNLogs
            // 
            this.numShowNLogs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numShowNLogs.Location = new System.Drawing.Point(880, 7);
            this.numShowNLogs.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.numShowNLogs.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numShowNLogs.Name = "numShowNLogs";
            this.numShowNLogs.Size = new System.Drawing.Size(63, 20);
            this.numShowNLogs.TabIndex = 7;
            this.numShowNLogs.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numShowNLogs.ValueChanged += new System.EventHandler(this.numShowNLogs_ValueChanged);
            this.numShowNLogs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.numShowNLogs_MouseClick);
            this.numShowNLogs.MouseDown += new System.Windows.Forms.MouseEventHandler(this.numShowNLogs_MouseDown);
            this.numShowNLogs.MouseUp += new System.Windows.Forms.MouseEventHandler(this.numShowNLogs_MouseUp);
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.Color.LightSteelBlue;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.statusStripLogLocation});
            this.statusStrip.Location = new System.Drawing.Point(0, 620);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(965, 22);
            this.statusStrip.TabIndex = 10;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.BackColor = System.Drawing.Color.Transparent;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(56, 17);
            this.toolStripStatusLabel1.Text = "Location:";
            // 
            // statusStripLogLocation
            // 
            this.statusStripLogLocation.Name = "statusStripLogLocation";
            this.statusStripLogLocation.Size = new System.Drawing.Size(35, 17);
            this.statusStripLogLocation.Text = "temp";
            // 
            // chkSelectAll
            // 
            this.chkSelectAll.AutoSize = true;
            this.chkSelectAll.ForeColor = System.Drawing.Color.White;
            this.chkSelectAll.Location = new System.Drawing.Point(29, 18);
            this.chkSelectAll.Name = "chkSelectAll";
            this.chkSelectAll.Size = new System.Drawing.Size(123, 17);
            this.chkSelectAll.TabIndex = 14;
            this.chkSelectAll.Text = "Select / Unselect All";
            this.chkSelectAll.UseVisualStyleBackColor = true;
            this.chkSelectAll.CheckedChanged += new System.EventHandler(this.chkSelectAll_CheckedChanged);
            this.chkSelectAll.Click += new System.EventHandler(this.chkSelectAll_Click);
            // 
            // btnExport
            // 
            this.btnExport.BackColor = System.Drawing.Color.Transparent;
            this.btnExport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnExport.BackgroundImage")));
            this.btnExport.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExport.CanBeWide = false;
            this.btnExport.FlatAppearance.BorderSize = 0;
            this.btnExport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnExport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExport.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnExport.Location = new System.Drawing.Point(158, 12);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(131, 21);
            this.btnExport.TabIndex = 16;
            this.btnExport.Text = "Export Selected Logs";
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnImport
            // 
            this.btnImport.BackColor = System.Drawing.Color.Transparent;
            this.btnImport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnImport.BackgroundImage")));
            this.btnImport.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnImport.CanBeWide = false;
            this.btnImport.FlatAppearance.BorderSize = 0;
            this.btnImport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnImport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImport.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnImport.Location = new System.Drawing.Point(295, 12);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(84, 21);
            this.btnImport.TabIndex = 17;
            this.btnImport.Text = "Import Logs";
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.Transparent;
            this.btnDelete.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDelete.BackgroundImage")));
            this.btnDelete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDelete.CanBeWide = false;
            this.btnDelete.FlatAppearance.BorderSize = 0;
            this.btnDelete.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDelete.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDelete.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(59)))), ((int)(((byte)(108)))));
            this.btnDelete.Location = new System.Drawing.Point(385, 12);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(133, 21);
            this.btnDelete.TabIndex = 18;
            this.btnDelete.Text = "Delete Selected Logs";
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // LogViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this.BackgroundImage = null;
            this.ClientSize = new System.Drawing.Size(965, 642);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.chkSelectAll);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.numShowNLogs);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.splitContainer1);
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.Name = "LogViewer";
            this.RightToLeftLayout = true;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Report Viewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LogViewer_FormClosing);
            this.Load += new System.EventHandler(this.frmViewer_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numShowNLogs)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


    }
    #endregion
}

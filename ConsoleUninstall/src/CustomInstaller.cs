/*
 * Handles the uninstall side of the suite's setup package. OnBeforeUninstall stops the running
 * process named by PETS_PROCESS and its child processes, warning first unless silent.
 * OnAfterUninstall then checks the uninstall extension folder under the installer assembly's
 * folder for certificate markers, deletes the Tests folder under the fixed installation directory
 * and calls InstallerHelper.UnInstallFlowManager. It then empties the assembly's folder,
 * optionally asking about logs, removes the shortcuts and reports success unless silent. Each
 * overridden hook catches and logs its own exceptions, and the helper steps log through
 * InstallerLogger as they start and finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Permissions;
using System.Windows.Forms;

using ConsoleUninstall.Properties;

using InstallerUtils;

namespace ConsoleUninstall
{
    /// <summary>
    /// The custom installer is a System.Configuration.Install.Installer class that performs custom installations.
    /// </summary>
    [RunInstaller(true)]
    public class CustomInstaller : BaseInstaller
    {
        /// <summary>
        /// Name without extension, as Process.GetProcessesByName expects; it finds the suite
        /// process that OnBeforeUninstall stops.
        /// </summary>
        private const string PETS_PROCESS = "IntelPlatformEnablementTestSuite";

        private const string ConsoleTitle = "Intel(R) Platform Enablement Test Suite";
        /// <summary>
        /// Shortcut file name looked up in the all-users desktop folder by DeleteShortcuts.
        /// </summary>
        private const string ConsoleShortcutName = "Intel® Platform Enablement Test Suite.lnk";
        /// <summary>
        /// Start-menu subfolder, relative to the all-users Programs folder, deleted recursively by
        /// DeleteShortcuts.
        /// </summary>
        private const string ConsoleStartMenu = @"Intel\Intel(R) Platform Enablement Test Suite";
        /// <summary>
        /// Certificate file names expected inside the extension folder; RunCertificates opens the
        /// root one first and waits for it before the child.
        /// </summary>
        private const string RootCert = "cacert.cer";
        private const string ChildCert = "subcacert.der";

        /// <summary>
        /// Created by InitializeComponent and disposed in Dispose(bool).
        /// </summary>
        private IContainer components;

        public string CutomProp
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of CustomInstaller.
        /// </summary>
        public CustomInstaller()
            : base()
        {
            InitializeComponent();
            TopMostMessageBox.MainWindowTitle = ConsoleTitle;
        }

        /// <summary>
        /// Called after the uninstallation, if the object's Installer.Uninstall method is overridden, or has been added to a System.Configuration.Install.InstallerCollection.
        /// </summary>
        /// <param name="savedState">An System.Collections.IDictionary that contains the completion state of the System.Configuration.Install.Installer.Uninstall. This dictionary is the same one that is passed when the installer's Uninstall method is invoked. By default, Installer.Uninstall does not save any state information.</param>
        protected override void OnAfterUninstall(IDictionary savedState)
        {
            InstallerLogger.Instance.Info("Run OnAfterUninstall");
            try
            {
                TopMostMessageBox.MainWindowTitle = ConsoleTitle;
                // The installer assembly's folder, e.g. assemblypath C:\Apps\Console\Setup.dll
                // gives C:\Apps\Console; the later steps work relative to it.
                var targetFolder = Directory.GetParent(Context.Parameters["assemblypath"]).FullName;
                // Must run before Cleanup, because the extension folder it reads lives under
                // targetFolder and Cleanup deletes it.
                RunAllExtenstionsFiles(false, targetFolder);
                // The Tests folder sits under the fixed installation directory rather than
                // targetFolder, so Cleanup would not reach it.
                if (Directory.Exists(this.AWSTestsDirectory))
                {
                    Directory.Delete(this.AWSTestsDirectory, true);
                }

                InstallerHelper.UnInstallFlowManager();
                base.OnAfterUninstall(savedState);
                this.Cleanup(targetFolder);
                DeleteShortcuts();
                // Only the success box is suppressed in silent mode; the error box in the catch
                // below is shown either way.
                if (!this.SilentInstaller)
                {
                    TopMostMessageBox.Show("Intel(R) Platform Enablement Test Suite was uninstalled successfully", "Uninstallation Complete");
                }
            }
            catch (Exception ex)
            {
                // Any exception skips the remaining steps, e.g. a failing Cleanup leaves the
                // shortcuts in place; it is logged and shown rather than rethrown, so this hook
                // never fails the uninstall.
                InstallerLogger.Instance.Error(ex);
                TopMostMessageBox.Show("Error during Uninstall:\n " + ex);
            }

            InstallerLogger.Instance.Info("Finished OnAfterUninstall");
        }

        /// <summary>
        /// Called before the uninstallation.
        /// </summary>
        /// <param name="savedState">An System.Collections.IDictionary that contains the state of the computer before the uninstallation.</param>
        protected override void OnBeforeUninstall(IDictionary savedState)
        {
            InstallerLogger.Instance.Info("Run OnBeforeUninstall");
            try
            {
                // Runs before base.OnBeforeUninstall, so the process is gone before the removal
                // begins.
                KillProcess(PETS_PROCESS, false);

                base.OnBeforeUninstall(savedState);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failed kill does not stop the uninstall.
                InstallerLogger.Instance.Error(ex);
            }

            InstallerLogger.Instance.Info("Finished OnBeforeUninstall");
        }

        /// <summary>
        /// Reverses the changes made by the System.Configuration.Install.Installer.Install(System.Collections.IDictionary) method.
        /// </summary>
        /// <param name="savedState">An System.Collections.IDictionary that contains the state of the computer after the installation was complete.</param>
        public override void Rollback(IDictionary savedState)
        {
            InstallerLogger.Instance.Info("Run Rollback");
            try
            {
                // Base rollback runs first; its exceptions are logged and shown rather than
                // rethrown.
                base.Rollback(savedState);
                InstallerLogger.Instance.Info("Restoring the pre-installation state of the computer.");

                var targetFolder = Context.Parameters["target"];
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
                TopMostMessageBox.Show("Error during Rollback:\n " + ex);
            }

            InstallerLogger.Instance.Info("Finished Rollback");
        }

        /// <summary>
        /// Kill running process by name. Will check if process is running and kill the process-tree
        /// </summary>
        /// <param name="name">Process name</param>
        public void KillProcess(string name, bool isAgent = false)
        {
            InstallerLogger.Instance.Info("Run KillProcess");
            try
            {
                // Every process with the name is fetched, but only the first one's tree is killed;
                // with two instances running, processes[0] is ended and the other keeps running.
                var processes = Process.GetProcessesByName(name);
                // Passing isAgent as true skips both the prompt and the kill.
                if (processes.Length > 0 && !isAgent)
                {
                    if (!this.SilentInstaller)
                    {
                        // An OK-only box: the user cannot decline, and the kill follows once it is
                        // dismissed.
                        TopMostMessageBox.Show(
                            name + " is running and needs to close in order to finish installation. Please make sure you finish any tests that are currently in progress to avoid any data corruption, then press OK.",
                            name,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }

                    KillProcessTree(processes[0].Id);
                }
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
            }

            InstallerLogger.Instance.Info("Finished KillProcess");
        }

        /// <summary>
        /// Recursively kills the descendants of pid depth-first through a WMI query on
        /// ParentProcessID, then pid itself; for a chain 10 → 20 → 30, process 30 dies first, then
        /// 20, then 10.
        /// </summary>
        private static void KillProcessTree(int pid)
        {
            InstallerLogger.Instance.Info("Run KillProcessTree");
            var searcher = new ManagementObjectSearcher(string.Format("Select * From Win32_Process Where ParentProcessID={0}", pid));
            foreach (ManagementBaseObject mo in searcher.Get())
            {
                KillProcessTree(Convert.ToInt32(((ManagementObject)mo)["ProcessID"]));
            }

            try
            {
                // A process that has already exited or cannot be opened throws here; the error is
                // logged and the recursion carries on with the remaining processes.
                Process.GetProcessById(pid).Kill();
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
            }

            InstallerLogger.Instance.Info("Finished KillProcessTree");
        }

        /// <summary>
        /// this function checks the extenstion files of Install or uninstall and installs the certificates when needed
        /// </summary>
        /// <param name="isInstall">bool value ,From where to start Forexample Install or Unistsall</param>
        /// <param name="folderLocation">Full Path to Installtion folder</param>
        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static void RunAllExtenstionsFiles(bool isInstall, string folderLocation)
        {
            InstallerLogger.Instance.Info("Run RunAllExtenstionsFiles");
            var extensionPath = Path.Combine(
                folderLocation,
                Resources.Extensions,
                isInstall ? "install" : "uninstall");
            if (Directory.Exists(extensionPath))
            {
                // The .bat files are not executed; their names act only as markers, and each one
                // whose full path contains InstallCert triggers the prompt and a certificate run,
                // so two such files open the certificates twice.
                var extensionsFiles = Directory.GetFiles(extensionPath, "*.bat");
                foreach (var filename in extensionsFiles)
                {
                    if (filename.Contains("InstallCert"))
                    {
                        TopMostMessageBox.Show(
                            "PETS is going to install certificates on the management console. Please press “Install Certificate” in the certificate installation windows and follow the instructions.",
                            "Intel(R) Platform Enablement Test Suite.");
                        RunCertificates(extensionPath);
                    }
                }
            }

            InstallerLogger.Instance.Info("Finished RunAllExtenstionsFiles");
        }

        /// <summary>
        /// this function install the certificates
        /// </summary>
        /// <param name="certfolder">full path to the certificates</param>
        private static void RunCertificates(string certfolder)
        {
            InstallerLogger.Instance.Info("Run RunCertificates");
            try
            {
                var rootCertPath = Path.Combine(certfolder, RootCert);
                var childCertPath = Path.Combine(certfolder, ChildCert);
                // Process.Start opens each certificate through its associated shell handler, and
                // WaitForExit blocks until that handler exits, so the child certificate is opened
                // only after the root one is finished.
                Process.Start(rootCertPath).WaitForExit();
                Process.Start(childCertPath).WaitForExit();
            }
            catch (Exception ex)
            {
                // A failure on the root certificate also skips the child; the error is logged and
                // shown, not rethrown.
                InstallerLogger.Instance.Error(ex);
                TopMostMessageBox.Show("Certificates installation aborted:\n " + ex, "Intel(R) Platform Enablement Test Suite.");
            }

            InstallerLogger.Instance.Info("Finished RunCertificates");
        }

        /// <summary>
        /// Empties targitfolder but keeps the folder itself: subdirectories are deleted
        /// recursively, then top-level files, each in its own try so one locked entry does not stop
        /// the rest.
        /// </summary>
        private void Cleanup(string targitfolder)
        {
            InstallerLogger.Instance.Info("Run Cleanup");

            string[] dirctoires;
            // Silent mode skips the question and counts as No, so log folders are kept.
            var dialogResult = this.SilentInstaller
                ? DialogResult.No
                : TopMostMessageBox.Show(
                Resources.DeleteLogFolder_Message,
                Resources.MessageHeader,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);
            if (dialogResult == DialogResult.Yes)
            {
                dirctoires = Directory.GetDirectories(targitfolder);
            }
            else
            {
                // Keeps any directory whose full path ends with Resources.LogsFolderName; if that
                // is Logs, both C:\Apps\Console\Logs and C:\Apps\Console\OldLogs survive.
                dirctoires = Directory.GetDirectories(targitfolder)
                    .Where(f => !f.EndsWith(Resources.LogsFolderName))
                    .ToArray();
            }

            foreach (var directory in dirctoires)
            {
                try
                {
                    Directory.Delete(directory, true);
                }
                catch (Exception ex)
                {
                    InstallerLogger.Instance.Error(ex);
                }
            }

            // Files are removed whatever the answer; the logs filter applies only to directories.
            var files = Directory.GetFiles(targitfolder);
            foreach (var filePath in files)
            {
                try
                {
                    File.Delete(filePath);
                }
                catch (Exception ex)
                {
                    InstallerLogger.Instance.Error(ex);
                }
            }

            InstallerLogger.Instance.Info("Finished Cleanup");
        }

        /// <summary>
        /// Both deletions share one try: File.Delete does nothing for a missing shortcut, but a
        /// missing Start-menu folder throws DirectoryNotFoundException, which is only logged, and
        /// an error on the desktop file leaves the Start-menu folder in place.
        /// </summary>
        private static void DeleteShortcuts()
        {
            InstallerLogger.Instance.Info("Run DeleteShortcuts");
            try
            {
                var desktopShortcutPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), ConsoleShortcutName);
                File.Delete(desktopShortcutPath);

                Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms), ConsoleStartMenu), true);
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
            }

            InstallerLogger.Instance.Info("Finished DeleteShortcuts");
        }

        /// <summary>
        /// Disposes the component container only on explicit disposal, then lets the base class
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Only creates the container that Dispose(bool) releases.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}

using PetsUninstall.Properties;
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
using InstallerUtils;

namespace PetsUninstall
{
    [RunInstaller(true)]
    public partial class CustomInstaller : BaseInstaller
    {
        #region Private Consts

        private const string PETS_PROCESS = "IntelPlatformEnablementTestSuite";
        private const string ConsoleTitle = "Intel(R) Platform Enablement Test Suite";
        private const string ConsoleShortcutName = "Intel® Platform Enablement Test Suite.lnk";
        private const string ConsoleStartMenu = @"Intel\" + ConsoleTitle;
        private const string RootCert = @"cacert.cer";
        private const string ChildCert = @"subcacert.der";

        #endregion

        #region Properties

        public string CutomProp { set; get; }

        #endregion

        #region Constructor

        public CustomInstaller()
        {
            InitializeComponent();

            TopMostMessageBox.MainWindowTitle = ConsoleTitle;
        }

        #endregion

        #region Protected

        protected override void OnAfterUninstall(IDictionary savedState)
        {
            InstallerLogger.Instance.Info("Run OnAfterUninstall");
            try
            {
                TopMostMessageBox.MainWindowTitle = ConsoleTitle;
                var targitfolder = Directory.GetParent(Context.Parameters["assemblypath"]).FullName;
                RunAllExtenstionsFiles(false, targitfolder);
                if (Directory.Exists(AWSTestsDirectory))
                {
                    Directory.Delete(AWSTestsDirectory, true);
                }

                InstallerHelper.UnInstallFlowManager();
                base.OnAfterUninstall(savedState);
                Cleanup(targitfolder);
                DeleteShortcuts();

                if (!this.SilentInstaller)
                    TopMostMessageBox.Show($"Intel(R) Platform Enablement Test Suite was uninstalled successfully", @"Uninstallation Complete");
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
                TopMostMessageBox.Show("Error during Uninstall:\n " + ex);
            }

            InstallerLogger.Instance.Info("Finished OnAfterUninstall");
        }

        protected override void OnBeforeUninstall(IDictionary savedState)
        {
            InstallerLogger.Instance.Info("Run OnBeforeUninstall");
            try
            {
                this.KillProcess(PETS_PROCESS);
                base.OnBeforeUninstall(savedState);
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
            }

            InstallerLogger.Instance.Info("Finished OnBeforeUninstall");
        }

        public override void Rollback(IDictionary savedState)
        {
            InstallerLogger.Instance.Info("Run Rollback");
            try
            {
                base.Rollback(savedState);
                InstallerLogger.Instance.Info($"Restoring the pre-installation state of the computer.");
                // Get the value of the target directory.
                string source = Context.Parameters["target"];
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
                TopMostMessageBox.Show("Error during Rollback:\n " + ex);
            }
            InstallerLogger.Instance.Info("Finished Rollback");
        }

        #endregion

        #region Public

        public void KillProcess(string name, bool isAgent = false)
        {
            InstallerLogger.Instance.Info("Run KillProcess");
            try
            {
                var processes = Process.GetProcessesByName(name);
                if (processes.Length > 0 && !isAgent)
                {
                    if (!this.SilentInstaller)
                        TopMostMessageBox.Show($"{name} is running and needs to close in order to finish installation. Please make sure you finish any tests that are currently in progress to avoid any data corruption, then press OK.",
                       name, MessageBoxButtons.OK, MessageBoxIcon.Error);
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
        /// Kill the process tree recursively.
        /// </summary>
        private static void KillProcessTree(int pid)
        {
            InstallerLogger.Instance.Info("Run KillProcessTree");

            using (ManagementObjectSearcher mos = new ManagementObjectSearcher(string.Format("Select * From Win32_Process Where ParentProcessID={0}", pid)))
            {
                foreach (ManagementObject mo in mos.Get())
                {
                    KillProcessTree(Convert.ToInt32(mo["ProcessID"]));
                }
            }

            try
            {
                // Kill parent.
                Process.GetProcessById(pid).Kill();
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
            }
            InstallerLogger.Instance.Info("Finished KillProcessTree");
        }

        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static void RunAllExtenstionsFiles(bool isInstall, string folderLocation)
        {
            InstallerLogger.Instance.Info("Run RunAllExtenstionsFiles");
            string bcdedit = Path.Combine(folderLocation, Resources.Extensions, isInstall ? @"install" : @"uninstall");
            if (Directory.Exists(bcdedit))
            {
                var files = Directory.GetFiles(bcdedit, "*.bat");
                if (files.Length != 0) {
                    foreach (var file in files)
                    {
                        if (file.Contains("InstallCert"))
                        {
                            TopMostMessageBox.Show($"PETS is going to install certificates on the management console. Please press “Install Certificate” in the certificate installation windows and follow the instructions.",
                               @"Intel(R) Platform Enablement Test Suite.");
                            RunCertificates(bcdedit);
                        }
                    }
                }
            }

            InstallerLogger.Instance.Info("Finished RunAllExtenstionsFiles");
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Installs the certificates 
        /// </summary>
        private static void RunCertificates(string certfolder)
        {
            InstallerLogger.Instance.Info("Run RunCertificates");
            try
            {
                var CACert = Path.Combine(certfolder, RootCert);

                var subCACert = Path.Combine(certfolder, ChildCert);

                Process.Start(CACert).WaitForExit();

                Process.Start(subCACert).WaitForExit();
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
                TopMostMessageBox.Show("Certificates installation aborted:\n " + ex, @"Intel(R) Platform Enablement Test Suite.");
            }
            InstallerLogger.Instance.Info("Finished RunCertificates");
        }

        /// <summary>
        /// Delete all old runs expect the log folder
        /// </summary>
        private void Cleanup(string targitfolder)
        {
            InstallerLogger.Instance.Info("Run Cleanup");
            string[] subFolders;
            DialogResult deleteLogFolder = this.SilentInstaller ? DialogResult.No :
                TopMostMessageBox.Show(Resources.DeleteLogFolder_Message, Resources.MessageHeader, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (deleteLogFolder == DialogResult.Yes)
            {
                subFolders = Directory.GetDirectories(targitfolder);
            }
            else
            {
                subFolders = Directory.GetDirectories(targitfolder).Where(f => !f.EndsWith(Resources.LogsFolderName)).ToArray();
            }
            foreach (var folder in subFolders)
            {
                try
                {
                    Directory.Delete(folder, true);
                }
                catch (Exception ex)
                {
                    InstallerLogger.Instance.Error(ex);
                }
            }

            foreach (var file in Directory.GetFiles(targitfolder))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    InstallerLogger.Instance.Error(ex);
                }
            }

            InstallerLogger.Instance.Info("Finished Cleanup");
        }

        /// <summary>
        /// Deletes desktop and startmenu  shortcuts
        /// </summary>
        private static void DeleteShortcuts()
        {
            InstallerLogger.Instance.Info("Run DeleteShortcuts");
            try
            {
                File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), ConsoleShortcutName));

                Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms), ConsoleStartMenu), true);
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
            }

            InstallerLogger.Instance.Info("Finished DeleteShortcuts");
        }
        #endregion
    }
}

using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.ServiceProcess;
using System.Windows.Forms;
using AgentInstall.Properties;
using InstallerUtils;
using Microsoft.Win32;

namespace AgentInstall
{
    /// <summary>
    /// Base for the installers in this assembly; it adds the silent-mode check and owns the
    /// designer container.
    /// </summary>
    [RunInstaller(true)]
    public class BaseInstaller : Installer
    {
        private IContainer components;

        protected bool SilentInstaller
        {
            get
            {
                var uiLevelStr = Context.Parameters["UILevel"];
                // The installer is treated as silent only when UILevel is exactly "2". Any other
                // value, or no value, counts as interactive.
                return !string.IsNullOrWhiteSpace(uiLevelStr) && uiLevelStr == "2";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }

    /// <summary>
    /// Hook order: OnBeforeInstall removes the old service, OnAfterInstall unpacks files and
    /// configures the machine, OnCommitted records the size, and Rollback deletes the target
    /// folder.
    /// </summary>
    [RunInstaller(true)]
    public class CustomInstaller : BaseInstaller
    {
        const string STR_ApplicationDisplayName = "Intel(R) Platform Enablement Test Suite Local Agent";
        const string PeTsLocalAgentServiceName = "PETSLocalAgent";
        const string PeTsLocalAgentServiceFile = "PETSLocalAgent.exe";
        const string RootCert = "cacert.cer";
        const string ChildCert = "subcacert.der";
        const double TimeoutMilliseconds = 15000;

        private IContainer components;

        public CustomInstaller()
        {
            InitializeComponent();

            // Set log file MainWindow title.
            TopMostMessageBox.MainWindowTitle = STR_ApplicationDisplayName;
        }

        protected override void OnBeforeInstall(IDictionary savedState)
        {
            InstallerLogger.Instance.Info($"Run OnBeforeInstall");

            var targetFolder = Context.Parameters["target"];

            // Stop the running agent before unregistering it, so its executable is not locked when
            // the new files are unpacked over it.
            StopService();
            KillProcess(PeTsLocalAgentServiceName, true);
            // This unregisters only when PETSLocalAgent.exe already exists in the target, which
            // means on an upgrade over an earlier install.
            RegisterService(false, targetFolder);

            base.OnBeforeInstall(savedState);

            InstallerLogger.Instance.Info($"Finished OnBeforeInstall");
        }

        public void KillProcess(string name, bool isAgent = false)
        {
            InstallerLogger.Instance.Info($"Run KillProcess");
            try
            {
                var p = Process.GetProcessesByName(name);
                if (p.Length != 0)
                {
                    if (!SilentInstaller && !isAgent)
                        TopMostMessageBox.Show($"{name} is running and needs to close in order to finish installation. Please make sure you finish any tests that are currently in progress to avoid any data corruption, then press OK.",
                            name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    p[0].Kill();
                }
            }
            catch (Exception e)
            {
                InstallerLogger.Instance.Error(e);
            }
            InstallerLogger.Instance.Info($"Finished KillProcess");
        }

        protected override void OnAfterInstall(IDictionary savedState)
        {
            InstallerLogger.Instance.Info($"Run OnAfterInstall");

            var targetFolder = Context.Parameters["target"];
            // Clear the read-only flag on the target folder before extracting into it. Only the
            // folder's own attribute changes; the files inside keep theirs.
            MakeFolderNotReadOnly(targetFolder);

            var agentZip = Path.Combine(targetFolder, "agentfiles.zip");
            // This must run before CopyDrivers, RegisterService and the scripts, because each of
            // them looks for files that come out of this archive.
            Extract(agentZip, targetFolder);

            try
            {
                File.Delete(agentZip);
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
            }

            CopyDrivers(targetFolder);
            // Registration comes after extraction because RegisterService does nothing when the
            // agent executable is missing.
            RegisterService(true, targetFolder);
            RunAllExtenstionsFiles(true, targetFolder);
            RunConfigurationScript(targetFolder);

            var x64Zip = Path.Combine(targetFolder, "x64.zip");
            var x64 = Path.Combine(targetFolder, Resources.Extensions, Resources.X64);
            // The x64 archive is unpacked and its files copied only on a 64-bit OS. On a 32-bit OS
            // those files are never placed.
            if (Environment.Is64BitOperatingSystem)
            {
                Extract(x64Zip, x64);
                Installx64Files(targetFolder, x64);
            }

            File.Delete(x64Zip);

            EnsureFastBootDisable();
            SetServiceStartupTimeout();

            var skipXosa = Context.Parameters["SkipXosa"];

            var isSkippingXosa = true;
            bool boolvalue;
            if (!string.IsNullOrEmpty(skipXosa) && bool.TryParse(skipXosa, out boolvalue))
                isSkippingXosa = !boolvalue;

            if (isSkippingXosa)
            {
                bool isDeviceExists = new DeviceUtils().CheckIfDeviceExistence("IoAccess Device");
                var installerPath = Path.Combine(targetFolder, "xOSaDrivers");
                if (!isDeviceExists)
                {
                    InstallerHelper.InstallxSOa(installerPath);
                }
            }

            // Start the service last, after the driver, the scripts and the registry settings are
            // all in place.
            StartService();

            base.OnAfterInstall(savedState);
            InstallerLogger.Instance.Info($"Finished OnAfterInstall");
        }

        private void SetServiceStartupTimeout()
        {
            InstallerLogger.Instance.Info($"Run SetServiceStartupTimeout");
            var valueName = "ServicesPipeTimeout";
            // The value is in milliseconds: 120000 ms is 120 s, the time the service control
            // manager waits for a service to start. The string is converted to a DWORD when
            // written, and the setting takes effect after a reboot.
            var value = "120000";
            var registryPath = @"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Control";
            try
            {
                Registry.SetValue(registryPath, valueName, value, RegistryValueKind.DWord);
                Registry.LocalMachine.Flush();
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
            }
            InstallerLogger.Instance.Info($"Finished SetServiceStartupTimeout");
        }

        static void Extract(string PackageFile, string extractTo)
        {
            InstallerLogger.Instance.Info($"Run Extract");
            // The third argument is passed as true; it is shown here to decide how existing files
            // in extractTo are treated.
            ZipArchiveUtils.ImprovedExtractToDirectory(PackageFile, extractTo, true);
            InstallerLogger.Instance.Info($"Finished Extract");
        }

        public static bool EnsureFastBootDisable()
        {
            InstallerLogger.Instance.Info($"Run EnsureFastBootDisable");
            var valueName = "HiberbootEnabled";
            var value = 0;
            var registryPath = @"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Control\Session Manager\Power";
            try
            {
                Registry.SetValue(registryPath, valueName, value, RegistryValueKind.DWord);
                Registry.LocalMachine.Flush();
                InstallerLogger.Instance.Info($"Finished EnsureFastBootDisable");
                return true;
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
                return false;
            }
        }

        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static void Installx64Files(String RootDir, String x64)
        {
            InstallerLogger.Instance.Info($"Run Installx64Files");
            // On a 32-bit OS, or when the x64 folder is absent, this returns without doing
            // anything.
            if (!Environment.Is64BitOperatingSystem || !Directory.Exists(x64))
                return;

            // Only top-level files are copied, and they go flat into the root folder; subfolders
            // of x64 are not copied.
            foreach (var file in Directory.GetFiles(x64))
                Copy(file, RootDir, true);
            InstallerLogger.Instance.Info($"Finished Installx64Files");
        }

        public static void Copy(String filePath, String toPath, Boolean overwrit)
        {
            InstallerLogger.Instance.Info($"Run Copy");
            var file = new FileInfo(filePath);
            toPath = Path.Combine(toPath, file.Name);
            // When overwriting, an existing target is deleted first. Without overwrite, CopyTo
            // throws if the target already exists.
            if (overwrit && File.Exists(toPath))
                File.Delete(toPath);
            file.CopyTo(toPath, overwrit);
            InstallerLogger.Instance.Info($"Finished Copy");
        }

        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static void Copy64Folder(String source, String distination)
        {
            InstallerLogger.Instance.Info($"Run Copy64Folder");
            if (!CopyFolder(source, distination, true))
                TopMostMessageBox.Show("Failed during copying x64 folder.", "Intel(R) Platform Enablement Test Suite.");
            InstallerLogger.Instance.Info($"Finished Copy64Folder");
        }

        public static Boolean CopyFolder(String src, String toPath, Boolean overwrite)
        {
            InstallerLogger.Instance.Info($"Run CopyFolder");
            try
            {
                DirectoryManager.DirectoryCopy(src, toPath, true, overwrite);
                InstallerLogger.Instance.Info($"Finished CopyFolder");
                return true;
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
                return false;
            }
        }

        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static void RunAllExtenstionsFiles(Boolean isInstall, String folderLocation)
        {
            InstallerLogger.Instance.Info($"Run RunAllExtenstionsFiles");
            var installFolder = Path.Combine(folderLocation, Resources.Extensions, isInstall ? "install" : "uninstall");
            if (Directory.Exists(installFolder))
            {
                foreach (var batFile in Directory.GetFiles(installFolder, "*.bat"))
                {
                    // A match is made on the full path. Any batch whose path contains
                    // "InstallCert" is not run itself; the two certificate files are opened
                    // instead.
                    if (batFile.Contains("InstallCert"))
                    {
                        TopMostMessageBox.Show("PETS is going to install certificates on the management console. Please press “Install Certificate” in the certificate installation " +
        "windows and follow the instructions.", "Intel(R) Platform Enablement Test Suite.");
                        // The certificates are looked up in the same install/uninstall folder as
                        // the batch files.
                        RunCertificates(installFolder);
                        continue;
                    }
                    RunBatchSilently(batFile);
                }
            }
            InstallerLogger.Instance.Info($"Finished RunAllExtenstionsFiles");
        }

        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static Int32 RunBatchSilently(String batFile, String args = "")
        {
            InstallerLogger.Instance.Info($"Run RunBatchSilently");
            try
            {
                // Return codes: 1 means the file is missing, -1 means it could not be launched,
                // and anything else is the script's own exit code.
                if (!File.Exists(batFile))
                    return 1;
                var process = Process.Start(new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    CreateNoWindow = true,
                    WorkingDirectory = new FileInfo(batFile).Directory.FullName,
                    FileName = batFile,
                    Arguments = args
                });
                // The wait has no timeout, so a script that never exits blocks the whole install.
                process.WaitForExit();
                InstallerLogger.Instance.Info($"Finished RunBatchSilently");
                return process.ExitCode;
            }

            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
                TopMostMessageBox.Show($"Can't execute batch file: {batFile}");
                return -1;
            }
        }

        static void RunCertificates(String certfolder)
        {
            InstallerLogger.Instance.Info($"Run RunCertificates");
            try
            {
                String pathRoot = Path.Combine(certfolder, RootCert);
                String pathChild = Path.Combine(certfolder, ChildCert);
                // Each certificate opens through its shell file association, and each window is
                // waited on. The root goes first so the child can chain to it.
                Process.Start(pathRoot).WaitForExit();
                Process.Start(pathChild).WaitForExit();
            }

            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
                TopMostMessageBox.Show($"Certificates installation aborted:\n {ex}", "Intel(R) Platform Enablement Test Suite.");
            }


            InstallerLogger.Instance.Info($"Finished RunCertificates");
        }

        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static void MakeFolderNotReadOnly(String targitfolder)
        {
            InstallerLogger.Instance.Info($"Run MakeFolderNotReadOnly");
            try
            {
                var di = new DirectoryInfo(targitfolder);
                di.Attributes &= ~FileAttributes.ReadOnly;
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
            }
            InstallerLogger.Instance.Info($"Finished MakeFolderNotReadOnly");
        }


        protected override void OnCommitted(IDictionary savedState)
        {
            InstallerLogger.Instance.Info($"Run OnCommitted");
            // Fixing display size. 
            base.OnCommitted(savedState);
            // This runs after base.OnCommitted so the product's Uninstall entry exists when it is
            // searched for.
            AddProductSize(Context.Parameters["target"], STR_ApplicationDisplayName);
            InstallerLogger.Instance.Info($"Finished OnCommitted");
        }

        public static void AddProductSize(String RootFolder, String displayName)
        {
            InstallerLogger.Instance.Info($"Run AddProductSize");
            // The Wow6432Node view is searched first; the native view is searched only when no
            // entry matches there.
            if (!InjectProductSize(RootFolder, displayName, true))
                InjectProductSize(RootFolder, displayName, false);
            InstallerLogger.Instance.Info($"Finished AddProductSize");
        }

        static Boolean InjectProductSize(String RootFolder, String displayName, Boolean is64Bit)
        {
            InstallerLogger.Instance.Info($"Run InjectProductSize");
            var subKeyPath = String.Empty;

            if (is64Bit)
                subKeyPath = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
            else
                subKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

            using (var parentKey = Registry.LocalMachine.OpenSubKey(subKeyPath, true))
            {
                if (parentKey != null)
                {
                    foreach (String subKeyName in parentKey.GetSubKeyNames())
                    {
                        using (var subKey = parentKey.OpenSubKey(subKeyName, true))
                        {
                            // Display names are compared case-insensitively, and the first
                            // matching entry is the one updated.
                            if (subKey.GetValue("DisplayName") != null && subKey.GetValue("DisplayName").ToString().ToUpper().Equals(displayName.ToUpper()))
                            {
                                var sizeKONumber = GetDirectorySize(RootFolder);
                                // EstimatedSize is stored in KB. For example, 5,242,880 bytes /
                                // 1024 = 5120.
                                sizeKONumber /= 1024;
                                subKey.SetValue("EstimatedSize", sizeKONumber, RegistryValueKind.DWord);
                                InstallerLogger.Instance.Info($"Finished InjectProductSize");
                                return true;
                            }
                        }
                    }
                }
            }
            InstallerLogger.Instance.Info($"Finished InjectProductSize");

            return false;
        }

        static Int64 GetDirectorySize(String p)
        {
            InstallerLogger.Instance.Info($"Run GetDirectorySize");
            // The count covers every subdirectory. It throws if the folder is missing, and the
            // caller does not catch that.
            var filesList = Directory.GetFiles(p, "*.*", SearchOption.AllDirectories);
            Int64 output = 0;
            foreach (var item in filesList)
            {
                var file = new FileInfo(item);
                output += file.Length;
            }
            InstallerLogger.Instance.Info($"Finished GetDirectorySize");
            return output;
        }


        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        void CopyDrivers(String AgentFolder)
        {
            InstallerLogger.Instance.Info($"Run CopyDrivers");
            //AgentFolder -> target installation directory

            try
            {
                // Drivers are read from Extensions\Drivers, which comes out of agentfiles.zip.
                var sourceDriverDir = Path.Combine(AgentFolder, "Extensions\\Drivers");

                var win32 = "iqvw32.sys";
                var win64 = "iqvw64e.sys";

                var windir = Environment.GetEnvironmentVariable("windir");
                var fullPath = string.Empty;
                var driverName = string.Empty;

                //If x64 os, it copys to sysnative\\drivers folder.
                if (Environment.Is64BitOperatingSystem)
                {
                    // Sysnative reaches the real System32 from a 32-bit process on 64-bit Windows.
                    // Without it, file system redirection would place the driver in SysWOW64.
                    windir = Path.Combine(windir, "sysnative\\Drivers");
                    driverName = win64;
                }
                else
                {
                    windir = Path.Combine(windir, "System32\\Drivers");
                    driverName = win32;
                }
                fullPath = Path.Combine(sourceDriverDir, driverName);

                var destination = Path.Combine(windir, driverName);
                // An existing driver at the destination is left as it is and never overwritten.
                if (!File.Exists(destination))
                {
                    Copy(fullPath, windir, false);
                }

                // This checks again after the copy, so a copy that failed silently is still
                // reported to the user.
                if (!File.Exists(destination))
                {
                    TopMostMessageBox.Show($"Failed copying {driverName} driver. Agent will not work probably. Copy {driverName} from 'Extensions\\Drivers' to 'System32\\Drivers' or reinstall agent again.");
                }

            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
                TopMostMessageBox.Show($"Failed during copying drivers.\n{ex}");
            }
            InstallerLogger.Instance.Info($"Finished CopyDrivers");
        }

        /// <summary>  Delete directory with the files with its content.</summary>  
        public static void ClearEverything(String folder)
        {
            InstallerLogger.Instance.Info($"Run ClearEverything");
            if (Directory.Exists(folder))
            {

                // Top-level files are deleted one by one first, so a single locked file is logged
                // without stopping the rest. The recursive delete then removes whatever remains.
                foreach (var file in Directory.GetFiles(folder))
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
                try
                {
                    Directory.Delete(folder, true);
                }

                catch (Exception ex)
                {
                    InstallerLogger.Instance.Error(ex);
                }
            }
            InstallerLogger.Instance.Info($"Finished ClearEverything");
        }


        /// <summary> Rollback when installation is cancelled. </summary>  
        public override void Rollback(IDictionary savedState)
        {
            InstallerLogger.Instance.Info($"Run Rollback");
            // Everything under the install target is removed, including files that were there
            // before this install.
            ClearEverything(Context.Parameters["target"]);
            base.Rollback(savedState);
            InstallerLogger.Instance.Info($"Finished Rollback");
        }



        [PrincipalPermissionAttribute(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        static void RegisterService(Boolean isRegister, String folderLocation)
        {
            InstallerLogger.Instance.Info($"Run RegisterService");
            try
            {
                var folderPath = Path.Combine(folderLocation, PeTsLocalAgentServiceFile);
                // Again, if Agent.exe file does not exist, registry service failure because it is needed.
                if (File.Exists(folderPath))
                {

                    var result = string.Empty;
                    var service = ServiceController.GetServices().Where(x => x.ServiceName == PeTsLocalAgentServiceName).FirstOrDefault();

                    if (isRegister)
                    {
                        // An existing service is deleted first, through the unregister path, so
                        // creating it does not fail on a duplicate name.
                        if (service != null)
                            RegisterService(false, folderLocation);
                        result = AgentServiceInstaller.CreateService(PeTsLocalAgentServiceName, STR_ApplicationDisplayName, folderPath);
                    }
                    else
                    {
                        if (service != null)
                        {
                            result = AgentServiceInstaller.DeleteService(PeTsLocalAgentServiceName);
                        }
                    }

                    // The helpers return an empty string on success and an error text otherwise.
                    // That text is rethrown so it reaches the catch below and the message box.
                    if (!string.IsNullOrEmpty(result))
                        throw new Exception(result);
                }
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
                TopMostMessageBox.Show($"Failed to register Service: \n{ex}", Resources.MessageHeader);
            }
            InstallerLogger.Instance.Info($"Finished RegisterService");
        }

        [PrincipalPermissionAttribute(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        static void StartService()
        {
            InstallerLogger.Instance.Info($"Run StartService");
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(TimeoutMilliseconds);
                var serviceController = new ServiceController(PeTsLocalAgentServiceName);
                serviceController.Start();
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
                TopMostMessageBox.Show($"Can't start {PeTsLocalAgentServiceName} service: \n{ex}", Resources.MessageHeader);
            }
            InstallerLogger.Instance.Info($"Finished StartService");
        }

        static void StopService()
        {
            InstallerLogger.Instance.Info($"Run StopService");
            try
            {
                var service = ServiceController.GetServices().Where(x => x.ServiceName == PeTsLocalAgentServiceName).FirstOrDefault();
                if (service == null)
                    return;

                var serviceController = new ServiceController(PeTsLocalAgentServiceName);
                TimeSpan timeout = TimeSpan.FromMilliseconds(TimeoutMilliseconds);

                // Only a running service is stopped, and the wait for Stopped is at most 15 s. A
                // timeout there is only logged, and setup continues.
                if (serviceController.Status == ServiceControllerStatus.Running)
                {
                    serviceController.Stop();
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
            }
            InstallerLogger.Instance.Info($"Finished StopService");
        }

        [PrincipalPermissionAttribute(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        static void RunConfigurationScript(string locationFolder)
        {
            InstallerLogger.Instance.Info($"Run RunConfigurationScript");
            // The host configuration script runs after the extension scripts; a missing file makes
            // RunBatchSilently return 1 without any prompt.
            var pathToExe = Path.Combine(locationFolder, Resources.Extensions, "HostConfiguration\\PETSEnableWrapper.cmd");
            RunBatchSilently(pathToExe);
            InstallerLogger.Instance.Info($"Finished RunConfigurationScript");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }

    }
}

using InstallerUtils;
using Microsoft.Win32;
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Windows.Forms;
using WshShell = IWshRuntimeLibrary.WshShell;

namespace ConsoleInstall
{
    [RunInstaller(true)]
    public partial class CustomInstaller : BaseInstaller
    {
        #region Constructor

        private const string ConsoleTitle = "Intel(R) Platform Enablement Test Suite";
        private const string ConsoleShortcutName = "Intel® Platform Enablement Test Suite.lnk";
        private const string ConsoleApplication = "IntelPlatformEnablementTestSuite.exe";
        private const string ConsoleStartMenu = @"Intel\Intel(R) Platform Enablement Test Suite";

        private const string RootCert = "cacert.cer";
        private const string ChildCert = "subcacert.der";
        private const string CiraCert = "trusted_cert.cer";


        public string CutomProp { get; set; }

        public CustomInstaller()
        {
            InitializeComponent();
            TopMostMessageBox.MainWindowTitle = ConsoleTitle;
        }

        #endregion
        #region OnEvents Over rid

        protected override void OnAfterInstall(IDictionary savedState)
        {
            InstallerLogger.Instance.Info("Run OnAfterInstall");

            try
            {
                string targetFolder = Context.Parameters["target"];

                MakeFolderNotReadOnly(targetFolder);

                string consoleFilesPackage = Path.Combine(targetFolder, "consolefiles.zip");

                Extract(consoleFilesPackage, targetFolder);

                try
                {
                    File.Delete(consoleFilesPackage);
                }
                catch (Exception ex)
                {
                    InstallerLogger.Instance.Error(ex);
                }

                string x64ConsoleFilesPackage = Path.Combine(targetFolder, "x64.zip");
                string x64ConsoleFilesPath = Path.Combine(targetFolder, Properties.Resources.Extensions, Properties.Resources.X64);

                if (Environment.Is64BitOperatingSystem == true)
                {
                    Extract(x64ConsoleFilesPackage, x64ConsoleFilesPath);

                    Installx64Files(targetFolder, x64ConsoleFilesPath);
                }

                File.Delete(x64ConsoleFilesPackage);

                string extraPackage = Path.Combine(targetFolder, "DefaultSut.xml");

                if (File.Exists(extraPackage))
                {
                    File.Delete(extraPackage);
                }

                CreateShortcuts(targetFolder);

                base.OnAfterInstall(savedState);
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
            }

            InstallerLogger.Instance.Info("Finished OnAfterInstall");

        }

        protected override void OnCommitted(IDictionary savedState)
        {
            InstallerLogger.Instance.Info("Run OnCommitted");
            string installDir = Context.Parameters["target"];

            RunAllExtenstionsFiles(true, installDir);

            InstallFlowManager();

            DisableFlowManagerEditMode(IntelAWSInstallationDir, "config.xml");

            if (!SilentInstaller)
            {
                TopMostMessageBox.Show("Please install the PETS Local Agent on each system you wish to test with PETS", Properties.Resources.MessageHeader);
            }

            AddProductSize(installDir, ConsoleTitle);


            try
            {
                if (Directory.Exists(AWSTestsSourceDirectory))
                {
                    if (Directory.Exists(AWSTestsDirectory))
                    {
                        Directory.Delete(AWSTestsDirectory, true);
                    }
                    Directory.CreateDirectory(AWSTestsDirectory);

                    DirectoryManager.DirectoryCopy(AWSTestsSourceDirectory, AWSTestsDirectory, true, true);
                }
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
                TopMostMessageBox.Show(ex.ToString());
            }

            InstallerLogger.Instance.Info("Finished OnCommitted");
        }

        #endregion

        #region Inner Functions
        private void InstallFlowManager()
        {
            InstallerLogger.Instance.Info("Run InstallFlowManager");

            if (File.Exists(AWSSetupPath ))
            {
                Process.Start(AWSSetupPath, $"/verysilent").WaitForExit(60000);
            }

            InstallerLogger.Instance.Info("Finished InstallFlowManager");
        }

        private static void CreateShortcuts(string targitfolder)
        {
            InstallerLogger.Instance.Info("Run CreateShortcuts");

            string desktopFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
            string startMenuFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms), ConsoleStartMenu);

            Directory.CreateDirectory(startMenuFolder);

            CreateShortcut(desktopFolder, targitfolder);
            CreateShortcut(startMenuFolder, targitfolder);

            InstallerLogger.Instance.Info("Finished CreateShortcuts");
        }

        private static void CreateShortcut(string location, string targitfolder)
        {
            string shortcutlocation = Path.Combine(location, ConsoleShortcutName);
            string exePath = Path.Combine(targitfolder, ConsoleApplication);
            string iconPath = Path.Combine(targitfolder, "tray_icon16x16.ico");
            WshShell shell = new WshShell();


            var link = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutlocation);

            link.IconLocation = iconPath;
            link.TargetPath = exePath;
            link.WorkingDirectory = targitfolder;
            link.Save();
        }

        public static bool DisableFlowManagerEditMode(string flowManagerPath, string configFile)
        {
            InstallerLogger.Instance.Info("Run DisableFlowManagerEditMode");
            bool result = true;
            string configFilePath = Path.Combine(flowManagerPath, configFile);

            if (File.Exists(configFilePath))
            {
                string text = File.ReadAllText(configFilePath);

                string projectToEdit = @"<EditModeEnabled>true</EditModeEnabled><IsPlayerDefault>true</IsPlayerDefault>";
                string projectWithValue = @"<UserVariables><KeyValueOfStringString><Key>UseAPS</Key><Value>false</Value></KeyValueOfStringString><KeyValueOfStringString><Key>UseRVP</Key><Value>true</Value></KeyValueOfStringString></UserVariables></Config>";
               

                text = text.Replace("<EditModeEnabled>true</EditModeEnabled>", projectToEdit);
                text = text.Replace("<Project>NONE</Project>", "<Project>ISH</Project>");
                text = text.Replace("</Config>", projectWithValue);

                File.WriteAllText(configFilePath, text);

                result = true;
            }

            InstallerLogger.Instance.Info("Finished DisableFlowManagerEditMode");

            return result;
        }

        private static void Extract(string PackageFile, string extactTo)
        {
            InstallerLogger.Instance.Info("Run Extract");

            ZipArchiveUtils.ImprovedExtractToDirectory(PackageFile, extactTo, true);

            InstallerLogger.Instance.Info("Finished Extract");
        }

        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static void MakeFolderNotReadOnly(string targitfolder)
        {
            InstallerLogger.Instance.Info("Run MakeFolderNotReadOnly");

            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(targitfolder);
                dirInfo.Attributes &= ~FileAttributes.ReadOnly;
            }
            catch (Exception ex)
            {

                InstallerLogger.Instance.Error(ex);
            }

            InstallerLogger.Instance.Info("Finished MakeFolderNotReadOnly");
        }

        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static void RunAllExtenstionsFiles(bool isInstall, string folderLocation)
        {
            InstallerLogger.Instance.Info("Run RunAllExtenstionsFiles");

            string extenstionsFolderToWorkOn = Path.Combine(folderLocation, Properties.Resources.Extensions, isInstall ? "install" : "uninstall");

            if (Directory.Exists(extenstionsFolderToWorkOn))
            {
                var fileList = Directory.GetFiles(extenstionsFolderToWorkOn, "*.bat");
                foreach (var fileToRun in fileList)
                {
                    if (fileToRun.Contains("InstallCert"))
                    {
                        AddCertificates(extenstionsFolderToWorkOn);
                    }
                }
            }

            InstallerLogger.Instance.Info("Finished RunAllExtenstionsFiles");
        }

        private static void RunCertificates(string certfolder)
        {
            InstallerLogger.Instance.Info("Run RunCertificates");

            try
            {
                var rootcert = Path.Combine(certfolder, RootCert);
                var childcert = Path.Combine(certfolder, ChildCert);


                var rootProcess = Process.Start(rootcert);
                rootProcess.WaitForExit();


                var childProcess = Process.Start(childcert);
                childProcess.WaitForExit();
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
                TopMostMessageBox.Show("Certificates installation aborted:\n " + ex, "Intel(R) Platform Enablement Test Suite.");

            }

            InstallerLogger.Instance.Info("Finished RunCertificates");
        }

        private static void AddCertificates(string certfolder)
        {
            InstallerLogger.Instance.Info("Run AddCertificates");

            var rootcert = Path.Combine(certfolder, RootCert);
            var childcert = Path.Combine(certfolder, ChildCert);
            var ciraCert = Path.Combine(certfolder, CiraCert);

            using (var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(new X509Certificate2(X509Certificate.CreateFromCertFile(rootcert)));
                store.Add(new X509Certificate2(X509Certificate.CreateFromCertFile(childcert)));
                if(File.Exists(ciraCert))
                    store.Add(new X509Certificate2(X509Certificate.CreateFromCertFile(ciraCert)));
                store.Close();
            }

            InstallerLogger.Instance.Info("Finished AddCertificates");

        }

        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static void Copy64Folder(string source, string distination)
        {
            InstallerLogger.Instance.Info("Run Copy64Folder");

            if (!CopyFolder(source, distination, true))
            {
                TopMostMessageBox.Show("Failed during copying x64 folder.", "Intel(R) Platform Enablement Test Suite.");
            }

            InstallerLogger.Instance.Info("Finished Copy64Folder");
        }

        public static void Copy(string Source, string targit, bool overwrit)
        {
            InstallerLogger.Instance.Info("Run Copy");

            FileInfo file = new FileInfo(Source);
            targit = Path.Combine(targit, file.Name);

            file.CopyTo(targit, overwrit);

            InstallerLogger.Instance.Info("Finished Copy");
        }


        public static bool CopyFolder(String src, String toPath, bool overwrite)
        {
            InstallerLogger.Instance.Info("Run CopyFolder");

            try
            {
                DirectoryManager.DirectoryCopy(src, toPath, true, overwrite);

                InstallerLogger.Instance.Info("Finished CopyFolder");

                return true;
            }
            catch (Exception e)
            {
                InstallerLogger.Instance.Error(e);

                return false;
            }
        }

        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static void Installx64Files(string RootDir, string x64)
        {
            InstallerLogger.Instance.Info("Run Installx64Files");

            var files = Directory.GetFiles(x64);

            foreach (string file in files)
            {
                Copy(file, RootDir, true);

            }

            InstallerLogger.Instance.Info("Finished Installx64Files");

        }

        public static void AddProductSize(string RootFolder, string displayName)
        {
            InstallerLogger.Instance.Info("Run AddProductSize");

            if (!InjectProductSize(RootFolder, displayName, true))
                InjectProductSize(RootFolder, displayName, false);
            InstallerLogger.Instance.Info("Finished AddProductSize");

        }

        private static bool InjectProductSize(string RootFolder, string displayName, bool is64Bit)
        {
            InstallerLogger.Instance.Info("Run InjectProductSize");
            string registryKey = string.Empty;

            if (is64Bit)
                registryKey = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
            else
                registryKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryKey, true))
            {
                if (key != null)
                {
                    foreach (var subKeyName in key.GetSubKeyNames())
                    {
                        using (RegistryKey subkey = key.OpenSubKey(subKeyName, true))
                        {
                            if (subkey.GetValue("DisplayName") != null)
                            {
                                if (subkey.GetValue("DisplayName").ToString().ToUpper().Equals(displayName.ToUpper()))
                                {
                                    long getSize = GetDirectorySize(RootFolder);
                                    getSize = getSize / 1024;
                                    subkey.SetValue("EstimatedSize", getSize, RegistryValueKind.DWord);

                                    InstallerLogger.Instance.Info("Finished InjectProductSize");
                                    return true;
                                }


                            }
                        }
                    }
                }
            }
            InstallerLogger.Instance.Info("Finished InjectProductSize");

            return false;
        }

        private static long GetDirectorySize(string p)
        {
            InstallerLogger.Instance.Info("Run GetDirectorySize");

            string[] files = Directory.GetFiles(p, "*.*", SearchOption.AllDirectories);
            long totalSize = 0;
            foreach (string name in files)
            {
                FileInfo info = new FileInfo(name);
                totalSize += info.Length;
            }

            InstallerLogger.Instance.Info("Finished GetDirectorySize");

            return totalSize;

        }
        #endregion

    }
}

/*
 * Runs the console product's custom install actions, with every path taken from the "target"
 * context parameter. OnAfterInstall runs first: it clears the install folder's read-only flag,
 * unpacks consolefiles.zip, unpacks and copies the x64 payload on 64-bit Windows, deletes the
 * packages and DefaultSut.xml, and creates all-users shortcuts. OnCommitted then imports
 * certificates when an InstallCert batch file exists, runs the bundled IntelAWS setup and patches
 * its config.xml, records the install size in the Uninstall registry entry, deletes two DLLs and
 * refreshes the installed AWS Tests folder. Several steps catch and log their own exceptions so
 * later steps still run.
 */
using IWshRuntimeLibrary;
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.Resources;
using InstallerUtils;
using File = System.IO.File;
using System.Security.Cryptography.X509Certificates;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using System.Linq;
using System.Security.Permissions;

namespace PetsInstall
{
    [RunInstaller(true)]
    public partial class CustomInstaller : BaseInstaller
    {
        /// <summary>
        /// Serves twice: as the TopMostMessageBox window title and as the DisplayName matched
        /// case-insensitively in the Uninstall registry keys by AddProductSize.
        /// </summary>
        const string ConsoleTitle = "Intel(R) Platform Enablement Test Suite";
        const string ConsoleShortcutName = @"Intel® Platform Enablement Test Suite.lnk";
        const string ConsoleApplication = @"IntelPlatformEnablementTestSuite.exe";
        /// <summary>
        /// Relative to the common Programs folder, so the shortcut lands in an Intel subfolder that
        /// CreateShortcuts creates if needed.
        /// </summary>
        const string ConsoleStartMenu = @"Intel\" + "Intel(R) Platform Enablement Test Suite";

        /// <summary>
        /// File names looked up inside the install extension folder; the root and child
        /// certificates must exist, while the third is added only when present.
        /// </summary>
        const string RootCert = @"cacert.cer";
        const string ChildCert = @"subcacert.der";
        const string CiraCert = @"trusted_cert.cer";
        public string CutomProp { get; set; }

        public CustomInstaller()
        {
            InitializeComponent();
            TopMostMessageBox.MainWindowTitle = ConsoleTitle;
        }

        protected override void OnCommitted(IDictionary savedState)
        {
            InstallerLogger.Instance.Info("Run OnCommitted");
            // Read again here instead of from savedState, so the commit relies on the same
            // "target" parameter being passed to this phase.
            string targitFolder = this.Context.Parameters["target"];

           
            // Passing true selects the Extensions\install subfolder. This call sits outside any
            // try, so a certificate import failure ends OnCommitted before the setup and later
            // steps run.
            RunAllExtenstionsFiles(true , targitFolder);

            InstallFlowManager();

            // Runs after the AWS setup so that a config.xml written by that setup is present to
            // patch; if the file is absent the patch does nothing.
            DisableFlowManagerEditMode(IntelAWSInstallationDir, "config.xml");


            if (!SilentInstaller)
            {
                TopMostMessageBox.Show("Please install the PETS Local Agent on each system you wish to test with PETS", Properties.Resources.MessageHeader);
            }
         
            // Measured before the two DLLs below are deleted, so the recorded size still counts
            // them. An exception while sizing or writing the registry is not caught here.
            AddProductSize(targitFolder, ConsoleTitle);
            try
            {
                // Both deletions share one try, so if removing ConfigMe.dll throws, ConfigTxe.dll
                // is left in place and only the error is logged.
                string configMeFile = Path.Combine(targitFolder, "ConfigMe.dll");
                if (File.Exists(configMeFile))
                {
                    File.Delete(configMeFile);
                }
                string configTxeFile = Path.Combine(targitFolder, "ConfigTxe.dll");
                if (File.Exists(configTxeFile))
                {
                    File.Delete(configTxeFile);
                }
            }
            catch (Exception exp)
            {
                InstallerLogger.Instance.Error(exp);
            }
            try
            {
                // When the kit has no Tests folder, any installed Tests folder is left as it is;
                // otherwise it is deleted and copied fresh. A failure also shows a message box,
                // even in silent mode.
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
            catch (Exception exp)
            {
                InstallerLogger.Instance.Error(exp);
                TopMostMessageBox.Show(exp.ToString());
            }

            InstallerLogger.Instance.Info("Finished OnCommitted");
        }

        /// <summary>
        /// Runs the bundled AWS setup with /verysilent and waits at most 60000 ms (one minute);
        /// after that the commit continues while the setup may still run, and its exit code is not
        /// read. Nothing happens when the setup file is missing.
        /// </summary>
        private void InstallFlowManager()
        {
            InstallerLogger.Instance.Info("Run InstallFlowManager");
            if (File.Exists(AWSSetupPath))
            {
                var process = Process.Start(AWSSetupPath, "/verysilent");
                process.WaitForExit(60000);
            }
            InstallerLogger.Instance.Info("Finished InstallFlowManager");
        }

        /// <summary>
        /// The whole sequence shares one try, so the first exception logs and skips every remaining
        /// step, including shortcut creation and base.OnAfterInstall.
        /// </summary>
        protected override void OnAfterInstall(IDictionary savedState)
        {
            InstallerLogger.Instance.Info("Run OnAfterInstall");
            try
            {
                string targitFolder = this.Context.Parameters["target"];
                // Cleared before extraction writes into the folder; a failure here is only logged
                // and extraction is still attempted.
                MakeFolderNotReadOnly(targitFolder);
                var consolefiles = Path.Combine(targitFolder,"consolefiles.zip");
                Extract(consolefiles, targitFolder);

                // Guarded separately so a locked archive does not stop the x64 and shortcut steps
                // that follow.
                try
                {
                    File.Delete(consolefiles);
                }
                catch (Exception exp)
                {
                    InstallerLogger.Instance.Error(exp);
                }

                const string x64ZipFile = "x64.zip";
                string x64ZipPath = Path.Combine(targitFolder, x64ZipFile);
                // Resolves to target\<Extensions>\<X64>, both folder names coming from the
                // resource file.
                string x64Targit = Path.Combine(targitFolder, Properties.Resources.Extensions, Properties.Resources.X64);
                // On a 32-bit OS the x64 package is neither extracted nor copied, yet it is still
                // deleted below; File.Delete does not throw when the file is already gone.
                if (Environment.Is64BitOperatingSystem)
                {
                    Extract(x64ZipPath, x64Targit);
                    Installx64Files(targitFolder, x64Targit);
                }
                File.Delete(x64ZipPath);
                var sutXml = Path.Combine(targitFolder, "DefaultSut.xml");
                if (File.Exists(sutXml))
                {
                    File.Delete(sutXml);
                }


                CreateShortcuts(targitFolder);

                base.OnAfterInstall(savedState);
            }
            catch (Exception exp)
            {
                InstallerLogger.Instance.Error(exp);
            }
            InstallerLogger.Instance.Info("Finished OnAfterInstall");
        }

      


        /// <summary>
        /// Uses the all-users desktop and Programs folders, so every account sees the shortcuts;
        /// Directory.CreateDirectory builds the nested Intel path and does nothing if it exists.
        /// </summary>
        static void CreateShortcuts(string targitfolder)
        {
            InstallerLogger.Instance.Info("Run CreateShortcuts");
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);

            string programsPath = Path.Combine(Environment.GetFolderPath(
                                        Environment.SpecialFolder.CommonPrograms), ConsoleStartMenu);
            Directory.CreateDirectory(programsPath);

            CreateShortcut(desktopPath, targitfolder);
            CreateShortcut(programsPath, targitfolder);
            InstallerLogger.Instance.Info("Finished CreateShortcuts");
        }

        /// <summary>
        /// Builds the .lnk through the Windows Script Host COM object, pointing at the console
        /// executable with the install folder as working directory and the bundled tray icon as its
        /// icon.
        /// </summary>
        private static void CreateShortcut(string location, string targitfolder)
        {
            string shortcutLocation = Path.Combine(location, ConsoleShortcutName);
            string targetApplication = Path.Combine(targitfolder, ConsoleApplication);
            string targetIcon = Path.Combine(targitfolder, @"tray_icon16x16.ico");
            WshShell shell = new WshShell();
            IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(shortcutLocation);
            shortcut.IconLocation = targetIcon;
            shortcut.TargetPath = targetApplication;
            shortcut.WorkingDirectory = targitfolder;
            shortcut.Save();
        }



        /// <summary>
        /// Edits the file by plain string replacement rather than XML parsing, so element text must
        /// match exactly. The result is true in every path, whether or not the file exists.
        /// </summary>
        public static bool DisableFlowManagerEditMode(string flowManagerPath, string configFile)
        {
            InstallerLogger.Instance.Info("Run DisableFlowManagerEditMode");
            bool succeeded = true;

            string configFilePath = Path.Combine(flowManagerPath, configFile);
            if (File.Exists(configFilePath))
            {
                string configFileContent = File.ReadAllText(configFilePath);
                // Replacing the element with itself plus a new one inserts IsPlayerDefault right
                // after it, e.g. "<EditModeEnabled>true</EditModeEnabled>" becomes
                // "<EditModeEnabled>true</EditModeEnabled><IsPlayerDefault>true</IsPlayerDefault>";
                // the edit mode value stays true.
                string DisableEditModeEnabled = @"<EditModeEnabled>true</EditModeEnabled>" +
                                               @"<IsPlayerDefault>true</IsPlayerDefault>";

                // Ends with "</Config>" because it replaces the closing tag, which puts the
                // UserVariables block (UseAPS false, UseRVP true) just before it. Running the
                // method again adds this block and IsPlayerDefault a second time.
                string enableServicesFlag = @"<UserVariables><KeyValueOfStringString><Key>UseAPS</Key><Value>false</Value></KeyValueOfStringString>"
                                          + @"<KeyValueOfStringString><Key>UseRVP</Key><Value>true</Value></KeyValueOfStringString></UserVariables></Config>";


                configFileContent = configFileContent.Replace(@"<EditModeEnabled>true</EditModeEnabled>", DisableEditModeEnabled);
                // Only the exact value NONE is changed to ISH; any other Project value stays as
                // written.
                configFileContent = configFileContent.Replace(@"<Project>NONE</Project>", @"<Project>ISH</Project>");
               
                configFileContent = configFileContent.Replace("</Config>", enableServicesFlag);

                File.WriteAllText(configFilePath, configFileContent);
                succeeded = true;
            }
            InstallerLogger.Instance.Info("Finished DisableFlowManagerEditMode");
            return succeeded;
        }


        private static void Extract(string PackageFile, string extactTo)
        {
            InstallerLogger.Instance.Info("Run Extract");
            ZipArchiveUtils.ImprovedExtractToDirectory(PackageFile, extactTo, true);
            InstallerLogger.Instance.Info("Finished Extract");
        }
        /// <summary>
        /// Removes only the ReadOnly bit from the folder itself and keeps its other attributes,
        /// e.g. Directory|ReadOnly becomes Directory; files and subfolders are not touched.
        /// </summary>
        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static void MakeFolderNotReadOnly(string targitfolder)
        {
            InstallerLogger.Instance.Info("Run MakeFolderNotReadOnly");
            try
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(targitfolder);
                directoryInfo.Attributes = directoryInfo.Attributes & ~FileAttributes.ReadOnly;
            }
            catch (Exception exp)
            {
                InstallerLogger.Instance.Error(exp);
            }
            InstallerLogger.Instance.Info("Finished MakeFolderNotReadOnly");
        }
        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static void RunAllExtenstionsFiles(bool isInstall, string folderLocation)
        {
            InstallerLogger.Instance.Info("Run RunAllExtenstionsFiles");
            var extensionDirectory = Path.Combine(folderLocation, Properties.Resources.Extensions, isInstall ? "install" : "uninstall");
            if (Directory.Exists(extensionDirectory))
            {
                var extensions = Directory.GetFiles(extensionDirectory, "*.bat");
                foreach (var extension in extensions)
                {
                    if (extension.Contains("InstallCert"))
                    {
                        AddCertificates(extensionDirectory);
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
                var rootCert = Path.Combine(certfolder, RootCert);
                var chiledCert = Path.Combine(certfolder, ChildCert);

                var rootCertProcess = Process.Start(rootCert);
                rootCertProcess.WaitForExit();

                var chiledCertProcess = Process.Start(chiledCert);
                chiledCertProcess.WaitForExit();

            }
            catch (Exception exp)
            {
                InstallerLogger.Instance.Error(exp);
                TopMostMessageBox.Show("Certificates installation aborted:\n " + exp, "Intel(R) Platform Enablement Test Suite.");
            }
            InstallerLogger.Instance.Info("Finished RunCertificates");
        }

        /// <summary>
        /// Adds the certificates to the local machine's trusted root store, so the process needs
        /// administrator rights. A missing root or child certificate file makes CreateFromCertFile
        /// throw, and the exception reaches the caller.
        /// </summary>
        private static void AddCertificates(string certfolder)
        {
            InstallerLogger.Instance.Info("Run AddCertificates");
            var rootCert = Path.Combine(certfolder, RootCert);
            var chiledCert = Path.Combine(certfolder, ChildCert);
            var ciraCert = Path.Combine(certfolder, CiraCert);


            using (X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadWrite);
                using (X509Certificate rootFile = X509Certificate.CreateFromCertFile(rootCert))
                {
                    using (var CertificateX509 = new X509Certificate2(rootFile))
                    {
                        store.Add(CertificateX509);
                    }
                }

                using (X509Certificate childFile = X509Certificate.CreateFromCertFile(chiledCert))
                {
                    using (var CertificateX509 = new X509Certificate2(childFile))
                    {
                        store.Add(CertificateX509);
                    }
                }

                // The third certificate is optional and is skipped without error when its file is
                // absent.
                if (File.Exists(ciraCert))
                {
                    using (X509Certificate ciraCertFile = X509Certificate.CreateFromCertFile(ciraCert))
                    {
                        using (var CertificateX509 = new X509Certificate2(ciraCertFile))
                        {

                            store.Add(CertificateX509);
                        }
                    }
                }
                store.Close();
            }
            InstallerLogger.Instance.Info("Finished AddCertificates");
        }


        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static void Copy64Folder(string source, string distination)
        {
            InstallerLogger.Instance.Info("Run Copy64Folder");
            // CopyFolder turns any exception into false after logging it, so failure surfaces here
            // only as a message box.
            if (!CopyFolder(source, distination, true))
            {
                TopMostMessageBox.Show("Failed during copying x64 folder.", "Intel(R) Platform Enablement Test Suite.");
            }
            InstallerLogger.Instance.Info("Finished Copy64Folder");
        }
        /// <summary>
        /// Copies one file into the targit directory under its own name; with overwrit false an
        /// existing file of that name makes CopyTo throw.
        /// </summary>
        public static void Copy(string Source, string targit, bool overwrit)
        {
            InstallerLogger.Instance.Info("Run Copy");
            FileInfo sourceFile = new FileInfo(Source);
            targit = Path.Combine(targit, sourceFile.Name);
            sourceFile.CopyTo(targit, overwrit);
            InstallerLogger.Instance.Info("Finished Copy");
        }
        /// <summary>
        /// Recursive copy of src into toPath; returns false instead of throwing, after logging the
        /// exception.
        /// </summary>
        public static bool CopyFolder(string src, string toPath, bool overwrite)
        {
            InstallerLogger.Instance.Info("Run CopyFolder");
            try
            {
                DirectoryManager.DirectoryCopy(src, toPath, true, overwrite);
                InstallerLogger.Instance.Info("Finished CopyFolder");
                return true;
            }
            catch (Exception exp)
            {
                InstallerLogger.Instance.Error(exp);
                return false;
            }
        }
        /// <summary>
        /// Directory.GetFiles without a search option lists only the top level, so subfolders of
        /// the x64 payload are not copied into RootDir; each file overwrites one of the same name.
        /// </summary>
        [PrincipalPermission(SecurityAction.Assert, Role = @"BUILTIN\Administrators")]
        public static void Installx64Files(string RootDir, string x64)
        {
            InstallerLogger.Instance.Info("Run Installx64Files");
            var files = Directory.GetFiles(x64);
            foreach (var file in files)
            {
                Copy(file, RootDir, true);
            }
            InstallerLogger.Instance.Info("Finished Installx64Files");
        }

        /// <summary>
        /// Tries the Wow6432Node view of the Uninstall key first and the native view only when no
        /// entry matched; on a 32-bit OS the Wow6432Node key normally does not exist, so OpenSubKey
        /// returns null and the native view is used.
        /// </summary>
        public static void AddProductSize(string RootFolder, string displayName)
        {
            InstallerLogger.Instance.Info("Run AddProductSize");
            if (!InjectProductSize(RootFolder, displayName, true))
            {
                InjectProductSize(RootFolder, displayName, false);
            }
            InstallerLogger.Instance.Info("Finished AddProductSize");
        }
        /// <summary>
        /// The is64Bit flag only picks the registry path. Stops at the first subkey whose
        /// DisplayName equals displayName ignoring case and writes EstimatedSize there, so a second
        /// matching entry is not updated; no match returns false.
        /// </summary>
        static bool InjectProductSize(string RootFolder, string displayName, bool is64Bit)
        {
            InstallerLogger.Instance.Info("Run InjectProductSize");
            var RegLocation = string.Empty;
            if (is64Bit)
            {
                RegLocation = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
            }
            else
            {
                RegLocation = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            }

            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegLocation, true))
            {
                if (key != null)
                {
                    var subKeys = key.GetSubKeyNames();

                    foreach (var item in subKeys)
                    {
                        using (var subKey = key.OpenSubKey(item, true))
                        {
                            if (subKey.GetValue("DisplayName") != null && subKey.GetValue("DisplayName").ToString().ToUpper().Equals(displayName.ToUpper()))
                            {
                                // Bytes are converted to kilobytes by integer division, e.g.
                                // 52,428,800 bytes become 51,200, stored as a DWORD.
                                long size = GetDirectorySize(RootFolder);
                                size = size / 1024;
                                subKey.SetValue("EstimatedSize", size, Microsoft.Win32.RegistryValueKind.DWord);
                                InstallerLogger.Instance.Info("Finished InjectProductSize");
                                return true;
                            }
                        }


                    }
                }
            }
            InstallerLogger.Instance.Info("Finished InjectProductSize");
            return false;

        }

        /// <summary>
        /// Sums the length of every file under path, all subfolders included; an empty tree gives
        /// 0, and the checked addition throws OverflowException instead of wrapping past
        /// long.MaxValue.
        /// </summary>
        static long GetDirectorySize(string path)
        {
            InstallerLogger.Instance.Info("Run GetDirectorySize");
            string[] files = Directory.GetFiles(path, "*.*", System.IO.SearchOption.AllDirectories);

            long totalSize = 0;
            foreach (string name in files)
            {
                FileInfo info = new FileInfo(name);
                totalSize = checked(totalSize + info.Length);
            }
            InstallerLogger.Instance.Info("Finished GetDirectorySize");
            return totalSize;
        }

    }
}

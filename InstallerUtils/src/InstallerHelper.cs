using System;
using System.Diagnostics;
using System.IO;

namespace InstallerUtils
{
    public static class InstallerHelper
    {
        /// <summary>Folder the consoles' setup installs the flow manager (AWS) into.</summary>
        private const string FlowManagerFolder = @"C:\Program Files\Intel\AWS";
        private const string FlowManagerUninstaller = "unins000.exe";
        private const int WaitMilliseconds = 60000;

        /// <summary>
        /// Removes the flow manager that the console install set up with IntelAwsSetup.exe
        /// /verysilent: its own uninstaller is run the same silent way, waiting up to a minute.
        /// Nothing is done when it is not installed.
        /// </summary>
        public static void UnInstallFlowManager()
        {
            InstallerLogger.Instance.Info("Run UnInstallFlowManager");
            var uninstaller = Path.Combine(FlowManagerFolder, FlowManagerUninstaller);
            if (File.Exists(uninstaller))
            {
                Process.Start(uninstaller, "/verysilent").WaitForExit(WaitMilliseconds);
            }
            InstallerLogger.Instance.Info("Finished UnInstallFlowManager");
        }

        /// <summary>
        /// Installs the xOSa IoAccess driver: every driver package (.inf) of the folder is added to
        /// the driver store and installed with pnputil. A failure is logged, not thrown.
        /// </summary>
        public static void InstallxSOa(string installerPath)
        {
            InstallerLogger.Instance.Info("Run InstallxSOa");
            try
            {
                foreach (var inf in Directory.GetFiles(installerPath, "*.inf"))
                {
                    var process = Process.Start(new ProcessStartInfo
                    {
                        FileName = "pnputil.exe",
                        Arguments = $"/add-driver \"{inf}\" /install",
                        CreateNoWindow = true,
                        UseShellExecute = false
                    });
                    process.WaitForExit(WaitMilliseconds);
                }
            }
            catch (Exception ex)
            {
                InstallerLogger.Instance.Error(ex);
            }
            InstallerLogger.Instance.Info("Finished InstallxSOa");
        }
    }
}

/*
 * Decides whether the management and security status software is present, trying two routes in
 * order. First it reads InstallLocation from the Intel\ME key under HKLM and searches that folder
 * tree for PrivacyIconClient.exe. If the path is empty or the file isn't found, it asks
 * PowerShell's Get-AppxPackage for the store package across all users. If either route passes the
 * block returns true; otherwise a FAIL is logged and it returns false.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Intel.PeTS.TDK;
using Microsoft.Win32;
using Utils;
using Utils.ResultsLog;
using static Utils.MsgBoxPopup;
using log4net;

namespace PIGeneral
{
    [TestBlock(Name = "CheckIMSS", Description = "Checks if IMSS is installed on the SUT/ Part of Intel(R) Management Engine Components")]
    class TBCheckIMSS : ITestBlock
    {
        private static readonly ILog _debugLogger = LogManager.GetLogger(typeof(TBCheckIMSS));
        # region Public Methods
        bool ITestBlock.Exec(ref IResultLogger logger)
        {

            logger.LogAction("Trying to find the installation directory of the IMSS");
            string installationPath = GetInstallationPath();

            // The path is logged even when it is empty or null; the check below handles both
            // cases.
            logger.LogResult("Done, the installation path is {0}", installationPath);
            logger.LogAction("Checking if Intel® Management and Security Status is installed on the SUT under this path: {0}", installationPath);

            // IsNullOrWhiteSpace covers both the empty string returned when the key is missing and
            // the null returned when the value is missing. It short-circuits, so no directory
            // search runs on them.
            if (!string.IsNullOrWhiteSpace(installationPath) && SearchDirsRec(installationPath))
            {
                logger.LogResult("PASS: IMSS is installed");
                return true;
            }

            logger.LogResult("Done, the standard IMSS is not installed as a seperate software.");
            logger.LogAction("Checking if it's installed as a windows store app.");

            bool result = CheckIMSSinWindowsStore(ref logger);

            if (result)
            {
                logger.LogResult("PASS:Intel® Management and Security Status is installed on the SUT as a windows store app");
                return result;
            }
            logger.LogResult("FAIL:Intel® Management and Security Status is not installed on the SUT");
            return result;
        }

        # endregion
        # region Private Methods
        private bool CheckIMSSinWindowsStore(ref IResultLogger logger)
        {
            try
            {
                // Builds the WindowsPowerShell\v1.0 folder under the system directory;
                // RunCommandLine gets it together with powershell.exe. -AllUsers lists the
                // packages of every user, not only the user running the test.
                string path1 = Path.Combine(Path.GetFullPath(Environment.SystemDirectory.ToString()), "WindowsPowerShell\\v1.0");

                string outputMsg = string.Empty;
                string erorrOutputMsg = string.Empty;
                using (CMD cmd = new CMD())
                {
                    cmd.RunCommandLine(path1, "powershell.exe", "Get-AppxPackage -AllUsers -Name AppUp.IntelManagementandSecurityStatus", out outputMsg, out erorrOutputMsg);
                }
                _debugLogger.Info(string.Format("Get-AppxPackage output {0}", outputMsg));
                _debugLogger.Info(string.Format("Get-AppxPackage erroutput {0}", erorrOutputMsg));

                // Passing is a plain substring test on standard output; the error output is only
                // written to the debug log.
                return outputMsg.Contains("AppUp.IntelManagementandSecurityStatus");
            }
            catch (Exception ex)
            {

                // Any failure is rethrown as a new plain Exception that carries only the message.
                // Exec does not catch it, so the block ends with that exception.
                throw new Exception(ex.Message);
            }

        }
        private bool SearchDirsRec(string path)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(path);


            // Lists every .exe in the tree, subfolders included, and passes when any full path
            // contains PrivacyIconClient.exe as a substring.
            return Directory.GetFiles(path, "*.exe", SearchOption.AllDirectories).ToList().Exists(r => r.Contains("PrivacyIconClient.exe"));

        }

        private string GetInstallationPath()
        {
            _debugLogger.DebugFormat("GetInstallationPath - start ");
            string output = string.Empty;
            // On a 64-bit OS the 32-bit registry view under Wow6432Node is read; otherwise the
            // plain SOFTWARE\Intel\ME key is read.
            string registryPath = Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node\Intel\ME" : @"SOFTWARE\Intel\ME";
            _debugLogger.DebugFormat("registryPath - {0} ", registryPath);
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(registryPath);
            if (rk == null)
            {
                _debugLogger.DebugFormat("rk is null");
            }
            else
            {
                // The null-conditional leaves output null when InstallLocation is absent. When the
                // key itself is missing, output stays empty.
                output = rk.GetValue("InstallLocation")?.ToString();
                _debugLogger.DebugFormat("installation path - {0} ", output);
            }
            _debugLogger.DebugFormat("GetInstallationPath - end ");
            return output;
        }
        #endregion
    }
}

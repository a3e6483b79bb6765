/*
 * Checks whether a program is installed by scanning the subkeys of the machine-wide Uninstall
 * registry key for a DisplayName that contains SoftwareName. When CompairVersion is false, the
 * first match returns true. When it is true, every matching entry is scanned and the highest
 * DisplayVersion that parses is kept, then compared with MinimalVersion. An exception while
 * reading a subkey is logged and ends the step with false.
 */
using System;
using System.Linq;
using Intel.PeTS.TDK;
using ConfigCore.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using Utils.ResultsLog;
using System.Management;
using Utils;
using Microsoft.Win32;

namespace PIGeneral
{
    [TestBlock(Name = "CheckSoftwareVersion", Description = "Get the version of an installed software")]
    class TBCheckSoftwareVersion : ITestBlock
    {
        #region Class Members
        public string SoftwareName { get; set; }
        public string MinimalVersion { get; set; }
        public string CurrentVersion { get; set; }
        /// <summary>
        /// When false, MinimalVersion is never read and the step only tests whether the program is
        /// present.
        /// </summary>
        public bool CompairVersion { get; set; }
        #endregion
        #region Public Methods
        public bool Exec(ref IResultLogger logger)
        {
            bool isInstalled = false;
            //Log Action
            if (CompairVersion)
                logger.LogActionAndResult("Check a specific SW version", "Check if the " + SoftwareName + ", Version (" + MinimalVersion + ") or higher is installed");
            else
                logger.LogActionAndResult("Check a SW is installed", "Check if the " + SoftwareName + "is installed");

            string UninstallRegistryKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            // A 32-bit process reading this path is redirected by Windows to the WOW6432Node view,
            // so it sees only the entries in that view.
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(UninstallRegistryKey))  //rk = RK (local registry root key) + uninstall reg key
            {
                string DisplayName = string.Empty;
                string DisplayVersion = string.Empty;
                Version LatestVersion = new Version("0.0.0.0");
                foreach (string skName in rk.GetSubKeyNames())   // create string array of software install reg keys under uninstall key
                {
                    using (RegistryKey sk = rk.OpenSubKey(skName))   //sk: A specific Software install Reg key
                    {
                        try
                        {
                            // The cast throws if DisplayName is stored as a non-string type, and
                            // the catch turns that into a false result for the whole step.
                            DisplayName = (string)sk.GetValue("DisplayName");   //Check SW's DIsplay Name
                            if (!string.IsNullOrEmpty(DisplayName))
                            {
                                // Contains is a case-sensitive substring test, so "Office" matches
                                // "Microsoft Office Professional" but not "office suite".
                                if (DisplayName.Contains(SoftwareName)) //Check if the Display Name is the correct one
                                {
                                    isInstalled = true;
                                    if (!CompairVersion)
                                    {
                                        logger.LogActionAndResult("Check if the SW is installed", SoftwareName + " is installed");
                                        return true;
                                    }
                                    else
                                    {
                                        // A missing or non-numeric DisplayVersion is skipped, so
                                        // other matching entries are still considered.
                                        Version CurrentVersion;
                                        // Only a strictly newer version replaces LatestVersion.
                                        // Versions compare component by component, so 10.2 beats
                                        // 9.15. A single number such as "5" is not a valid Version
                                        // and is skipped.
                                        if (Version.TryParse((string)sk.GetValue("DisplayVersion"), out CurrentVersion) && CurrentVersion.CompareTo(LatestVersion) == 1)  //Get the SW installed version
                                            LatestVersion = CurrentVersion;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.LogActionAndResult("Exception", ex.Message);
                            return false;
                        }
                    }
                }
                // Reached in compare mode after at least one match, or when nothing matched in
                // either mode.
                if (isInstalled)
                {
                    // log the result - latest version installed
                    logger.LogActionAndResult("Check if the SW is installed", SoftwareName + " - " + LatestVersion.Major + "." + LatestVersion.Minor);

                    // This parse is outside the try, so a MinimalVersion that is null or has one
                    // component, such as "5", throws out of Exec.
                    Version MinimalRequireVersion = new Version(MinimalVersion);   //Define the minimal SW's version
                    // Components that are not given rank lower than zero, so an installed "2.3"
                    // compared with a minimum of "2.3.0" counts as older and fails.
                    if (LatestVersion.CompareTo(MinimalRequireVersion) < 0)
                    {//Installed version is older than requested version
                        // Only Major.Minor is logged, so 2.3.4 appears as "2.3".
                        logger.LogActionAndResult("Check if the SW is installed", "An old version of " + SoftwareName + " is installed - installed version is: " + LatestVersion.Major + "." + LatestVersion.Minor);
                        return false;
                    }
                    else
                    {   // Version is equal or higher than requsted
                        logger.LogActionAndResult("Check if the SW is installed", SoftwareName + " - version: " + LatestVersion.Major + "." + LatestVersion.Minor + " is installed");
                        return true;
                    }


                }
                else
                {
                    // No subkey had a non-empty DisplayName containing SoftwareName.
                    logger.LogActionAndResult("Check if the SW is installed", SoftwareName + " is not installed");
                    return false;
                }
            }

        }
        #endregion
    }
}

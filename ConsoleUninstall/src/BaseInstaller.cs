/*
 * Supplies installer subclasses with paths built from the SourceDir setup parameter and a fixed
 * installation folder, plus a flag read from the UILevel parameter that subclasses check before
 * showing dialogs.
 */
using System.Configuration.Install;
using System.IO;

namespace ConsoleUninstall
{
    public class BaseInstaller : Installer
    {
        /// <summary>
        /// Goes one level up from SourceDir and appends the kit folder name, e.g. D:\Kit\Console
        /// becomes D:\Kit plus that name; SourceDir must be present or ToString throws.
        /// </summary>
        protected string AWSKitDiredtory => Path.Combine(new DirectoryInfo(Context.Parameters["SourceDir"].ToString()).Parent.FullName, "IntelAWS");

        protected string AWSSetupPath => Path.Combine(this.AWSKitDiredtory, "IntelAwsSetup.exe");

        protected string AWSTestsDirectory => Path.Combine(this.IntelAWSInstallationDir, "Tests");

        protected string AWSTestsSourceDirectory => Path.Combine(this.AWSKitDiredtory, "Tests");

        protected string IntelAWSInstallationDir => @"C:\Program Files\Intel\AWS";

        protected bool SilentInstaller
        {
            get
            {
                var uiLevel = Context.Parameters["UILevel"];
                // True only for the exact value "2"; a missing or blank UILevel yields false.
                return !string.IsNullOrWhiteSpace(uiLevel) && uiLevel == "2";
            }
        }
    }
}

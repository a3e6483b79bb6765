/*
 * Derives installer paths and the UI mode from Installer context parameters: the AWS kit sits in
 * an IntelAWS folder under the parent of the SourceDir directory, and installed AWS files sit
 * under a fixed Program Files path.
 */
using System.Configuration.Install;
using System.IO;
namespace PetsInstall
{
    public class BaseInstaller : Installer
    {
        protected string AWSKitDiredtory => Path.Combine(new DirectoryInfo(Context.Parameters["SourceDir"].ToString()).Parent.FullName,"IntelAWS");
        protected string AWSSetupPath => Path.Combine(AWSKitDiredtory, "IntelAwsSetup.exe");
        protected string AWSTestsDirectory => Path.Combine(IntelAWSInstallationDir, "Tests");
        protected string AWSTestsSourceDirectory => Path.Combine(AWSKitDiredtory, "Tests");
        protected string IntelAWSInstallationDir => @"C:\Program Files\Intel\AWS";

        protected bool SilentInstaller
        {
            get
            {
                string UILevel = Context.Parameters["UILevel"];
                // True only for the exact value "2"; a missing, blank or other value counts as an
                // interactive install.
                return !string.IsNullOrWhiteSpace(UILevel) && UILevel == "2";
            }
        }
    }
}

using System.Configuration.Install;
using System.IO;
using System.Security.Principal;
using System.Windows;
using System.Windows.Forms;


namespace PetsUninstall
{
    public class BaseInstaller : Installer
    {
        protected string AWSTestsDirectory
        {
            get { return Path.Combine(IntelAWSInstallationDir, "Tests"); }
        }

        protected string AWSTestsSourceDirectory
        {
            get { return Path.Combine(this.AWSKitDiredtory, "Tests"); }
        }

        protected string IntelAWSInstallationDir
        {
            get { return @"C:\Program Files\Intel\AWS"; }
        }

        protected string AWSKitDiredtory
        {
            get { return Path.Combine(new DirectoryInfo(Context.Parameters["SourceDir"].ToString()).Parent.FullName, "IntelAWS"); }
        }

        protected string AWSSetupPath
        {
            get { return Path.Combine(AWSKitDiredtory, "IntelAwsSetup.exe"); }
        }
        protected bool SilentInstaller
        {
            get
            {
                string uiLevel = Context.Parameters["UILevel"];
                return !string.IsNullOrWhiteSpace(uiLevel) && uiLevel == "2";
            }
        }
    }
}

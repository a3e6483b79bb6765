using InstallerUtils;
using System;
using System.ComponentModel.Design;
using System.Configuration.Install;
using System.IO;
using InstallerUtils;

namespace ConsoleInstall
{
    public class BaseInstaller : Installer
    {

        #region Parameters and Fields

        protected string AWSKitDiredtory => Path.Combine(new DirectoryInfo(Context.Parameters["SourceDir"].ToString()).Parent.FullName,
                                                            "IntelAWS");

        protected string AWSSetupPath => Path.Combine(AWSKitDiredtory, "IntelAwsSetup.exe");

        protected string AWSTestsDirectory => Path.Combine(IntelAWSInstallationDir, "Tests");

        protected string AWSTestsSourceDirectory => Path.Combine(AWSKitDiredtory, "Tests");

        protected string IntelAWSInstallationDir => @"C:\Program Files\Intel\AWS";

        protected bool SilentInstaller
        {
            get 
            { 
                string value = Context.Parameters["UILevel"];
                return !String.IsNullOrWhiteSpace(value) && Context.Parameters["UILevel"] == "2"; 
            }
        }
        #endregion
    }
}

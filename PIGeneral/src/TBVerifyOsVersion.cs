/*
 * Checks that the running OS is among the supported versions in the OS configuration XML. It reads
 * the version, product type and processor architecture, maps them to an OsVersionName and looks
 * that name up in the deserialized list. Friendly names are used only for logging. Unlike the
 * language check, the XML is deserialized without a validation callback.
 */
using System;
using System.Collections.Generic;
using ConfigCore.DataStructure.Info;
using Intel.PeTS.TDK;
using log4net;
using OSUtils;
using Utils;
using Utils.ResultsLog;
using Utils.Wmi;


namespace PIGeneral
{
    [TestBlock(Name = "VerifyOsVersion", Description = "Verifies that the OS version is supported")]
    public class TBVerifyOsVersion : ITestBlock
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBVerifyOsVersion));


        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            _debugLog.Info("VerifyOsVersion start");
            logger.LogAction("Get OS Data");
            Version                         osVersion       = OsVersion.GetOsVersion();
            OsVersion.OSProductType         productType     = OsVersion.GetOsProductType();
            OsVersion.ProcessorArchitecture processorArch   = OsVersion.GetProcessorArchitecture();
            // Only Major and Minor of the version feed the mapping, together with product type and
            // architecture, so builds that share those values map to the same name.
            OsInfo.OsVersionName            osVersionName   = OsVersion.GetOsVersionName(osVersion.Major, osVersion.Minor, productType, processorArch);
            string osFriendlyName = OsVersion.GetOSFriendlyName(osVersionName);

            logger.LogResult("Version name is: {0}.\r\nVersion: {1}\r\nProductType: {2}\r\nProcessorArchitecture: {3}",
                                osFriendlyName, osVersion, productType, processorArch);

            logger.LogAction("Verify this version is supported");
            OSUtils.OsConfigurations osConfigs = Utils.XmlUtils.Deserialize<OSUtils.OsConfigurations>(Utils.Configuration.AppConfig.OsConfigurationsXmlFile);
            // Membership is tested on the enum value, not on friendly names.
            if (osConfigs.SupportedOsVersions.Contains(osVersionName))
            {
                _debugLog.Info("VerifyOsVersion end : success");
                logger.LogResult("Success");
                return true;
            }
            else
            {
                // Each supported entry is turned into its friendly name for the failure log;
                // osFriendlyName is reused for this and no longer holds the current OS name.
                List<OsInfo.OsVersionName> allsupportedversions = osConfigs.SupportedOsVersions;
                List<string> allosfriendlynames = new List<string>();
                foreach(OsInfo.OsVersionName osverionname in allsupportedversions)
                {
                    osFriendlyName = OsVersion.GetOSFriendlyName(osverionname);
                    allosfriendlynames.Add(osFriendlyName);
                }
                
                string versions = string.Join(",  ", allosfriendlynames.ToArray());
                logger.LogResult("Failure. The supported versions are: {0} ", versions);

                _debugLog.Info("VerifyOsVersion end : failed");
                return false;
            }
        }
    }
}

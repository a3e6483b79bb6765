/*
 * Checks the current UI culture against the supported OS languages listed in the application's OS
 * configuration XML. The file is deserialized with the supported-language validator. The culture
 * passes if its own name or its parent culture's name is in the list, and on success OsLanguage
 * receives the culture name.
 */
using System;
using System.Linq;
using Intel.PeTS.TDK;
using log4net;
using System.Globalization;
using System.Windows.Forms;


namespace PIGeneral
{
    [TestBlock(Name = "VerifyOsLanguage", Description = "Verifies that the current culture and input culture are supported")]
    public class TBVerifyOsLanguage : ITestBlock
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBVerifyOsLanguage));

        public string OsLanguage { get; set; }

        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            _debugLog.Info("VerifyOsLanguage start");

            logger.LogAction("Get Current UI Culture");
            // The UI culture, not the formatting culture, is what gets checked.
            CultureInfo osLanguage = CultureInfo.CurrentUICulture;
            logger.LogResult("Current UI Culture is: {0}", osLanguage);

            logger.LogAction("Verify That this Culture is supported");
            OSUtils.OsConfigurations osConfigs = Utils.XmlUtils.DeserializeAndValidate<OSUtils.OsConfigurations>(
                                                                               Utils.Configuration.AppConfig.OsConfigurationsXmlFile,
                                                                               OSUtils.OsConfigurations.ValidateSupportedOsLanguages);

            // A specific culture can pass through its parent, e.g. "fr-CA" passes when only "fr"
            // is listed; OsLanguage still receives "fr-CA".
            if (osConfigs.SupportedOsLanguages.Contains(osLanguage.Name) || osConfigs.SupportedOsLanguages.Contains(osLanguage.Parent.Name))
            {
                _debugLog.Info("VerifyOsLanguage end: success");
                logger.LogResult("Success");
                // Set member to the appropriate culture
                OsLanguage = osLanguage.Name;
                return true;
            }
            else
            {
                // On failure OsLanguage keeps its previous value, and the supported list is logged
                // joined with a comma and two spaces.
                logger.LogResult("Failure. The supported cultures are: {0} ", string.Join(",  ", osConfigs.SupportedOsLanguages));
                _debugLog.Info("VerifyOsLanguage end: fail");
                return false;



            }

        }
    }
}

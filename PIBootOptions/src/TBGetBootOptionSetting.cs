/*
 * Reads the engine's current boot option flags and writes "True" or "False" to BootOptionSetting,
 * depending on whether the option named in BootOption appears set. The return value only says
 * whether the read worked: an unset option still returns true, and only an exception returns
 * false.
 */
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Manageability.BootControl;
using Intel.PeTS.TDK;
using Amt;
using System;
using System.ComponentModel;
using System.Linq;
using Utils.ResultsLog;

namespace PIBootOptions
{
    [TestBlock(Name = "GetBootOptionSetting", Description = "Get specific boot option setting if it is enabled or disabled  via AMT")]
    class TBGetBootOptionSetting : StoppableTB, ITestBlock
    {
        #region ConfigMembers
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        #endregion

        public string BootOption { get; set; }
        public string BootOptionSetting { get; set; }

        // Main execution
        public bool Exec(ref IResultLogger logger)
        {
            BootOptionsFlags currentSettings = default;
            try
            {
                using (IAMTInstance AMT = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                {
                    logger.LogActionAndResult("Creating AMT instance", "Succeeded");

                    AMT.BootControl.GetCurrentSettings(ref currentSettings);
                }

                // The test is textual and case-sensitive on the string form of the settings.
                // BootOption must occur in it as a substring, and if the name of BIOSSetupEnforced
                // also occurs the answer is false; for example, text "X, BIOSSetupEnforced" with
                // BootOption "X" gives false. A null BootOption makes Contains throw, which ends
                // in the catch.
                if (currentSettings.ToString().Contains(BootOption) && !currentSettings.ToString().Contains(BootOptionsFlags.BIOSSetupEnforced.ToString()))
                {
                    logger.LogActionAndResult("Getting {0} setting", "{0} is set to true", BootOption);
                    BootOptionSetting = true.ToString();

                }
                else
                {
                    logger.LogActionAndResult("Getting {0} setting", "{0} is set to false", BootOption);
                    BootOptionSetting = false.ToString();
                }

                return true;
            }
            catch (Exception e)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", e.Message);
                return false;
            }
        }
    }
}

/*
 * Requests the EnforceSecureBoot option for the platform's next boot over one AMT connection and
 * returns true once the call completes.
 */
using System;
using Intel.PeTS.TDK;
using log4net;
using Utils;
using Utils.ResultsLog;
using Intel.Manageability;
using Intel.Manageability.BootControl;
using Amt;
using ConfigMe.DataStructure.Blocks;

namespace PIBootOptions
{
    [TestBlock(Name = "TBSetBiosBootOptions", Description = "Set BIOS boot options test.", Manual = true)]
    public class TBSetBiosBootOptions : ITestBlock
    {
        public bool EnableSecureBoot { get; set; }



        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }
        public bool Exec(ref IResultLogger logger)
        {

            return ExecuteSetSecureBoot(ref logger, EnableSecureBoot);
        }

        private bool ExecuteSetSecureBoot(ref IResultLogger logger, bool value)
        {
            // set the secure boot to required
            logger.LogAction("Get Boot Control current settings");


            // No exception is caught here, so a failure to connect or to set the option propagates
            // to the caller instead of returning false.
            using (var amt = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
            {
                logger.LogResult("Success");
                logger.LogAction(String.Format("Set the BIOS Boot Option to enforce Secure Boot during IDER operations"));
                BootOptionsFlags BootOptionsFlagSecureBoot = BootOptionsFlags.EnforceSecureBoot;
                // Only this flag is passed to SetNextBoot, with no boot source or verbosity given.
                amt.BootControl.SetNextBoot(BootOptionsFlagSecureBoot);
                logger.LogResult("Done");
            }


            // Reaching this line means SetNextBoot returned without throwing.
            return true;
        }
    }
}

/*
 * Connects to AMT and checks that the BIOS last-boot status it reports matches the configured
 * BootStatus. When DetailedBootStatus is also set, it checks the detailed error status as well.
 */
using Amt;
using ConfigMe.DataStructure.Blocks;
using Intel.Manageability;
using Intel.PeTS.TDK;
using System;
using Utils.ResultsLog;



namespace PIBootOptions
{
    [TestBlock(
    Name = "VerifyLastBootStatus",
    Description = "Verify Last Boot Status via AMT")
]
    public class TBVerifyLastBootStatus : ITestBlock
    {

        #region Config Members

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }          // AMT connection parameters

        public string BootStatus { get; set; }

        /// <summary>
        /// Empty or null skips the detailed check.
        /// </summary>
        public string DetailedBootStatus { get; set; }      // Optional additional verification of a more detailed boot status

        #endregion


        #region Exec

        /// <summary>
        /// Statuses are compared as enum names, so BootStatus must be spelled exactly like the enum
        /// value's ToString output.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {

                // The using block disposes the AMT connection on both return and exception.
                using (IAMTInstance amt = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    // GetBiosLastStatus is called separately for the general status and the
                    // detailed status.
                    Intel.Manageability.BootControl.GeneralBIOSStatus generalLastBootStatus = amt.BootControl.GetBiosLastStatus().GeneralStatus;
                    Intel.Manageability.BootControl.DetailedBIOSErrorStatus detailedLastBootStatus = amt.BootControl.GetBiosLastStatus().DetailedErrorStatus;;

                    bool testResult = false;

                    // Check if actual Boot Status matches expected one
                    if (generalLastBootStatus.ToString() == BootStatus)
                    {
                        logger.LogActionAndResult("Verifying Last Boot Status is {0}", "Succeeded, Boot Status was as expected", BootStatus);
                        testResult = true;
                    }
                    else
                    {
                        logger.LogActionAndResult("Verifying Last Boot Status is {0}", "Failed, Boot Status is {1}", BootStatus , generalLastBootStatus);
                        testResult = false;
                    }
                    // The detailed check runs only after the general check passed, so a failure
                    // there can never be turned into a pass.
                    if (string.IsNullOrEmpty(DetailedBootStatus) == false && testResult == true)    //Need to make sure aren't overwriting a failure in case one boot status isn't what it's expected to be
                    {
                        if (detailedLastBootStatus.ToString() == DetailedBootStatus)
                        {
                            logger.LogActionAndResult("Verifying Last Detailed Boot Status is {0}", "Succeeded, Detailed Boot Status was as expected", DetailedBootStatus);
                            testResult = true;
                        }
                        else
                        {
                            logger.LogActionAndResult("Verifying Last Detailed Boot Status is {0}", "Failed, Detailed Boot Status is {1}", DetailedBootStatus , detailedLastBootStatus);
                            testResult = false;
                        }
                    }


                    return testResult;
                }
            }
            catch (Exception ex)          // we may get some exceptions that are not within the AMT SDK (e.g. in AMTInstanceFactory)
            {
                // Connection or query errors are logged with their message and reported as a
                // failed block.
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }

        #endregion
    }
}

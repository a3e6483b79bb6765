/*
 * Reads the blanking screen enabling state and brings it to ExpectedValue. When the two differ, it
 * writes the expected value and reads it back, and Exec returns true only when the final read
 * matches.
 */
using Intel.Manageability;
using Intel.PeTS.TDK;
using System;
using Utils;
using Utils.ResultsLog;
using ConfigMe.DataStructure.Blocks;
using Amt;

namespace PIKVM
{
    [TestBlock(Name = "GetBlankingScreenEnablingState", Description = "Get Blanking Screen Enabling State.")]
    public class TBGetBlankingScreenEnablingState : ITestBlock
    {
        /// <summary>
        /// Holds the last value read from the device, not a setting. After Exec it shows the state
        /// as finally read.
        /// </summary>
        public bool BlankingScreenEnablingState { get; set; }

        public bool ExpectedValue { get; set; }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                using (IAMTInstance AMTInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    BlankingScreenEnablingState = AMTInstance.KVMSetup.GetBlankingScreenEnablingState();
                    logger.LogActionAndResult("Getting Blanking Screen Enabling state", BlankingScreenEnablingState ? "Blanking Screen is enabled" : "Blanking Screen is disabled");

                    // Only a mismatch triggers a write. For example, reading false with
                    // ExpectedValue true writes true, and if the re-read still gives false,
                    // execution falls through to return false.
                    if (BlankingScreenEnablingState == false && ExpectedValue == true)
                    {
                        AMTInstance.KVMSetup.SetBlankingScreenEnablingState(true);
                        // get new value 
                        BlankingScreenEnablingState = AMTInstance.KVMSetup.GetBlankingScreenEnablingState();
                        logger.LogActionAndResult("Setting Blanking Screen Enabling state to true in AMT", "Succeeded");
                    }
                    else if (ExpectedValue == false && BlankingScreenEnablingState == true)
                    {
                        AMTInstance.KVMSetup.SetBlankingScreenEnablingState(false);
                        // get new value 
                        BlankingScreenEnablingState = AMTInstance.KVMSetup.GetBlankingScreenEnablingState();
                        logger.LogActionAndResult("Setting Blanking Screen Enabling state to false in AMT", "Succeeded");
                    }
                      
                    if (BlankingScreenEnablingState == ExpectedValue)
                        return true;
                }
                
            }
            catch (Exception ex)
            {
                // The message asks for the RSB in the firmware image to be checked. It names
                // Enabled when ExpectedValue is true and Disabled otherwise.
                string expectedValue = "Enabled";
                if (!ExpectedValue ) { expectedValue = "Disabled"; }
                logger.LogActionAndResult("Failed", "error details: {0} Please make sure the RSB is {1} in the FW image.", ex.Message, expectedValue);
                return false;
            }
            // Reached when the value read after any write still differs from ExpectedValue.
            return false;
        }

    }
}

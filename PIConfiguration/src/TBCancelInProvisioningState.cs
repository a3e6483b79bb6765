/*
 * Moves the SUT from In-Provisioning back to Pre-Provisioning over the host HECI interface, but
 * only after a TBConfirmProvisioningState check reports the InProcess state. If the SUT is in any
 * other state, Exec logs this and returns true without doing anything. A non-SUCCESS status from
 * StopConfiguration, or any exception inside the try block, gives false.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using lanmeNia;
using Utils.MeInfo;

namespace PIConfiguration
{
    [TestBlock(Name = "CancelInProvisioningState", Description = "Cancel In-Provisioning state of the SUT")]
    class TBCancelInProvisioningState : ITestBlock
    {
            
        public bool Exec(ref IResultLogger logger)
        {
            
            // This check runs before the try block, so an exception thrown from it is not caught
            // here; its log entries go to the same logger.
            var status = new TBConfirmProvisioningState { ProvisioningState = ProvisioningState.InProcess.ToString() }.Exec(ref logger);
            try
            {
                logger.LogAction("Applying 'Pre-Provisioning' state to the SUT");
               
                 if (status) 
                {
                    // The returned structure's Status field is the only part examined.
                    var AMT_Settings = HeciHostIF.StopConfiguration();
                     
                    if (AMT_Settings.Status != AMTHIMessages.AMT_STATUS.SUCCESS)
                    {
                        logger.LogActionAndResult("Cancel activation", " failed.\n\r error code: " + AMT_Settings.Status.ToString() + "\n\r For more details about the error, you can refer to the AMT SDK API reference.");
                        return false;
                    }
                    
                    logger.LogResult("Success - The SUT moved to \'Pre-Provisioning state\'");
                    return true;
                }
                else
                    logger.LogResult("The SUT is not in \'In-Provisioning\' state, no further action taken");
                // A SUT that is not In-Provisioning still counts as success.
                return true;
            }
            catch (Exception ex)
            {
                logger.LogResult(String.Format("Failed to cancel In-Provisioning state. Error details: {0}.", ex.Message));
                return false;
            }
            
        }
        

    }
}

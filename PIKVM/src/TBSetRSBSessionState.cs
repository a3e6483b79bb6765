/*
 * Sets the blanking screen session to RSBState. It first makes sure the blanking screen enabling
 * state is true, then reads the current session state. It skips the request when the session is
 * already terminated and false is asked for, and any error is logged and gives false.
 */
using Intel.Manageability;
using Intel.Manageability.KVM;
using Intel.PeTS.TDK;
using System;
using Utils.ResultsLog;
using ConfigMe.DataStructure.Blocks;
using Amt;

namespace PIKVM
{
    [TestBlock(Name = "SetRSBSessionState", Description = "Set RSB session to enable or disable")]
    class TBSetRSBSessionState : ITestBlock
    {
        public bool RSBState { get; set; }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                using (IAMTInstance AMTInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    // RSB enableing state need to be enabled to set RSB session state
                    bool BlankingScreenEnablingState = AMTInstance.KVMSetup.GetBlankingScreenEnablingState();
                    logger.LogActionAndResult("Getting Blanking Screen Enabling state", BlankingScreenEnablingState.ToString());

                    // Turned on here and not restored afterwards, so the device is left with
                    // enabling set to true.
                    if (BlankingScreenEnablingState == false)
                    {
                        AMTInstance.KVMSetup.SetBlankingScreenEnablingState(true);
                        // get new value 
                        BlankingScreenEnablingState = AMTInstance.KVMSetup.GetBlankingScreenEnablingState();
                        logger.LogActionAndResult("Setting Blanking Screen Enabling state to true", "Succeeded");
                    }
                    #region
                    // if RSB is already terminated and the new state also terminate, no need to set the state
                    BlankingScreenState rsbState = ((IKVMAdmin)AMTInstance.KVMSetup).GetBlankingScreenState();
                    // Only this case is skipped; asking for true while a session already runs
                    // still calls SetBlankingScreenState.
                    if (rsbState == BlankingScreenState.Terminated && RSBState == false)
                    {
                        logger.LogActionAndResult("terminating Blanking Screen session", " Blanking Screen session already terminated");
                        return true;//test step pass 
                    }
                    #endregion


                    // set new state
                    ((IKVMAdmin)AMTInstance.KVMSetup).SetBlankingScreenState(RSBState, 3);
                    // Reached only if SetBlankingScreenState returned. A failed IKVMAdmin cast or
                    // a failed call goes to the catch instead.
                    logger.LogActionAndResult("Setting Blanking Screen state to {0}", "Succeeded", RSBState);
                }
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
            return true;
        }
    }



}

/*
 * Asks the AMT User Initiated Connection Service, over WS-Management, to move to RequestedState by
 * invoking its RequestStateChange method with the enum's integer value. A ReturnValue other than
 * "0" is turned into an exception so that every failure goes through one catch, which logs it and
 * makes Exec return false. The WS-Man connection is closed in finally whenever one was opened,
 * whether or not the call succeeded.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Intel.Management.Wsman;
using ConfigMe.DataStructure.Blocks;
using Amt;

namespace PICira
{
    [TestBlock(Name = "ChangeUserInterfaceState", Description = "Change User Interface State")]
    public class TBChangeUserInterfaceState : ITestBlock
    {
        public const string PT_STATUS_SUCCESS = "0";
        public UserInterfacesMode RequestedState { get; set; }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            IWsmanConnection wsmanIntel = null;
            try
            {
                wsmanIntel = ConfigMeBlock.GetWsmanConnection(null, false);
                IManagedReference managedRef = wsmanIntel.NewReference(CimClassesUtils.GetQueryString(
                "AMT_UserInitiatedConnectionService", "Name='Intel(r) AMT User Initiated Connection Service'"));
                IManagedInstance managedInstanceInput = managedRef.CreateMethodInput("RequestStateChange");

                // The enum is cast to int and sent as decimal text, not as its member name.
                managedInstanceInput.AddProperty("RequestedState", ((int)RequestedState).ToString());
                logger.LogAction("Trying to change user interface state to {0}", RequestedState);
                if (!(managedRef.InvokeMethod(managedInstanceInput).GetProperty("ReturnValue").ToString().Equals(PT_STATUS_SUCCESS)))
                {
                    throw new Exception(string.Format("Cannot change user interface state to {0} ", RequestedState));
                }
                logger.LogResult("Succeeded, User Interface state was moved to {0}", RequestedState);
                return true;
            }
            catch (Exception ex)
            {
                // If an action line is still waiting for its result, because the failure came
                // after LogAction, only the result is written; otherwise a full action and result
                // pair is logged.
                if (logger.WaitingAction)
                {
                    logger.LogResult("Failed. Error details: {0}", ex.Message);
                }
                else
                {
                    logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                }
                return false;
            }
            finally
            {
                if (wsmanIntel != null)
                {
                    wsmanIntel.Close();
                }
            }
        }
    }
}

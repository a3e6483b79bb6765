/*
 * Removes every remote-access trigger from the AMT device and closes the remote-access connection,
 * but only when at least one trigger exists. getAvailableTriggers opens its own AMT instance to
 * count the triggers and disposes it; Exec then opens a second instance for the removal. Both the
 * nothing-to-remove case and the removal case return true; only an exception, including one raised
 * while counting, returns false.
 */
using System;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Intel.Manageability.RemoteAccess;
using Intel.Manageability;
using ConfigMe.DataStructure.Entiteis;
using Amt;

namespace PICira
{
    [TestBlock(Name = "RemoveRemoteAccess", Description = "Remove all Remote Access Policies on the SUT via Intel® AMT, to clean up.")]
    public class TBRemoveRemoteAccess : ITestBlock
    {
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        /// <summary>
        /// True when GetAllTriggersDetails returns a non-empty collection; Exec calls it inside its
        /// try, so errors here are caught there.
        /// </summary>
        public bool getAvailableTriggers()
        {
            using (IAMTInstance instance = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
            {
                if (instance.RemoteAccess.GetAllTriggersDetails().Count == 0)
                    return false;
                else
                    return true;
            }
        }
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                if (getAvailableTriggers())
                {
                    using (IAMTInstance instance = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                    {
                        // A throw from either call skips the success log and goes to the catch.
                        instance.RemoteAccess.RemoveAllTriggers();
                        instance.RemoteAccess.CloseRemoteAccessConnection();

                        logger.LogActionAndResult("Checking Remote Access Policies on the SUT to be removed", "Succeeded. All Remote Access Policies have been removed");
                    }
                    return true;
                }
                else
                {
                    logger.LogActionAndResult("Checking Remote Access Policies on the SUT to be removed", "Succeeded. No Remote Access Policies to remove");
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }
    }
}

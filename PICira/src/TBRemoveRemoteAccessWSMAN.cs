using System;
using System.Collections.Generic;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Intel.Manageability.RemoteAccess;
using Intel.Manageability;
using ConfigMe.DataStructure.Entiteis;
using ConfigMe.DataStructure.Blocks;
using Amt;
using log4net;
using System.Linq;
using Intel.Manageability.Exceptions;
using Intel.Management.Wsman;

namespace PICira
{
    /// <summary>
    /// Same cleanup as RemoveRemoteAccess, but the existence check reads triggers over raw
    /// WS-Management.
    /// </summary>
    [TestBlock(Name = "RemoveRemoteAccessWSMAN", Description = "Remove all Remote Access Policies on the SUT via WSMAN, to clean up.")]
    public class TBRemoveRemoteAccessWSMAN : ITestBlock
        {
        private static readonly ILog _logger = LogManager.GetLogger(typeof(TBRemoveRemoteAccessWSMAN));

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        /// <summary>
        /// True when at least one trigger with an associated MPS is found.
        /// </summary>
        public bool getAvailableTriggers()
        {
            if (GettAllTriggerDetailsWSMAN().Count == 0)
                    return false;
                else
                    return true;
           
        }
        public bool Exec(ref IResultLogger logger)
        {
            try
            {

                if (getAvailableTriggers())
                {

                    // Dispose is called only on the success path; an exception from the two calls
                    // leaves the instance to the catch.
                    IAMTInstance instance = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx());
                        instance.RemoteAccess.RemoveAllTriggers();
                        instance.RemoteAccess.CloseRemoteAccessConnection();
                        instance.Dispose();

                        logger.LogActionAndResult("Checking Remote Access Policies on the SUT to be removed", "Succeeded. All Remote Access Policies have been removed");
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

        /// <summary>
        /// Rebuilds the trigger list from AMT_RemoteAccessPolicyAppliesToMPS bindings, grouping MPS
        /// addresses by trigger index.
        /// </summary>
        internal List<Trigger> GettAllTriggerDetailsWSMAN()
        {
            // Get AMT Wsman connection
            string amtIP = ConfigMeEntity?.MeBlock?.Networks?.Default?.Address;
            // Connects to the configured default ME address; a null address is passed through
            // unchanged to the helper.
            IWsmanConnection wsmanConnection = ConfigMeEntity.MeBlock.GetWsmanConnection(amtIP, false);

            // Read:
            // In the following array the triggers index equals to the enumeration order.
            PrimaryTriggerDetails[] primaryTiggerDetailsArr = new PrimaryTriggerDetails[3];

            // Opened the list the slots per trigger
            List<Trigger> allActivatedTriggers = new List<Trigger>();

            // Get the array of AMT_RemoteAccessPolicyAppliesToMPS (bindings) instances
            IManagedReference RemotePolicyToMpsBinding = wsmanConnection.NewReference("AMT_RemoteAccessPolicyAppliesToMPS");

            try
            {
                // enumerate all AMT_RemoteAccessPolicyAppliesToMPS instances (enumeration result: PolicySet.Trigger per MacagedElement(which is MPS))
                foreach (IWsmanItem wsmanItemAppliesToMPS in RemotePolicyToMpsBinding.Enumerate("http://schemas.dmtf.org/wbem/wsman/1/wsman/SelectorFilter"))
                {
                    /* Get parameters exposed by binding class. For each binding instance there are two properties:
                     * 1) PolicySet which points to a policySet (which includes the trigger occurs when the policy is executed).
                     * 2) ManagedElement which points to a ManagedSystemElement representing the MPS server).
                     */

                    IManagedInstance RemoteAccessPolicyRuleInstance = wsmanItemAppliesToMPS.Object.GetProperty("PolicySet").Ref.Get();
                    IManagedInstance MPSInstance = wsmanItemAppliesToMPS.Object.GetProperty("ManagedElement").Ref.Get();

                    // Get the trigger index from policySetAppliesToPolicyRule object
                    ushort triggerIndex = Convert.ToUInt16(RemoteAccessPolicyRuleInstance.GetProperty("Trigger").ToString());
                    // The first binding for an index stores the policy rule and starts its address
                    // list; later bindings only add addresses. So address order follows
                    // enumeration order.
                    if (primaryTiggerDetailsArr[triggerIndex].remoteAccessPolicyRuleInstance == null)
                    {
                        // PrimaryTriggerDetails is used as a value in the array, so fields are
                        // assigned directly on the array element.
                        primaryTiggerDetailsArr[triggerIndex].remoteAccessPolicyRuleInstance = RemoteAccessPolicyRuleInstance;
                        primaryTiggerDetailsArr[triggerIndex].MPSsAddress = new List<string>();
                        primaryTiggerDetailsArr[triggerIndex].MPSsAddress.Add(MPSInstance.GetProperty("AccessInfo").ToString());
                    }
                    else
                    {
                        primaryTiggerDetailsArr[triggerIndex].MPSsAddress.Add(MPSInstance.GetProperty("AccessInfo").ToString());
                    }
                }

                // Finished to run over all AMT_RemoteAccessPolicyAppliesToMPS instances
                // For each trigger, get the trigger from the identifier object (AMT_RemoteAccessPolicyRule)
                // and build the relevant trigger type. In case the trigger is not applicable (has no MPS associated),
                // no trigger object is issued
                for (int i = 0; i < 3; i++)
                {
                    // Indexes with no bindings stay empty and produce no trigger.
                    if (primaryTiggerDetailsArr[i].remoteAccessPolicyRuleInstance != null)
                    {
                        Trigger trigger = GetTriggerWSMAN(primaryTiggerDetailsArr[i].remoteAccessPolicyRuleInstance, primaryTiggerDetailsArr[i].MPSsAddress);
                        // A null result means that rule could not be turned into a trigger, so it
                        // is left out rather than failing the whole read.
                        if (trigger != null)
                        {
                            allActivatedTriggers.Add(trigger);
                        }
                    }
                }

            }
            catch (WsmanUnreachableException wue)
            {
                // Every failure is wrapped and rethrown, so the caller's catch logs the step as
                // failed.
                throw new Exception("Failed to update the MPS parameters, UpdateMPS", wue);
            }
            catch (RemoteAccessManageabiltyException ramex)    // Handles unlikely situations.
            {
                throw new Exception("Failed to get triggers collection", ramex);
            }
            catch (Exception ex)                               // Handles critical error.
            {
                throw new Exception("Failed to get triggers collection", ex);
            }
            finally
            {
                // Close wsmanConnection
                wsmanConnection.Close();
            }

            // An empty list means no bindings were found.
            return allActivatedTriggers;
        }


        /// <summary>
        /// Builds a trigger (specific trigger type like user initiated, alert, periodic)
        ///  based on the policy rule which invokes this trigger.
        /// </summary>
        /// <param name="remoteAccessPolicyRuleInstance">Instance of Remote Access Policy Rule</param>
        /// <param name="MPSsAddress">List of MPS addresses</param>
        /// <returns>Trigger object on success, null on failure</returns>
        private Trigger GetTriggerWSMAN(IManagedInstance remoteAccessPolicyRuleInstance, List<string> MPSsAddress)
        {
            // Get AMT Wsman connection
            string amtIP = ConfigMeEntity?.MeBlock?.Networks?.Default?.Address;
            // Each call opens and closes its own connection, so one is opened per trigger.
            IWsmanConnection wsmanConnection = ConfigMeEntity.MeBlock.GetWsmanConnection(amtIP, false);

            // Get instance user initiated admin process policy rule instance
            IManagedReference documentRef = wsmanConnection.NewReference("SELECT * FROM AMT_UserInitiatedConnectionService WHERE Name='Intel(r) AMT User Initiated Connection Service'");
            Trigger trigger = null;

            try
            {
                string policyRuleName = remoteAccessPolicyRuleInstance.GetProperty("PolicyRuleName").ToString();
                // Rule names other than these three leave the trigger null.
                switch (policyRuleName)
                {
                    case "User Initiated":         // User Initiated
                        IManagedInstance amTUIServiceInstance = documentRef.Get();

                        // TunnelLifeTime is divided by 60 with integer division, e.g. 150 becomes
                        // 2. The permission comes from the service's EnabledState, not from the
                        // rule.
                        trigger = new UserInitiatedTrigger(Convert.ToUInt32(remoteAccessPolicyRuleInstance.GetProperty("TunnelLifeTime").ToString()) / 60, GetUserInitiatedPermissions(amTUIServiceInstance.GetProperty("EnabledState").ToString()));
                        break;
                    case "Alert":                 // Alert
                        trigger = new AlertTrigger(Convert.ToUInt32(remoteAccessPolicyRuleInstance.GetProperty("TunnelLifeTime").ToString()) / 60);
                        break;
                    case "Periodic":              // Periodic
                        string extendedData = remoteAccessPolicyRuleInstance.GetProperty("ExtendedData").ToString();
                        // Exactly 8 decoded bytes means an interval schedule; any other length is
                        // read as a daily schedule.
                        if (8 == Convert.FromBase64String(extendedData).Length)
                        {
                            trigger = new PeriodicTrigger(Convert.ToUInt32(remoteAccessPolicyRuleInstance.GetProperty("TunnelLifeTime").ToString()) / 60, ConvertFromBase64ToTimeSpan(extendedData));
                        }
                        else
                        {
                            trigger = new PeriodicTrigger(Convert.ToUInt32(remoteAccessPolicyRuleInstance.GetProperty("TunnelLifeTime").ToString()) / 60, ConvertFromBase64ToDailyInterval(extendedData));
                        }
                        break;
                }

                // Update the MPS addresses
                if (trigger != null)
                {
                    // The primary address is always taken; the second slot is null when only one
                    // MPS is bound.
                    trigger.MPServersAddress[0] = MPSsAddress[0];
                    trigger.MPServersAddress[1] = (MPSsAddress.Count > 1) ? MPSsAddress[1] : null;
                }
            }
            catch (Exception ex)
            {
                // Errors such as malformed extended data are only logged, and null is returned so
                // the caller skips this trigger.
                _logger.Error(ex.Message);
            }
            finally
            {
                // Close wsmanConnection
                wsmanConnection.Close();
            }

            return trigger;
        }

        /// <summary>
        /// Maps the four listed EnabledState strings; any other value falls back to
        /// UserNotificationNotAllowed.
        /// </summary>
        private static UserInitiatedPermission GetUserInitiatedPermissions(string enabledState)
        {
            switch (enabledState)
            {
                case "32768":

                    return UserInitiatedPermission.UserNotificationNotAllowed;
                case "32769":

                    return UserInitiatedPermission.KvmKeepAliveNotAllowed;
                case "32770":

                    return UserInitiatedPermission.RequireNotificationAlways;
                case "32771":

                    return UserInitiatedPermission.RequireConsentAlways;
                default:

                    return (UserInitiatedPermission.UserNotificationNotAllowed);
            }

        }


        /// <summary>
        /// Converts from base64 to Daily interval of time.
        /// </summary>
        /// <param name="extendedData">Represents a base64 value</param>
        /// <returns>An interval of time.</returns>
        private static DailyInterval ConvertFromBase64ToDailyInterval(string extendedData)
        {
            /*Extended data field is a base 64 string format.
            * This data structure defines the execution control for each execution.
            * The values are defined in seconds, each with 4 bytes representation (in counter endianness).
            * The second value is the start time of the daily run and the third is the length of each run.
            */


            byte[] bytes = Convert.FromBase64String(extendedData);
            // Reused for every value; it is fully overwritten before each conversion.
            byte[] tempArr = new byte[4];
            uint[] timeArr = new uint[3];

            int index = 0;
            // Reads three consecutive 4-byte values, so the data must hold at least 12 bytes or
            // indexing throws.
            for (int j = 0; j < 3; j++)
            {
                int i = 0;
                for (int l = index + 4; index < l; index++)
                {
                    tempArr[i++] = bytes[index];
                }
                // Reversing before BitConverter reads the bytes most-significant first on
                // little-endian hosts, e.g. 00 00 0e 10 gives 3600.
                Array.Reverse(tempArr);
                timeArr[j] = BitConverter.ToUInt32(tempArr, 0);
            }
            // The first value is read only to move past it.
            return new DailyInterval(timeArr[1], timeArr[2]);
        }

        /// <summary>
        /// Converts from base64 to a time span.
        /// </summary>
        /// <param name="extendedData">Represents a base64 value</param>
        /// <returns>An interval of time.</returns>
        private static TimeSpan ConvertFromBase64ToTimeSpan(string extendedData)
        {
            /*extended data field is a base 64 string format.
            * This data structure defines the execution control for each execution.
            * Both values are defined in seconds.
            * For example, the interval schedule trigger executes once every 60 minutes. 
            * The format of the returned structure is in binary (hex) format (in counter endianness):
            * For interval description (8 bytes) there are two values, each with 4 bytes representation.
            * - Value 1 will be use as a relation to other runs. 'interval creation' will always be 0
            * - 60 minutes => 3600 seconds => 0e 10 00 00.
            * As a result the structure holds the following values: 00 00 00 00 0e 10 00 00 */
            byte[] bytes = Convert.FromBase64String(extendedData);
            byte[] tempArr = new byte[4];
            uint[] timeArr = new uint[2];

            // in this specific case the first 4 bytes represents the start time of the periodic run
            // the next bytes (4-8) represents the length of each periodic run
            int index = 0;
            // Reads two 4-byte values from the 8 checked bytes.
            for (int j = 0; j < 2; j++)
            {
                int i = 0;
                for (int l = index + 4; index < l; index++)
                {
                    tempArr[i++] = bytes[index];
                }
                // Bytes are reversed in the same way as the daily case, so 00 00 0e 10 yields
                // 3600.
                Array.Reverse(tempArr);
                timeArr[j] = BitConverter.ToUInt32(tempArr, 0);
            }
            // Only the second value is used, as seconds, e.g. 3600 gives a one-hour span.
            return new TimeSpan(0, 0, (int)timeArr[1]);
        }
    }
}

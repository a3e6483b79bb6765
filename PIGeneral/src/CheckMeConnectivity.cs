/*
 * Checks that a system-under-test record is usable before any manageability work, then shows that
 * the engine is reachable by reading its SKU. Exec runs a fixed chain of checks. The injected
 * ConfigMeEntity must be present, and its default network address must parse as a host name. A
 * digest-authenticated default user must have a password of at least eight characters. Last, a
 * connection built from the record must return the SKU. Checks run from the cheapest to the only
 * network step, and each failure throws with a user hint instead of returning false, so the caller
 * sees only the first check that fails.
 */
using System;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using System.ComponentModel;
using ConfigMe.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using Utils.ResultsLog;
using Utils.Exceptions;
using Amt;
using Utils;
using ConfigCore.DataStructure;

namespace PIGeneral
{
    [TestBlock(Name = "CheckMeConnectivity", Description = "Check ME IP,ME password,authentication type, and SKU version")]
    public class CheckMeConnectivity : ITestBlock
    {

        /// <summary>
        /// Set by the framework through the ConfigMember attribute before Exec runs; a null value
        /// ends Exec at the first check.
        /// </summary>
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        const string InvalidIpFqdn = "Check IP / Host Name of the machine, try to ping the machine and see if it responds";
        const string MissingSut = "There is a problem in you SUT file. Please create a new SUT";
        public static bool ValidateHostName(string hostName)
        {
            if (Uri.CheckHostName(hostName) == UriHostNameType.Unknown)
                return false;

            return true;
        }

        const string MePasswordToShort = "Please consult the User Guild regarding ME authentication and password length and complexity";
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Checking the SUT record", "");
            if (ConfigMeEntity == null)
            {
                logger.LogResult("Failed to retrieve the SUT record");
                throw new Exception("No available SUT exists").AddMessage(MissingSut);
            }
            logger.LogResult("Working on SUT: {0}", ConfigMeEntity.UniqueName);

            // A missing network block gives null here, which CheckHostName classifies as Unknown,
            // so the host-name check below fails instead of throwing on a null reference.
            string meIpAddress = ConfigMeEntity?.MeBlock?.Networks?.Default?.Address;
            string mePassword = ConfigMeEntity.MeBlock.MeUsers.DefaultUser.Password;

            logger.LogAction($"Checking the SUT IP / FQDN validity: {meIpAddress} ");
            if (!ValidateHostName(meIpAddress))
            {
                logger.LogResult("Invalid ME IP address: " + meIpAddress);
                throw new Exception($"Invalid IP address or FQDN: {meIpAddress}").AddMessage(InvalidIpFqdn);
            }
            logger.LogResult("Valid");


            logger.LogAction("Checking for ME Authentication exceptions");
            // The length rule applies only to digest users: a 7-character password fails here
            // under DIGEST, while the same password passes under any other authentication type.
            if (ConfigMeEntity.MeBlock.MeUsers.DefaultUser.Authentication == UserInfo.AuthenticationType.DIGEST && mePassword.Length < 8)
            {
                logger.LogResult("Password is too short for Digest Authentication: {0} characters", mePassword.Length);
                throw new Exception($"The ME password is too short: {mePassword.Length} characters").AddMessage(MePasswordToShort);
            }
            logger.LogResult($"Password length is valid");

            HLAPI.GeneralInfo.SKU skuVal;
            logger.LogAction("Trying to get the machine's SKU version");

            try
            {
                // The connection is built from the record and disposed right after the single SKU
                // read, so no session outlives this block.
                using (Intel.Manageability.IAMTInstance amt = Intel.Manageability.AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                {
                    skuVal = amt.GeneralInfo.GetSkuVersion();
                }
            }
            catch (Exception e)
            {
                // Any connection or read failure, such as wrong credentials or an unprovisioned
                // target, is rethrown as one exception that keeps the original message text and
                // adds security and connectivity hints.
                string exceptionMessage = e.Message;
                logger.LogResult("Failed");
                throw new Exception("Failed while connecting to ME. " + exceptionMessage + 
                                   "\n\rSecurity problem:         This could be a case of invalid credentials for the ME." +
                                   "\n\rConnectivity problem:     The SUT may not be provisioned, the ME IP/FQDN is not consistent with the SUT OS, or this is not a Intel(R) vPro platform." +
                                   "\n\rPlease consult the user guild for further information.");
            }
            // Reached only when the SKU read succeeded, so skuVal is always assigned here.
            logger.LogResult($"Success: the SKU version is {skuVal}");
            return true;
        }
    }
}

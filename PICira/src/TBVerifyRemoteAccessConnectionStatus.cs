/*
 * Test block that connects to the ME through the loopback address, reads the remote access
 * connection status, and compares its string form with the expected ConnectionStatus. The block
 * passes on a match; a mismatch or any exception is logged and returns false.
 */
using Amt;
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Management;
using Intel.PeTS.TDK;
using System;
using System.Net;
using Utils.ResultsLog;

namespace PICira
{
    [TestBlock(Name = "VerifyRemoteAccessConnectionStatus", Description = "Verify remote access connection status")]
    class TBVerifyRemoteAccessConnectionStatus:ITestBlock
    {
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public string ConnectionStatus { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            // Connection errors and a null ConfigMeEntity both end up in the catch below.
            try
            {
                // The loopback address is passed as the connection target, so the ME is reached
                // locally rather than over the network.
                using (IAMTInstance instance = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx(IPAddress.Loopback.ToString())))
                {
                    string status = instance.RemoteAccess.Local.GetRemoteAccessConnectionSettings().ConnectionStatus.ToString();

                    logger.LogActionAndResult("Getting remote access connection status", "Succeeded");

                    // This is an exact, case-sensitive string comparison, so ConnectionStatus must
                    // spell the enum member's name exactly.
                    if (ConnectionStatus == status)
                    {
                        // {0} is the expected status and {1} is the one read from the ME.
                        logger.LogActionAndResult("Verifying remote access connection status is '{0}'", "Succeeded,  remote access connection status is '{1}' as expected", ConnectionStatus, status);
                    }
                    else
                    {
                        logger.LogActionAndResult("Verifying remote access connection status is '{0}'", "Failed,  remote access connection status is '{1}' while the expected is '{0}'", ConnectionStatus, status);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }
    }
}

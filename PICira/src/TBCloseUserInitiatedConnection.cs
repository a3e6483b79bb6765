/*
 * Closes the user-initiated remote-access connection through the AMT local interface, connecting
 * to the ME on the loopback address rather than a remote one. The AMT instance is disposed by the
 * using block, and any exception is logged and reported as false.
 */
using System;
using System.Net;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Intel.Manageability.RemoteAccess;
using Intel.Manageability;
using ConfigMe.DataStructure.Entiteis;
using Amt;

namespace PICira
{
    [TestBlock(Name = "CloseUserInitiatedConnection", Description = "Close remote access user initiated connection")]
    class TBCloseUserInitiatedConnection : ITestBlock
    {
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // The connection targets IPAddress.Loopback, so this block reaches the ME of the
                // machine it runs on.
                using (IAMTInstance instance = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx(IPAddress.Loopback.ToString(), false)))
                {
                    instance.RemoteAccess.Local.CloseUserInitiatedConnection();
                    logger.LogActionAndResult("Closing user initiated connection","Succeeded");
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

/*
 * Opens the user-initiated remote-access connection through the AMT local interface, using a
 * connection to the ME on the loopback address. The AMT instance is disposed by the using block
 * after the call, and any exception is logged and turns into a false result.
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
    [TestBlock(Name = "OpenUserInitiatedConnection", Description = "Open remote access user initiated connection")]
    class TBOpenUserInitiatedConnection : ITestBlock
    {
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                using (IAMTInstance instance = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx(IPAddress.Loopback.ToString(), false)))
                {
                    instance.RemoteAccess.Local.OpenUserInitiatedConnection();
                    // Logged only when OpenUserInitiatedConnection returns without throwing.
                    logger.LogActionAndResult("Opening user initiated connection","Succeeded");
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

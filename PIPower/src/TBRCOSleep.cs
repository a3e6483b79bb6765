/*
 * Sends a remote sleep request to the system under test through the management interface and
 * reports success or failure.
 */
using System;
using System.ServiceProcess;
using Amt;
using ConfigMe.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Utils;
using Utils.RegistryHandler;
using Utils.ResultsLog;
using Intel.Manageability;

namespace PIPower
{
    [TestBlock(Name = "RCOSleep", Description = "Send Remote Control Command to Sleep the SUT")]
    public class TBRCOSleep : ITestBlock
    {
        #region Externals

        #region Memebers
        [ConfigMember()]
        public MeBlock ConfigMeBlock { get; set; }

        #endregion

        #region Exec
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // using disposes the instance after Sleep, including when Sleep throws.
                using (var amtInstance = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    amtInstance.Power.Sleep();
                    logger.LogActionAndResult("Sending Remote Control - Sleep", "Succeeded");
                }
                // True means the Sleep call returned without an exception; the system's later
                // state is not checked here.
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions from connecting or from sending the request are logged and mapped to
                // false.
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }


        #endregion
        #endregion
    }
}

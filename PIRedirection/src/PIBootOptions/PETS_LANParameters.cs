/*
 * Two test blocks make sure a redirection interface is enabled on the ME that the configured
 * entity describes: IDER in one block and SOL in the other. Each block takes the pooled AMT
 * instance and enables the interface if it does not read as enabled. It then logs the interface as
 * enabled and returns true. Any exception is logged by its message and gives false.
 */
using PIPower;
using System;



using Intel.PeTS.TDK;
using Utils;
using Utils.Configuration;
using Utils.Exceptions;
using Utils.ResultsLog;
using ConfigMe.DataStructure.Entiteis;


namespace PIBootOptions
{
    [TestBlock(Name = "CheckIDERInterfaceState", Description = "Check IDER interface state")]
    class TBCheckIDERInterfaceState : StoppableTB, ITestBlock
    {

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                var amt = PIRedirection.AmtPool.GetInstance(ConfigMeEntity.MeBlock);
                logger.LogActionAndResult("Creating AMT instance", "Succeeded");
                // Any reading other than true triggers the enable call, so an interface that
                // reports disabled is switched on before the log line claims it is enabled.
                if (amt.RedirectionIDER.GetInterfaceState() != true)
                {
                    amt.RedirectionIDER.SetInterfaceState(true);
                }
                logger.LogActionAndResult("Checking IDER interface state", "IDER interface is enabled");
                // The state is set to enabled once more, so this block always leaves IDER enabled
                // on success.
                amt.RedirectionIDER.SetInterfaceState(true);
                return true;
            }
            catch (Exception ex)
            {
                // Failures in getting the instance or in either interface call land here and are
                // returned as false rather than thrown.
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }
    }

    [TestBlock(Name = "CheckSOLInterfaceState", Description = "Check SOL interface state")]
    class TBCheckSOLInterfaceState : StoppableTB, ITestBlock
    {

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                var amt = PIRedirection.AmtPool.GetInstance(ConfigMeEntity.MeBlock);
                logger.LogActionAndResult("Creating AMT instance", "Succeeded");
                if (amt.RedirectionSOL.GetInterfaceState() != true)
                {
                    amt.RedirectionSOL.SetInterfaceState(true);
                }
                logger.LogActionAndResult("Checking SOL interface state", "SOL interface is enabled");
                // As in the IDER block, the interface is enabled a second time, so a successful
                // run leaves SOL enabled.
                amt.RedirectionSOL.SetInterfaceState(true);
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

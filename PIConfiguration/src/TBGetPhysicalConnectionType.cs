/*
 * Connects to the SUT's default address, reads the AMT_EthernetPortSettings instance and parses
 * its PhysicalConnectionType property into the PhysicalConnectionType enum. The parsed name is
 * stored in PhysicalConnType. Each stage is logged as an action followed by its result, so an
 * exception leaves the failing stage's action open for the catch block to complete. Only an
 * exception makes the step return false.
 */
using System;
using ConfigMe.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using log4net;
using Amt;
using Utils;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Info;

namespace PIConfiguration
{
    [TestBlock(Name = "GetPhysicalConnectionType", Description = "Get Physical Connection Type")]
    internal class TBGetPhysicalConnectionType : ITestBlock
    {
        public string PhysicalConnType { get; set; }

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            // This starts as null so the finally block closes only a connection that was actually
            // opened.
            IWsmanConnection wsmanConnection = null;

            try
            {
                logger.LogAction("wsman connect");
                wsmanConnection = ConfigMeBlock.GetWsmanConnection(ConfigMeBlock?.Networks?.Default?.Address, false);
                logger.LogResult("wsman conn succeeded");
                logger.LogAction("apply query");
                var queryRes = wsmanConnection.NewReference(CimClassesUtils.GetQueryString("AMT_EthernetPortSettings", "InstanceID='Intel(r) AMT Ethernet Port Settings 0'"));
                logger.LogResult("apply query succeeded");
                logger.LogAction("apply Get");
                IManagedInstance amtItem = queryRes.Get();
                logger.LogResult("apply Get succeeded");
                logger.LogAction("Getting PhysicalConnType");

                PhysicalConnectionType pConntypeSup;
                // When parsing fails, PhysicalConnType is left unchanged and the step still
                // returns true; only the log shows the failure.
                if (Enum.TryParse(amtItem.GetProperty("PhysicalConnectionType").ToString(), out pConntypeSup))
                {
                    PhysicalConnType = pConntypeSup.ToString();
                    logger.LogResult("Get PhysicalConnType succeeded " + pConntypeSup.ToString());
                }
                else
                    logger.LogResult("Get PhysicalConnType Failed");
            }
            catch (Exception ex)
            {
                // The exception message closes the stage action that was open when it was thrown.
                if (logger.WaitingAction)
                    logger.LogResult(ex.Message);
                else
                    logger.LogActionAndResult("Failed . Error Details", ex.Message);
                return false;
            }
            finally
            {
                if (wsmanConnection != null)
                    wsmanConnection.Close();
            }

            return true;
        }
    }
}

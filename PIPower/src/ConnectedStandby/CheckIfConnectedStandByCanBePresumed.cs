/*
 * Decides whether the SUT can be presumed to be in connected standby. It first runs the S0 check
 * block, and only if the machine is in S0 does it ping the configured default host address. The
 * step passes only when the machine is in S0 and the ping gets no reply. Being out of S0,
 * answering the ping, or any exception all make it return false.
 */
using System;

using Intel.PeTS.TDK;


using log4net;

using Utils;
using Utils.ResultsLog;
using Power;
using Utils.Exceptions;
using ConfigCore.DataStructure.Entiteis;

namespace PIPower.ConnectedStandby
{
    [TestBlock(Name = "CheckIfConnectedStandByCanBePresumed", Description = "Check if machine is in S0 and no connectivity- presumed to be in connected standby")]
    class CheckIfConnectedStandByCanBePresumed : StoppableTB, ITestBlock
    {
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        private static readonly ILog DebugLog = LogManager.GetLogger(typeof(CheckIfConnectedStandByCanBePresumed));

        #region Properties        

        public int Timeout { get; set; }

        public int PollingInterval { get; set; }

        #endregion

        #region ITestBlockMembers


        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // Hands the power-state query to the S0 check block and passes it this step's
                // logger.
                TBCheckS0 checkS0Block = new TBCheckS0();                
                bool isS0 = checkS0Block.Exec(ref logger);

                logger.LogAction("Get the machine power state");
                if (!isS0)
                {
                    logger.LogResult(string.Format("Machine is NOT in S0. Machine cannot be in connected standby"));
                    return false;
                }
                else
                {
                    logger.LogResult(("Machine is in S0 as expected"));
                    logger.LogAction("Checking the network connectivity after the SUT entered the connected standby state");


                    // Starting from an empty string means a missing Default network still leaves a
                    // non-null address to pass to the ping.
                    string ipAddress = string.Empty;                
                    // Only Default is null-checked; ConfigSystemEntity, SystemBlock, OsData and
                    // HostNetworks are dereferenced directly, so a null among them throws into the
                    // catch below.
                    var defaultNetworksConfig = this.ConfigSystemEntity.SystemBlock.OsData.HostNetworks.Default;
                    if (defaultNetworksConfig != null)
                    {
                        ipAddress = defaultNetworksConfig.Address;
                    }

                    if (Pinger.SendPing(ipAddress))
                    {
                        // A ping reply is logged as a failure and fails the step.
                        logger.LogResult("Failed: Machine is responding to network connections while it should not.");
                        return false;
                    }
                    else
                    {
                        logger.LogResult("Success. Machine is not responding to network connections as expected.");
                    }

                    // Reached only when the ping got no reply.
                    return true;
                }
                
            }

            catch (Exception ex)
            {
                // Any exception is reported to both the debug log and the result logger, and the
                // step then returns false.
                ex.ReportUserAndDebugLog(DebugLog, logger, ex.Message);
                return false;
            }
        }

        #endregion
    }
}

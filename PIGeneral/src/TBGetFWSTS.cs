/*
 * Reads the firmware status text from the SUT through the PETS remote service and logs it as the
 * block result. GetFirmwareStatus first requires the configured entity to be exactly a MeEntity
 * and the platform to be in S0. It then pings the SUT's host network address and, once it answers,
 * asks the IMeInfo proxy to refresh its firmware version and platform ID before reading
 * FirmwareStatus. Attempts repeat every 100 ms for up to 30 seconds or until an abort is
 * requested.
 */
using Intel.PeTS.TDK;
using log4net;
using System;
using System.Linq;
using Utils;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "GetFWSTS", Description = "Get all FWSTS from SUT.")]
    public class TBGetFWSTS : StoppableTB, ITestBlock
    {
        private static ILog _logger = LogManager.GetLogger(typeof(TBGetFWSTS));

        private const int Timeout = 30000; //ms
        private const int retryTimeout = 100; //ms
        private const string errMessage = "FWSTS information could not be collected.";

        public bool UseWirelessAddress { get; set; }

        [ConfigMember]
        public ConfigCore.DataStructure.Entiteis.SystemEntity ConfigEntity { get; set; }

        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            return GetFirmwareStatus(ref logger, ConfigEntity, this.UseWirelessAddress);
        }

        /// <summary>
        /// Get Firmware Status
        /// </summary>
        /// <param name="logger">The result logger</param>  
        /// <returns>true if action succeeded</returns>
        private bool GetFirmwareStatus(ref IResultLogger logger, ConfigCore.DataStructure.Entiteis.SystemEntity configEntity, bool useWirelessAddress)
        {
            // GetType equality rejects subclasses of MeEntity as well as other entity types.
            if (configEntity.GetType() != typeof(ConfigMe.DataStructure.Entiteis.MeEntity))
            {
                logger.LogActionAndResult("Failure occured", "Wrong entity type");
                return false;
            }

            if (Power.PetsPowerProvider.CurrentProvider.GetSystemState() != PowerDataStructure.SystemState.S0)
            {
                logger.LogActionAndResult("Failure occured", "System is not in S0");
                return false;
            }
            // Stays empty when no default host network is configured; the ping target is then an
            // empty address.
            string securityAddress = string.Empty;
            try
            {
                string firmwareStatus = "";
                DateTime startTime = DateTime.Now;
                TimeSpan diff = DateTime.Now - startTime;
                logger.LogAction("FWSTS Info");

                var defaultNetworkDetails = configEntity.SystemBlock.OsData.HostNetworks.Default;
                if (defaultNetworkDetails != null)
                {
                    // Writes the wireless address into the default network object itself, so the
                    // configuration object keeps the wireless address after this block returns.
                    if (useWirelessAddress)                    
                        defaultNetworkDetails.Address = configEntity.SystemBlock.OsData.HostNetworks.Wireless.Address;
                    
                    securityAddress = defaultNetworkDetails.Address;
                }

                while (diff.TotalMilliseconds <= Timeout && !AbortPending)
                {

                    if (Pinger.SendPing(securityAddress, Pinger.PingDestination.SystemUnderTest))
                    {
                        // Errors from the remote call are only written to the log4net log, so a
                        // failed call leads to another attempt.
                        try
                        {
                            new RemoteUtils.PETSServicesClient(configEntity).Using<Utils.MeInfo.IMeInfo>(proxy =>
                            {
                                proxy.UpdateFirmwareVersion(RemoteUtils.RemoteSutInformation.GetFwVersionByPlatformVersion(configEntity.SystemBlock.PlatformData.Platform));
                                proxy.UpdatePlatformID(configEntity.SystemBlock.PlatformData.PlatformID);

                                diff = DateTime.Now - startTime;
                                firmwareStatus = proxy.FirmwareStatus;
                            });
                        }
                        catch (Exception ex)
                        {
                            _logger.Error(ex.ToString());
                        }

                        if (!string.IsNullOrEmpty(firmwareStatus))
                        {
                            logger.LogResult(firmwareStatus);
                            return true;
                        }
                    }

                    diff = DateTime.Now - startTime;
                    this.Wait(retryTimeout, false);
                }

                // When the loop ends by abort, this branch is skipped and the method returns false
                // at the end without logging a result.
                if (string.IsNullOrEmpty(firmwareStatus) && !AbortPending)
                {
                    logger.LogResult(errMessage);
                    return false;
                }

            }
            catch (Exception)
            {
                // Any exception outside the inner try fails the block with the same message.
                logger.LogResult(errMessage);
                return false;
            }

            return false;
        }
    }
}

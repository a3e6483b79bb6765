/*
 * Reads the firmware status registers (FWSTS) from a system under test and writes them to a
 * results log. LogFWSTS is the public entry point. It checks a settings switch and the power
 * state, then for Windows targets calls GetFWSTSForWindwos. That method pings the target and
 * queries a remote ME or TXE info service until it gets a non-empty status or about 30 seconds
 * pass. The status, or failure text, is then recorded as one action plus one result, and when the
 * wireless address is requested the entity's shared network data is changed during collection and
 * put back afterward.
 */
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using RemoteUtils;
using System;
using System.Diagnostics;
using System.Threading;
using Utils;
using log4net;
using Utils.MeInfo;
using Power.Properties;
using Utils.ResultsLog;
using Utils.TxeInfo;
using PowerDataStructure;

namespace Power
{
    public static class FirmwareStatusLogger
    {
        /// <summary>
        /// Total budget for the retry loop; it is only checked between attempts, so a slow ping or
        /// service call can push the total past 30 seconds.
        /// </summary>
        private const int Timeout = 30000;		// miliseconds 
        private const string STR_FWSTSTrace = "FWSTS Trace";
        /// <summary>
        /// Returned when no status was read at all; because it is non-empty, LogFWSTS logs it as
        /// the result instead of its own failure text.
        /// </summary>
        private static string errMessage = "FWSTS information could not be collected.";
        /// <summary>
        /// Pause between attempts; if every ping failed at once, the loop would run about 30000 /
        /// 100 = 300 times.
        /// </summary>
        private const int retryTimeout = 100; //miliseconds 
        private static ILog _logger = LogManager.GetLogger(typeof(FirmwareStatusLogger));

        /// <summary>
        /// <param name="configEntity">Entity thats retrieving FWSTS Registers</param>
        /// <param name="UseWirelessAddress">boolean used to determine if the wireless IP Address should be used, instead of the default adapter</param>
        /// </summary>
        /// <returns>FWSTS Status, or Error message</returns>
        private static string GetFWSTSForWindwos(SystemEntity configEntity, bool UseWirelessAddress)
        {
            string firmwareStatus = null;
            Action restoreDefaultAddress = null;
            try
            {
                string host = string.Empty;
                DateTime startTime = DateTime.Now;
                TimeSpan diff = DateTime.Now - startTime;
                var networks = configEntity.SystemBlock.OsData.HostNetworks;
                if (UseWirelessAddress && networks.Default != null)
                {
                    // Temporarily overwrites the shared Default address with the wireless one;
                    // the original address is put back when collection ends.
                    var defaultNetwork = networks.Default;
                    var originalAddress = defaultNetwork.Address;
                    // The restore action is stored before the address is overwritten, so the
                    // finally block puts the original back even if reading the wireless address
                    // throws.
                    restoreDefaultAddress = () => defaultNetwork.Address = originalAddress;
                    networks.Default.Address = networks.Wireless.Address;
                }
                // Without a default network the host is an empty string.
                host = networks.Default?.Address ?? string.Empty;
                // diff starts near zero, so at least one attempt is made.
                while (diff.TotalMilliseconds <= Timeout)
                {
                    // The service is only contacted after the target answers a ping; a failed ping
                    // goes straight to the sleep and retry.
                    if (Pinger.SendPing(host, Pinger.PingDestination.sApos))
                    {
                        try
                        {
                            // MeEntity targets use the IMeInfo service and also send the platform
                            // ID; any other entity is treated as TXE and sends the platform
                            // version and OS bit width instead.
                            if (configEntity is MeEntity)
                            {
                                (new PETSServicesClient(configEntity)).Using<IMeInfo>(proxy =>
                                {
                                    proxy.UpdateFirmwareVersion(RemoteSutInformation.GetFwVersionByPlatformVersion(configEntity.SystemBlock.PlatformData.Platform));
                                    proxy.UpdatePlatformID(configEntity.SystemBlock.PlatformData.PlatformID);

                                    diff = DateTime.Now - startTime;
                                    firmwareStatus = proxy.FirmwareStatus;
                                });

                            }
                            else
                            {
                                (new PETSServicesClient(configEntity)).Using<ITxeInfo>(proxy =>
                                {
                                    proxy.UpdateFirmwareVersion(RemoteSutInformation.GetFwVersionByPlatformVersion(configEntity.SystemBlock.PlatformData.Platform));
                                    diff = DateTime.Now - startTime;

                                    proxy.UpdatePlatformVersion(configEntity.SystemBlock.PlatformData.Platform);
                                    proxy.UpdateOsBits(configEntity.SystemBlock.OsData.OsBits);

                                    firmwareStatus = proxy.FirmwareStatus;
                                });
                            }

                        }
                        catch (Exception ex)
                        {
                            // A failed remote call is logged and leaves the status as it was, so
                            // the loop keeps retrying until the timeout.
                            _logger.Error(ex.ToString());
                        }

                        // if firmwareStatus returns null/empty FWSTSers, retry
                        if (!string.IsNullOrEmpty(firmwareStatus))
                        {
                            break;
                        }
                    }

                    diff = DateTime.Now - startTime;
                    Thread.Sleep(retryTimeout);
                }

            }
            catch (Exception ex)
            {
                _logger.Error("GetFWSTSForWindwos fail: " + ex.Message);
            }
            finally
            {
                restoreDefaultAddress?.Invoke();
            }

            // Only null is replaced; an empty status from the service is returned as is and leads
            // LogFWSTS to log its failure text.
            firmwareStatus = firmwareStatus ?? errMessage;
            return firmwareStatus;
        }

        /// <summary>
        /// Collect the Firmware Status Register(s) and log the results for the final report.
        /// </summary>
        /// <param name="logger">instance of loggger retrieve from Execution Context</param>
        /// <param name="configEntity">Entity thats retrieving FWSTS Registers</param>
        /// <param name="useWirelessAddress">boolean used to determine if the wireless IP Address should be used, instead of the default adapter</param>
        /// <param name="systemState">The target system state or Unknown to use the current.</param>
        public static void LogFWSTS(this IResultLogger logger, SystemEntity configEntity, bool useWirelessAddress = false, SystemState systemState = SystemState.NONE)
        {
            // NONE means the caller gave no state, so the current state is queried from the power
            // provider.
            if (systemState == SystemState.NONE)
            {
                systemState = PetsPowerProvider.CurrentProvider.GetSystemState();
            }

            // Collection runs only when the setting is on and the target is in S0; otherwise
            // nothing is logged at all.
            if (!Settings.Default.CheckFWSTSDataCollection || systemState != SystemState.S0) return;

            string LogMessage = string.Empty;
            // A null entity skips collection, leaving LogMessage empty so the failure text is
            // logged.
            if (configEntity != null)
            {
                switch (configEntity.SystemBlock.OsData.OsType)
                {
                    case ConfigCore.DataStructure.Info.OsInfo.OSType.Windows:
                        LogMessage = GetFWSTSForWindwos(configEntity, useWirelessAddress);
                        break;
                    default:
                        // Any OS other than Windows throws before anything reaches the logger.
                        throw new Exception("Unknown OS: " + configEntity?.SystemBlock.OsData.OsType.ToString());
                }
            }

            // A null logger still lets collection run; only the logging is skipped.
            if (logger != null)
            {
                logger.LogAction(STR_FWSTSTrace);
            }

            if (!string.IsNullOrEmpty(LogMessage))
            {
                if (logger != null)
                {
                    logger.LogResult(LogMessage);
                }
            }
            else
            {
                if (logger != null)
                {
                    logger.LogResult("Failed to get FWSTS registers");
                }
            }
        }

    }
}

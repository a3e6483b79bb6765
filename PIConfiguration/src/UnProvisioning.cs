/*
 * Unprovisions the ME over WS-Management and can skip the work when the ME is already
 * unprovisioned. If CheckProvisioning is set, it polls the provisioning state through the
 * PETSServicesClient IMeInfo proxy for about ten seconds. It returns early with a pass on
 * NotStarted and fails if no state is obtained. It then resolves the SUT address and, for TLS,
 * replaces the configured address with TLS_CN. Next it opens a connection, runs FullUnprovision,
 * optionally sleeps and closes the connection. For TLS it finally removes the TLS_CN host mapping.
 */
using System;
using System.Management;
using Amt;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using Intel.Management.Wsman;
using Intel.Manageability.ErrorCodes;
using Intel.PeTS.TDK;
using log4net;
using RemoteUtils;
using Utils;
using Utils.Exceptions;
using Utils.MeInfo;
using Utils.ResultsLog;
using lanmeNia;

namespace PIConfiguration
{
    /// <summary>
    /// TestBlock for unprovisioning ME
    /// </summary>
    [TestBlock(Name = "UnProvisioning", Description = "Unprovisioning Intel(R) ME")]
    class UnProvisioning : StoppableTB, ITestBlock
    {
        #region --- Debug Logger ---
        /// <summary>
        /// Used only to record failed GetConfigurationInfo attempts during polling.
        /// </summary>
        private static ILog _debugLogger = LogManager.GetLogger(typeof(UnProvisioning));
        #endregion --- Debug Logger ---

        private MeEntity _ConfigMeEntity;

        /// <summary>
        /// Unknown acts as the marker for "state not read yet". Polling keeps going while the read
        /// state equals it.
        /// </summary>
        private ProvisioningState defaultProvState = ProvisioningState.Unknown;

        //timeout for querying provisioning state.
        const uint TimeoutToGetProvState = 10 * 1000; 


        #region --- Configuration Properties ---
        /// <summary>Gets or sets the Configurations of the MeEntity</summary>

        [ConfigMember]
        public MeEntity ConfigMeEntity
        {
            get { return _ConfigMeEntity; }
            set { _ConfigMeEntity = value; }
        }

        /// <summary>
        /// Configuration of ME: Entity, MEBlock and VProBlock.
        /// </summary>
        [ConfigMember]
        public GenericEntity ConfigEntity { get; set; }

        public bool IsTLS { get; set; }
        public string TLS_CN { get; set; }
        public bool UseWirelessAddress { get; set; }
        public bool UseLoopback { get; set; }
        public bool CheckProvisioning { get; set; }
        /// <summary>
        /// When non-empty, this takes priority over the wireless, loopback and default addresses,
        /// both for the logged address and for the connection.
        /// </summary>
        public string OtherAddress { get; private set; }

        #endregion

        /// <summary>
        /// Waint time to prevent RSA Sync issue - after Un-Provisioning SUT will perform a Reset
        /// This test block will wait X seconds after un-provisioning is done - so SUT will (hopefully) 
        /// get back to S4/S5 before RSA request is applied
        /// </summary>
        public int DelayAfterUnProvisioning { get; set; }


        /// <summary>
        /// Execute the TestBlock.
        /// </summary>
        /// <param name="logger">Manages the result logging and user messages.</param>
        /// <returns>test result</returns>
        public bool Exec(ref IResultLogger logger)
        {
            // Stays true unless FullUnprovision returns non-zero or a ManageabilityException is
            // caught.
            bool result = true;

            if (UseWirelessAddress)
            {
                // Switching the host default to the wireless network happens before the
                // provisioning check, so it applies even if the method returns early.
                ConfigMeEntity.SystemBlock.OsData.HostNetworks.SetDefault(ConfigMeEntity.SystemBlock.OsData.HostNetworks.Wireless);
            }


            if (CheckProvisioning)
            {
                DateTime startTime = DateTime.Now;
                // elapsedTime is refreshed at the top of each pass and then checked on the next
                // pass, so the wait after it is not counted until later. Ignoring call time,
                // passes start near 0, 3, 6, 9 and 12 seconds. The fifth pass is the last, giving
                // about five attempts in roughly 15 seconds.
                TimeSpan elapsedTime = DateTime.Now - startTime;
                ProvisioningState provState = defaultProvState;
                logger.LogAction("Checking current provisioning state");

                try
                {
                    PETSServicesClient petsClient = new PETSServicesClient(this.ConfigEntity, null, null);
                    while ((elapsedTime.TotalMilliseconds <= TimeoutToGetProvState)
                        && !StoppableTB.AbortPending)
                    {
                        elapsedTime = (DateTime.Now - startTime);

                        lanmeNia.AMTHIMessages.GET_CONFIGURATION_INFO_RESPONSE res = new lanmeNia.AMTHIMessages.GET_CONFIGURATION_INFO_RESPONSE();
                        // Presetting an error status makes a call that throws count as an
                        // unsuccessful attempt instead of reusing stale data.
                        res.Status = lanmeNia.AMTHIMessages.AMT_STATUS.INTERNAL_ERROR;
                        try
                        {
                            petsClient.Using<IMeInfo>(proxy => { res = proxy.GetConfigurationInfo(); });
                        }
                        catch
                        {
                            // The exception is swallowed and logged only to the debug log, and
                            // polling continues.
                            _debugLogger.Error("Retry to GetConfigurationInfo by HECI command fail");
                        }

                        if (res.Status == lanmeNia.AMTHIMessages.AMT_STATUS.SUCCESS)
                        {
                            // The ME's provisioning state is narrowed to a byte before being cast
                            // to ProvisioningState.
                            provState = (ProvisioningState)(byte)res.ProvisioningState;
                            if (provState != defaultProvState)
                            {
                                logger.LogResult("Current provisioning state is {0} state", provState);
                                break;
                            }
                        }

                        // Wait a few seconds before trying again.
                        base.Wait(3000, false);

                    }

                    // check if we managed to get the provisioning state.
                    if (provState == defaultProvState)
                    {
                        // Thrown into the catch below, so the block fails with this message.
                        throw new Exception("Can not get SUT provisioning state");
                    }

                    if (provState == ProvisioningState.NotStarted)
                    {
                        logger.LogActionAndResult("Un-Provisioning Intel(R) ME", "Intel(R) ME is already un-provisioned, no further action taken");
                        return true; //did not fail the test because SUT is in un-provisioned already.
                    }
                }
                catch (Exception ex)
                {
                    // Any polling or state error fails the block before unprovisioning is
                    // attempted.
                    logger.LogResult("Failed - Error details: {0}", ex.Message);
                    return false;
                }
            }

            logger.LogAction("UnProviosioning Intel(R) ME");
            logger.LogResult("Working on SUT: {0}", ConfigMeEntity.UniqueName);
            // The address is resolved in this order: OtherAddress, then the wireless address, then
            // the default network's address. A missing default network or address gives an empty
            // string. The value is captured before the TLS step overwrites the configured address,
            // so the hosts cleanup below still gets the IP.
            string address = string.Empty;
            if (!string.IsNullOrEmpty(OtherAddress))
            {
                address = OtherAddress;
            }
            else if (UseWirelessAddress)
            {
                address = this.ConfigMeEntity.MeBlock.Networks.Wireless.Address;
            }
            else
            {
                address = ConfigMeEntity.MeBlock.Networks.Default != null ? ConfigMeEntity.MeBlock.Networks.Default.Address ?? string.Empty : string.Empty;
            }

            logger.LogActionAndResult("SUT IP Address", address);
           
            if (IsTLS)
            {
                logger.LogAction("Configure Request to pass through TLS connection");
                // With TLS, the configured address becomes the certificate name TLS_CN, so the
                // connection opened below targets that name rather than the IP.
                this.ConfigMeEntity.MeBlock.TlsUSe = true;

                if (UseWirelessAddress)
                {
                    this.ConfigMeEntity.MeBlock.Networks.Wireless.Address = TLS_CN;
                }
                else
                {
                    if (ConfigMeEntity.MeBlock.Networks.Default != null)
                    {
                        ConfigMeEntity.MeBlock.Networks.Default.Address = TLS_CN;
                    }
                }
                logger.LogResult("Done");
            }

            IWsmanConnection amt = null;
            try
            {
                // The priority is the same as for address, with a loopback option. UseLoopback is
                // ignored when OtherAddress or UseWirelessAddress applies, and it does not change
                // the logged address.
                if (!string.IsNullOrEmpty(OtherAddress))
                {
                    logger.LogAction("Creating AMT instance using " + OtherAddress + " address");
                    amt = this.ConfigMeEntity.MeBlock.GetWsmanConnection(OtherAddress, UseWirelessAddress);
                    logger.LogResult("Done");
                }
                else if (UseWirelessAddress)
                {
                    logger.LogAction("Creating AMT instance using wireless address " + this.ConfigMeEntity.MeBlock.Networks.Wireless.Address);
                    amt = this.ConfigMeEntity.MeBlock.GetWsmanConnection(this.ConfigMeEntity.MeBlock.Networks.Wireless.Address, UseWirelessAddress);
                    logger.LogResult("Done");
                }
                else if (UseLoopback)
                {
                    logger.LogAction("Creating AMT instance using Loopback Address");
                    amt = this.ConfigMeEntity.MeBlock.GetWsmanConnection(System.Net.IPAddress.Loopback.ToString(), false);
                    logger.LogResult("Done");
                }
                else
                {
                    logger.LogAction("Creating AMT instance using " + (ConfigMeEntity.MeBlock.Networks.Default != null ? ConfigMeEntity.MeBlock.Networks.Default.Address ?? string.Empty : string.Empty));
                    amt = this.ConfigMeEntity.MeBlock.GetWsmanConnection(ConfigMeEntity.MeBlock.Networks.Default != null ? ConfigMeEntity.MeBlock.Networks.Default.Address ?? string.Empty : string.Empty, false);
                    logger.LogResult("Done");
                }
                logger.LogAction("Full UnProvisioning");

                // 0 means success. Any other value is logged under its PT_STATUS name and fails
                // the block.
                int status = Amt.WsmanCommands.ConfigurationsCommands.FullUnprovision(amt);
                //if need retry then the full unprovisioning will not return 0. the retry shouldn't be done in the Blcoks as these Blocks are performing customer flows.

                if (status == 0)
                {
                    logger.LogResult("Done successfully");

                }
                else
                {
                    logger.LogResult("Failed with Error code: {0}", ((PT_STATUS)status).ToString());
                    result = false;
                }

                // DelayAfterUnProvisioning is in milliseconds, since Thread.Sleep takes
                // milliseconds and the log divides by 1000. For example, 30000 logs "30 Secs".
                // Integer division turns 1500 into "1 Secs". The delay runs even after a non-zero
                // status.
                if (DelayAfterUnProvisioning > 0)
                {
                    logger.LogActionAndResult("Timeout to check for RSA Readiness", string.Format("{0} Secs", DelayAfterUnProvisioning / 1000));
                    System.Threading.Thread.Sleep(DelayAfterUnProvisioning);
                }
            }
            catch (Intel.Manageability.Exceptions.ManageabilityException ex)
            {
                // Only ManageabilityException is caught here. Other exceptions leave the method
                // after the finally closes the connection, which also skips the hosts cleanup.
                ex.AddMessage("UnProvisioning Failed:");
                logger.LogResult("Failed - " + ex.Message);
                result = false;
            }
            finally
            {
                if (amt != null)
                    amt.Close();
            }

            if (IsTLS)
            {
                logger.LogAction("Remove Certificate name to hosts.file");
                // Runs whether or not unprovisioning succeeded, pairing TLS_CN with the IP
                // captured in address.
                TLSEnablement.RemoveFromHostsFile(TLS_CN, address);
                logger.LogResult("Done");
            }

            return result;
        }
    }
}

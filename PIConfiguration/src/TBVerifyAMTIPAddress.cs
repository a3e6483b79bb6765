/*
 * Checks that AMT's view of the host network interfaces has no IPv4 address, or no link. Exec
 * decides from the configured host networks whether to check the wired interface, the wireless
 * one, or both. It then opens an AMT instance over the loopback address and asks
 * CheckIPAddressValue about each chosen interface. The block passes only if every checked
 * interface is down or reports a null IP. Any exception is logged and turns into a failure.
 */
using System;
using Amt;
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Manageability.Exceptions;
using Intel.Manageability.NetworkAdmin;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;

namespace PIConfiguration
{
    /// <summary>
    /// Test block verify that AMT IP address has value of 0.0.0.0
    /// </summary>
    [TestBlock(Name = "VerifyAMTIPAddress", Description = "Verify AMT IP Address has value of 0.0.0.0")]

    class TBVerifyAMTIPAddress : ITestBlock
    {
        #region --- Configuration Properties ---

        /// <summary>
        /// Configuration of ME: Entity, MEBlock and VProBlock.
        /// </summary>
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }


        /// <summary>
        /// Both flags are overwritten on every Exec from the configured host networks, so values
        /// set beforehand have no effect.
        /// </summary>
        public bool IsWired { get; set; }
        public bool IsWireLess { get; set; }

        #endregion

        #region --- ITestBlock Methods ---

        /// <summary>
        /// Execute the TestBlock.
        /// </summary>
        /// <param name="logger">Manages the result logging and user messages.</param>
        /// <returns>test result</returns>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                IsWired = ConfigMeEntity.SystemBlock.OsData.HostNetworks.Wired != null;
                IsWireLess = ConfigMeEntity.SystemBlock.OsData.HostNetworks.Wireless != null;

                // If neither a wired nor a wireless host network is configured, no interface is
                // checked and the block fails with this false.
                var result = false;
                //result is true when the link is down - will be checked afterwards

                using (IAMTInstance amt = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx(System.Net.IPAddress.Loopback.ToString(), false)))
                {
                    if (IsWired && IsWireLess)
                    {
                        logger.LogActionAndResult("SUT Network", "LAN+WLAN");
                        result = CheckIPAddressValue(amt, NetworkInterface.GigabitEthernet, ref logger);
                        // &= does not short-circuit, so the wireless interface is still queried
                        // and logged when the wired check has already failed. Both checks must
                        // pass.
                        result &= CheckIPAddressValue(amt, NetworkInterface.Wireless, ref logger);
                    }
                    else if (IsWired)
                    {
                        logger.LogActionAndResult("SUT Network", "LAN");
                        result = CheckIPAddressValue(amt,
                            NetworkInterface.GigabitEthernet, ref logger);
                    }
                    else if (IsWireLess)
                    {
                        logger.LogActionAndResult("SUT Network", "WLAN");
                        result = CheckIPAddressValue(amt,
                            NetworkInterface.Wireless, ref logger);
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                // Errors from the configuration data, the connection or the AMT queries all end
                // here as a failed result.
                logger.LogActionAndResult("Failed", "error details: {0}", e.Message);
                return false;
            }
        }

        #endregion

        #region --- Private methods ---

        /// <summary>
        /// Returns true when the interface link is down, or when it is up with a null IPv4 address.
        /// An up link with any address string returns false.
        /// </summary>
        private bool CheckIPAddressValue(IAMTInstance amt, NetworkInterface networkInterface, ref IResultLogger logger)
        {
            logger.LogActionAndResult("starting getting network status", "done");
            InterfaceSettings networkInterfaceSettings = amt.Config.NetworkAdmin.GetNetworkInterfaceSettings(networkInterface);
            bool linkIsUp = networkInterfaceSettings.LinkIsUp;
            logger.LogActionAndResult("checking if link is Up", "link status {0}", linkIsUp);

            if (linkIsUp)
            {
                string ip = amt.Config.NetworkAdmin.GetIPv4Settings(networkInterface).IPAddress;
                if (ip == null)
                {
                    logger.LogActionAndResult("Checking {0} network interface IP address", "{0} network interface is up and has IP address of 0.0.0.0", networkInterface);
                    return true;
                }
                logger.LogActionAndResult("Checking {0} network interface IP address", "{0} network interface is up and has IP address of {1}", networkInterface, ip);
                return false;
            }
            logger.LogActionAndResult("Checking {0} network interface status", "{0} network interface is down", networkInterface);
            // A down link passes without reading the IPv4 settings.
            return true;
        }

        #endregion

    }
};

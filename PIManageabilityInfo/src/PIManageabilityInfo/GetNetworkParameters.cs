/*
 * Reads network state from the management engine and writes it to the result log. Exec takes only
 * the link-state path: GetIPv4Settings opens one AMT instance and logs four lines, LAN and WLAN
 * for IPv4 and then for IPv6, each built by GetNetworkInterfaceState. If anything on that path
 * throws, Exec logs the message and returns false. GetNetworkParametersData is a separate public
 * path over a WS-Management connection. It lists Ethernet port settings, logs them as one result,
 * then calls GetIPv6Settings, which opens its own AMT instance and logs the wired and wireless
 * IPv6 addresses as a second result.
 */
using System;
using System.Text;
using Amt;
using Intel.Manageability;
using Intel.Manageability.Exceptions;
using Intel.Manageability.NetworkAdmin;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Power;
using PowerDataStructure;
using Utils.ResultsLog;
using static Intel.Manageability.AMTFeatures;

/// <summary>
/// Get network parameters
/// </summary>
namespace PIManageabilityInfo
{
    /// <summary>
    /// Get network parameters
    /// </summary>
    [TestBlock(Name = "GetNetworkParameters", Description = "Get the network state from Intel(R) ME")]
    public class GetNetworkParameters : ITestBlock
    {
        /// <summary>
        /// IME entity object from config me
        /// </summary>
        [ConfigMember]
        public ConfigMe.DataStructure.Blocks.MeBlock ConfigMeBlock { get; set; }

        /// <summary>
        /// Keeps only the text before the first comma; input with no comma comes back whole.
        /// </summary>
        private static string extractIPv6Adress(string input)
        {
            // Split on a null input throws a NullReferenceException. For example "fe80::1,64"
            // gives "fe80::1".
            return input.Split(',')[0];
        }

        /// <summary>
        /// Get network parameters
        /// </summary>
        /// <param name="wsmanConnectionObject"></param>
        /// <param name="logger"></param>
        public void GetNetworkParametersData(IWsmanConnection wsmanConnectionObject, ref IResultLogger logger)
        {
            // Text for every enumerated port builds up here and goes to the log as one result
            // after the loop.
            var resultString = new StringBuilder();

            logger.LogAction("Trying to get Ethernet settings");

            const string query = @"AMT_EthernetPortSettings";
            var selector = @"InstanceID='Intel(r) AMT Ethernet Port Settings 0'";
            // The selector names port settings 0, so normally at most one item is listed.
            IWsmanEnumeration result = wsmanConnectionObject.ExecQuery(CimClassesUtils.GetQueryString(query, selector));

            // Items are numbered from 1 in enumeration order, so two items print "#1" and "#2".
            int index = 1;
            foreach (IWsmanItem wsmanObject in result)
            {
                resultString.AppendFormat("Setting index #{0}\n", index++);
                // Detailed settings are printed only when LinkIsUp is present and true; otherwise
                // just the down line is printed.
                if (!wsmanObject.Object.GetProperty("LinkIsUp").IsNull &&
                    bool.Parse(wsmanObject.Object.GetProperty("LinkIsUp").ToString()))
                {
                    // Optional properties are checked with IsNull, so an absent value prints no
                    // line. InstanceID, SharedMAC, MACAddress, SubnetMask and LinkIsUp are
                    // appended without such a check.
                    if (!wsmanObject.Object.GetProperty("DHCPEnabled").IsNull)
                    {
                        resultString.AppendFormat("\tDHCPEnabled:\t{0}\n", wsmanObject.Object.GetProperty("DHCPEnabled"));
                    }
                    if (!wsmanObject.Object.GetProperty("Description").IsNull)
                    {
                        resultString.AppendFormat("\tDescription:\t{0}\n", wsmanObject.Object.GetProperty("Description"));
                    }
                    if (!wsmanObject.Object.GetProperty("ElementName").IsNull)
                    {
                        resultString.AppendFormat("\tElementName:\t{0}\n", wsmanObject.Object.GetProperty("ElementName"));
                    }
                    resultString.AppendFormat("\tInstanceID:\t{0}\n", wsmanObject.Object.GetProperty("InstanceID"));
                    resultString.AppendFormat("\tSharedMAC:\t{0}\n", wsmanObject.Object.GetProperty("SharedMAC"));
                    resultString.AppendFormat("\tMACAddress:\t{0}\n", wsmanObject.Object.GetProperty("MACAddress"));
                    if (!wsmanObject.Object.GetProperty("PrimaryDNS").IsNull)
                    {
                        resultString.AppendFormat("\tPrimaryDNS:\t{0}\n", wsmanObject.Object.GetProperty("PrimaryDNS"));
                    }
                    if (!wsmanObject.Object.GetProperty("SecondaryDNS").IsNull)
                    {
                        resultString.AppendFormat("\tSecondaryDNS:\t{0}\n", wsmanObject.Object.GetProperty("SecondaryDNS"));
                    }
                    resultString.AppendFormat("\tSubnetMask:\t{0}\n", wsmanObject.Object.GetProperty("SubnetMask"));
                    if (!wsmanObject.Object.GetProperty("DefaultGateway").IsNull)
                    {
                        resultString.AppendFormat("\tDefaultGateway:\t{0}\n",
                            wsmanObject.Object.GetProperty("DefaultGateway"));
                    }
                    resultString.AppendFormat("\tLinkIsUp:\t{0}\n", wsmanObject.Object.GetProperty("LinkIsUp"));
                    // The label and the first policy share a line because the policy text starts
                    // with a tab and each known policy ends with a newline.
                    resultString.AppendFormat("\tLinkPolicy: ");
                    var linkPolicyList = new StringBuilder("\t");
                    // LinkPolicy is an array; values other than 1, 14, 16 and 224 print no text
                    // but still add the indent.
                    foreach (IWsmanItem value in wsmanObject.Object.GetProperty("LinkPolicy"))
                    {
                        switch (value.ToString())
                        {
                            case "1":
                                linkPolicyList.Append("available on S0 AC\n");
                                break;

                            case "14":
                                linkPolicyList.Append("available on Sx AC\n");
                                break;

                            case "16":
                                linkPolicyList.Append("available on S0 DC\n");
                                break;

                            case "224":
                                linkPolicyList.Append("available on Sx DC\n");
                                break;
                        }
                        // Three tabs after each entry indent the next one under the label. For
                        // example [1, 16] gives "\tavailable on S0 AC\n\t\t\tavailable on S0
                        // DC\n\t\t\t", and the last three tabs stay in front of whatever follows.
                        linkPolicyList.Append("\t\t\t");
                    }
                    resultString.Append(linkPolicyList.ToString());
                }
                else
                {
                    // This branch is taken when LinkIsUp is null or false, and it names the port
                    // by its InstanceID.
                    resultString.AppendFormat("Link " + wsmanObject.Object.GetProperty("InstanceID") +
                                              " is down or disabled.\n");
                }
            }
            logger.LogResult(resultString.ToString());
            // IPv6 details are logged as a separate result after the IPv4 block.
            GetIPv6Settings(logger);
        }

        /// <summary>
        /// Opens its own AMT connection, separate from the WS-Management connection passed to the
        /// caller.
        /// </summary>
        private void GetIPv6Settings(IResultLogger logger)
        {
            var resultString = new StringBuilder();
            // Connection details come from ConfigMeBlock, so that member must be set before this
            // runs.
            ConnectionInfoEX amtConnection = ConfigMeBlock.GetConnectionEx();
            // The using block disposes the instance after the result is logged. It is also
            // disposed when an exception that the wireless catch does not handle leaves the block.
            using (IAMTInstance instance = AMTInstanceFactory.CreateEX(amtConnection))
            {
                logger.LogAction("Trying to get IPv6 Settings(when available)");
                int index = 1;
                WiredIPv6Settings wiredSettings = new WiredIPv6Settings();
                // Any failure in the wired query is caught and logged as no settings found, so the
                // wireless part still runs.
                try
                {
                    // The heading is added before the query, so it stays in the text even when the
                    // query fails and the fallback message follows it.
                    resultString.Append("Wired IPV6 Settings:\n");
                    wiredSettings = instance.Config.NetworkAdmin.GetWiredIPv6Setting();
                    // index keeps counting into the wireless list, so entries are numbered across
                    // both lists.
                    if (wiredSettings.CurrentAddressInfo.Count > 0)
                    {
                        // An empty list leaves only the heading, with no not-found message, unlike
                        // the wireless part.
                        foreach (AddressInfo item in wiredSettings.CurrentAddressInfo)
                        {
                            resultString.AppendFormat("Settings index #{0}\n", index++);
                            resultString.AppendFormat("\tIPv6Address:  {0}\n", "\t" + item.IPAddress);
                        }
                    }
                } catch
                {
                    // No newline is added, so the wireless text that follows starts on this same
                    // line.
                    resultString.Append("no Wired IPv6 Settings found");
                }

                // Only NetworkAdminManageabilityException is caught. Any other exception leaves
                // the method before the collected wired and wireless text is logged.
                try
                {
                    var wirelessSettings = new WirelessIPv6Settings();

                    // The wireless query runs only when the firmware reports wireless
                    // manageability.
                    bool isWirelessSuported = instance.SupportedFeatures.Contains(WirelessManageability);

                    // An unsupported feature skips the query, and wirelessSettings keeps its
                    // freshly constructed value.
                    if (isWirelessSuported)
                    {
                        wirelessSettings = instance.Config.NetworkAdmin.GetWirelessIPv6Setting();
                        if (wirelessSettings.CurrentAddressInfo.Count > 0)
                        {
                            // The heading is written only when addresses exist. The empty and
                            // unsupported cases are described by the messages below instead.
                            resultString.AppendFormat("Wireless IPV6 Settings:\n");
                            foreach (AddressInfo item in wirelessSettings.CurrentAddressInfo)
                            {
                                resultString.AppendFormat("Settings index #{0}\n", index++);
                                resultString.AppendFormat("\tIPv6Address:  {0}\n", "\t" + item.IPAddress);
                            }
                        }
                    }
                    if (!isWirelessSuported)
                    {
                        resultString.Append("Wireless not supported");
                    }
                    else if (isWirelessSuported && wirelessSettings.CurrentAddressInfo.Count == 0)
                    {
                        resultString.Append("no Wireless IPv6 Settings found");
                    }
                }
                catch (NetworkAdminManageabilityException ex)
                {
                    // The message is appended after any wired text already collected, so the wired
                    // results are still logged with it.
                    resultString.AppendFormat("Error While retrieving the IPTV6 settings for the Wireless Network: \n{0}", ex.Message);
                }
                // Both the wired and wireless parts go out as one result, logged after the IPv4
                // port block logged by the caller.
                logger.LogResult(resultString.ToString());
            }
        }

        /// <summary>
        /// Entry point
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        
        public bool Exec(ref IResultLogger logger)
        {
            // Any exception is logged and turned into a false result instead of propagating.
            try
            {
                // Only the four link states are logged on this path. The per-port listing in
                // GetNetworkParametersData is not run from Exec.
                GetIPv4Settings(ref logger);
                return true;
            }
            catch (Exception e)
            {
                // Only e.Message is logged. The exception type, stack trace and inner exceptions
                // do not appear in the result.
                logger.LogActionAndResult("Failed", "error details: {0}", e.Message);
                return false;
            }
        }

        private void GetIPv4Settings(ref IResultLogger logger)
        {
            try
            {
                ConnectionInfoEX amtConnection = ConfigMeBlock.GetConnectionEx();
                // One instance serves all four queries and is disposed when they finish or when
                // one throws past GetNetworkInterfaceState.
                using (IAMTInstance instance = AMTInstanceFactory.CreateEX(amtConnection))
                {
                    // The order of these calls fixes the order of the log lines: LAN then WLAN for
                    // IPv4, then LAN then WLAN for IPv6.
                    logger.LogActionAndResult("Retrieving LAN IPv4 state:", "{0}", GetNetworkInterfaceState(instance, NetworkInterface.GigabitEthernet));
                    logger.LogActionAndResult("Retrieving WLAN IPv4 state:", "{0}", GetNetworkInterfaceState(instance, NetworkInterface.Wireless));
                    logger.LogActionAndResult("Retrieving LAN IPv6 state:", "{0}", GetNetworkInterfaceState(instance, NetworkInterface.GigabitEthernet, true));
                    logger.LogActionAndResult("Retrieving WLAN IPv6 state:", "{0}", GetNetworkInterfaceState(instance, NetworkInterface.Wireless, true));
                }
            }
            catch
            {
                // Rethrowing with a bare throw keeps the original stack trace for the handler in
                // Exec.
                throw;
            }
        }

        /// <summary>
        /// Any failure while reading one interface gives "N/A", so the other three lines are still
        /// logged.
        /// </summary>
        private string GetNetworkInterfaceState(IAMTInstance amtInstance, NetworkInterface networkInterface, bool iPV6 = false)
        {
            try
            {
                // For IPv6 the answer is the bool from GetIPv6State. For IPv4 it is the LinkIsUp
                // flag of the interface settings.
                if (iPV6)
                {
                    return amtInstance.Config.NetworkAdmin.GetIPv6State(networkInterface) ? "Link is up" : "Link is down";
                }
                return amtInstance.Config.NetworkAdmin.GetNetworkInterfaceSettings(networkInterface).LinkIsUp ? "Link is up" : "Link is down";
            }
            catch
            {
                // Every exception ends here, so an interface that cannot be read and a failed
                // request both print "N/A".
                return "N/A";
            }
        }
    }
}

/*
 * Keeps the TCP maximum data retransmission count equal to ConfigMeBlock.TCPDataRetransmission in
 * two places: the Windows registry of the management console and the AMT Ethernet port settings.
 * Exec changes the registry only when its value differs. In that case it first asks the user, then
 * writes the registry, resets active connections and waits. The AMT side is then written over
 * WS-Management. A No answer returns false before anything changes, and any exception is logged
 * and returns false.
 */
using System;
using Microsoft.Win32;
using Intel.PeTS.TDK;
using Intel.Management.Wsman;
using ConfigMe.DataStructure.Blocks;
using Amt;
using Utils;
using Utils.ResultsLog;

namespace PIConfiguration
{
    [TestBlock(Name = "SetTcpMaxDataRetransmissions", Description = "Set TCP Max Data Retransmissions on MC and SUT")]
    class TBSetTcpMaxDataRetransmissions : StoppableTB, ITestBlock
    {
        /// <summary>
        /// Shown in a Yes/No dialog before the registry is changed, unless SkipQuestion is true.
        /// </summary>
        private const string WARNINGMESSAGE = "TCP maximum data retransmission network setting is about to be changed and that it may be necessary to re-establish network connectivity for any other applications running on the management console \n\nPress Yes to continue or No to cancel?";

        private const string TCPIP_PARAMETERS_KEY = "SYSTEM\\CurrentControlSet\\Services\\Tcpip\\Parameters";
        private const string TCP_MAX_DATA_RETRANSMISSIONS = "TcpMaxDataRetransmissions";
        private const string ETHERNET_PORT_SETTINGS_ID = "InstanceID='Intel(r) AMT Ethernet Port Settings 1'";

        [ConfigMember]
        public MeBlock ConfigMeBlock { get; set; }

        /// <summary>
        /// Set from ConfigMeBlock at the start of Exec and read by all three helpers, so the
        /// helpers depend on Exec having loaded it first.
        /// </summary>
        private int TcpMaxDataRetransmissionsValue { get; set; }

        /// <summary>
        /// Treated as milliseconds. Convert.ToInt32 rounds it for Wait, and the log divides it by
        /// 1000, so 5000 waits 5000 and logs 5 seconds. A value of 2.5 rounds to 2.
        /// </summary>
        public double NetworkStabilityDelay { get; set; }

        public bool SkipQuestion { get; set; }

        /// <summary>
        /// Align the TCP max data retransmissions on the management console and in AMT with the SUT configuration.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                TcpMaxDataRetransmissionsValue = ConfigMeBlock.TCPDataRetransmission;

                if (CheckCurrentValue())
                {
                    if (!SkipQuestion &&
                        UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNo, WARNINGMESSAGE) == DialogResponse.No)
                    {
                        logger.LogActionAndResult("User chose to not change TCP maximum data retransmission, canceling the test", "Done");
                        return false;
                    }

                    SetTCPMaxDataRetransmissionsViaOS(logger);

                    // The connection reset and the delay both come after the registry write and
                    // before AMT is contacted.
                    ActiveConnectionsUtils.ActiveConnectionsRest();
                    logger.LogActionAndResult("re-establishing active network adapter on MC", "Succeeded");

                    Wait(Convert.ToInt32(NetworkStabilityDelay), false);
                    logger.LogActionAndResult("Network Stability Delay for {0} seconds", "Done", NetworkStabilityDelay / 1000d);
                }
                else
                {
                    logger.LogActionAndResult("Checking TCP Max Data Retransmissions value in registry", "Value is matched with value in the SUT configuration");
                }

                // Runs on both branches, so AMT is written even when the registry value already
                // matched.
                SetTCPMaxDataRetransmissionsViaAMT(logger);
                return true;
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns true when the registry value is missing or differs from the configured one.
        /// </summary>
        private bool CheckCurrentValue()
        {
            // OpenSubKey returns null when the key is missing; GetValue then throws, and Exec's
            // catch turns that into false.
            object currentValue = Registry.LocalMachine.OpenSubKey(TCPIP_PARAMETERS_KEY, true).GetValue(TCP_MAX_DATA_RETRANSMISSIONS);
            string currentText = currentValue != null ? currentValue.ToString() : string.Empty;

            // The comparison is on text. A stored DWORD of 5 reads back as "5", which matches a
            // configured 5 and returns false. A missing value returns true.
            return currentValue == null || currentText != TcpMaxDataRetransmissionsValue.ToString();
        }

        private void SetTCPMaxDataRetransmissionsViaOS(IResultLogger logger)
        {
            RegistryKey parametersKey = Registry.LocalMachine.OpenSubKey(TCPIP_PARAMETERS_KEY, true);
            parametersKey.SetValue(TCP_MAX_DATA_RETRANSMISSIONS, TcpMaxDataRetransmissionsValue);
            logger.LogActionAndResult("Setting TCP Max Data Retransmissions value to {0} Via Host OS", "Succeeded", TcpMaxDataRetransmissionsValue);
        }

        private void SetTCPMaxDataRetransmissionsViaAMT(IResultLogger logger)
        {
            IWsmanConnection connection = null;
            try
            {
                connection = MEBlockExtension.GetWsmanConnection(ConfigMeBlock, null, false);

                // The instance is created locally rather than fetched with Get. It is stripped of
                // the listed properties, given the two values below, and sent with Put to the
                // reference built from the same selector.
                IManagedInstance portSettings = connection.NewInstance(CimClassesUtils.GetQueryString("AMT_EthernetPortSettings", ETHERNET_PORT_SETTINGS_ID));
                IManagedReference portSettingsRef = connection.NewReference(CimClassesUtils.GetQueryString("AMT_EthernetPortSettings", ETHERNET_PORT_SETTINGS_ID));

                portSettings.RemoveProperty("DefaultGateway");
                portSettings.RemoveProperty("IPAddress");
                portSettings.RemoveProperty("LinkControl");
                portSettings.RemoveProperty("LinkIsUp");
                portSettings.RemoveProperty("LinkPolicy");
                portSettings.RemoveProperty("LinkPolicy");
                portSettings.RemoveProperty("LinkPreference");
                portSettings.RemoveProperty("MACAddress");
                portSettings.RemoveProperty("PrimaryDNS");
                portSettings.RemoveProperty("SecondaryDNS");
                portSettings.RemoveProperty("SharedMAC");
                portSettings.RemoveProperty("SubnetMask");
                portSettings.RemoveProperty("WLANLinkProtectionLevel");

                // The count is sent as its decimal text, and DHCPEnabled is set to true in the
                // same Put. Errors here are not caught locally; they reach Exec's catch after the
                // connection has been closed.
                portSettings.SetProperty("ConsoleTcpMaxRetransmissions", TcpMaxDataRetransmissionsValue.ToString());
                portSettings.SetProperty("DHCPEnabled", "true");
                portSettingsRef.Put(portSettings);

                logger.LogActionAndResult("Setting TCP Max Data Retransmissions value to {0} Via AMT", "Succeeded", TcpMaxDataRetransmissionsValue);
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                }
            }
        }
    }
}

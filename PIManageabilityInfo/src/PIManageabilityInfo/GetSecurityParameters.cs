/*
 * Reads four AMT security settings over WS-Management (provisioning mode, TLS, hardware crypto
 * acceleration and network interface) and logs each one as its own action and result pair. Exec
 * obtains the connection from ConfigMeBlock, calls GetSecurityParametersData, and closes the
 * connection in finally if it was created. A failed query or parse becomes an exception, which
 * Exec catches, logs and turns into false.
 */
using System;
using System.Text;
using Amt;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

/// <summary>
/// Get AMT security parameters
/// </summary>
namespace PIManageabilityInfo
{
    /// <summary>
    /// Get AMT security parameters
    /// </summary>
    [TestBlock(Name = "GetSecurityParameters", Description = "Get the security parameters from Intel(R) ME")]
    public class GetSecurityParameters : ITestBlock
    {
        /// <summary>
        /// Implicit values run from 0 to 3; only ProvisioningModeEnterprise, value 1, is checked.
        /// </summary>
        private enum ProvisioningModeTypes
        {
            /// <summary>
            /// current
            /// </summary>
            ProvisioningModeCurrent,

            /// <summary>
            /// enterprise
            /// </summary>
            ProvisioningModeEnterprise,

            /// <summary>
            /// small business
            /// </summary>
            ProvisioningModeSmallBusiness,

            /// <summary>
            /// remote connectivity
            /// </summary>
            ProvisioningModeRemoteConnectivity
        }

        private enum RedirectionServiceStates
        {
            /// <summary>
            /// none
            /// </summary>
            NONE = 32768,

            /// <summary>
            /// IDER
            /// </summary>
            IDER = 32769,

            /// <summary>
            /// SOL
            /// </summary>
            SOL = 32770,

            /// <summary>
            /// IDER & SOL
            /// </summary>
            IDER_SOL = 32771
        }

        /// <summary>
        /// IME entity object from config me
        /// </summary>
        [ConfigMember]
        public ConfigMe.DataStructure.Blocks.MeBlock ConfigMeBlock { get; set; }

        /// <summary>
        /// Get AMT security parameters
        /// </summary>
        /// <param name="wsmanConnectionObject"></param>
        /// <param name="logger"></param>
        public void GetSecurityParametersData(IWsmanConnection wsmanConnectionObject, ref IResultLogger logger)
        {
            try
            {
                // One builder is reused for all four results. Calling Clear after each LogResult
                // keeps one result's text out of the next.
                var sb = new StringBuilder();
                logger.LogAction("Trying to get Enterprise mode");
                var query = @"AMT_SetupAndConfigurationService";
                var selector = "Name='Intel(r) AMT Setup and Configuration Service'";
                // ProvisioningMode must parse as a byte. Enterprise mode logs True only for value
                // 1.
                var ProvisioningMode = byte.Parse(wsmanConnectionObject.NewReference(CimClassesUtils.GetQueryString(query,
                    selector)).Get().GetProperty("ProvisioningMode").ToString());
                sb.AppendFormat("Enterprise mode: {0}", ProvisioningMode == (byte)ProvisioningModeTypes.ProvisioningModeEnterprise);
                logger.LogResult(sb.ToString());
                sb.Clear();
                logger.LogAction("Trying to get TLS state");
                query = @"AMT_TLSSettingData";
                selector = " InstanceID='Intel(r) AMT 802.3 TLS Settings'";
                // The Enabled and NetworkInterfaceEnabled properties are logged as returned,
                // without parsing.
                var TlsState = wsmanConnectionObject.NewReference(CimClassesUtils.GetQueryString(query,
                    selector)).Get().GetProperty("Enabled").ToString();
                sb.AppendFormat("TLS enabled: {0}", TlsState);
                logger.LogResult(sb.ToString());
                sb.Clear();
                logger.LogAction("Trying to get Cryptographic Capabilities");
                query = @"AMT_CryptographicCapabilities";
                selector = @"InstanceID='Intel(r) AMT: Cryptographic Capabilities 0'";
                // HW Crypto logs True only when HardwareAcceleration equals 1; a non-integer value
                // throws.
                int HWCryptoState = int.Parse(wsmanConnectionObject.NewReference(CimClassesUtils.GetQueryString(query,
                    selector)).Get().GetProperty("HardwareAcceleration").ToString());
                sb.AppendFormat("HW Crypto enabled: {0}", HWCryptoState == 1);
                logger.LogResult(sb.ToString());
                sb.Clear();
                logger.LogAction("Trying to get Network Interface");
                query = @"AMT_GeneralSettings";
                selector = "InstanceID='Intel(r) AMT: General Settings'";
                var NetInterface = wsmanConnectionObject.NewReference(CimClassesUtils.GetQueryString(query,
                    selector)).Get().GetProperty("NetworkInterfaceEnabled").ToString();
                sb.AppendFormat("Network Interface enabled: {0}", NetInterface);
                logger.LogResult(sb.ToString());
            }
            catch (Exception ex)
            {
                // Only the message is carried into the new exception, which Exec then logs.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Entry point
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            // Starts as null so that finally can tell whether GetWsmanConnection succeeded before
            // calling Close.
            IWsmanConnection wsmanConnectionObject = null;
            try
            {
                wsmanConnectionObject = ConfigMeBlock.GetWsmanConnection();
                GetSecurityParametersData(wsmanConnectionObject, ref logger);
                return true;
            }
            catch (Exception ex)
            {
                // Each step logs its action before querying. If an action is still waiting for a
                // result, the error completes it; otherwise a new Failed action is logged.
                if (logger.WaitingAction)
                {
                    logger.LogResult("Failed. Error details: {0}", ex.Message);
                }
                else
                {
                    logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                }
                return false;
            }
            finally
            {
                if (wsmanConnectionObject != null)
                {
                    wsmanConnectionObject.Close();
                }
            }
        }
    }
}

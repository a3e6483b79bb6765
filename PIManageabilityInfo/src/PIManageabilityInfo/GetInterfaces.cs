/*
 * Reads the enabled state of the web UI, redirection (IDER, SOL and listener) and, on platforms
 * that are not ME-type, KVM services over a WS-Management connection, and logs them as one
 * tab-formatted text block. Exec opens the connection from ConfigMeBlock, passes it to
 * GetInterfacesData, and closes it in a finally block, so the connection is released even if a
 * query or parse throws. GetInterfacesData runs each query in turn, parses the returned properties
 * and appends one line per interface to a StringBuilder. It then logs the whole block with a
 * single LogResult.
 */
using System;
using System.Text;
using Amt;
using Intel.Management.Wsman;
using Intel.PeTS.TDK;
using Power;
using Utils.ResultsLog;

/// <summary>
/// Get interfaces state
/// </summary>
namespace PIManageabilityInfo
{
    /// <summary>
    /// Get interfaces state
    /// </summary>
    [TestBlock(Name = "GetInterfaces", Description = "Get the interfaces state from Intel(R) ME")]
    public class GetInterfaces : ITestBlock
    {
        /// <summary>
        /// EnabledState values of AMT_RedirectionService, matched in the switch to set the IDER and
        /// SOL flags.
        /// </summary>
        private enum RedirectionServiceStates
        {
            /// <summary>
            /// none
            /// </summary>
            None = 32768,

            /// <summary>
            /// IDER
            /// </summary>
            Ider = 32769,

            /// <summary>
            /// SOL 
            /// </summary>
            Sol = 32770,

            /// <summary>
            /// IDER & SOL
            /// </summary>
            IderSol = 32771
        }

        /// <summary>
        /// EnabledState value that counts as enabled for the web UI; any other value is reported as
        /// Disabled.
        /// </summary>
        private const UInt32 ENABLED = 2;

        /// <summary>
        /// IME entity object from config me
        /// </summary>
        [ConfigMember]
        public ConfigMe.DataStructure.Blocks.MeBlock ConfigMeBlock { get; set; }

        /// <summary>
        /// Get interface states
        /// </summary>
        /// <param name="wsmanConnectionObject"></param>
        /// <param name="logger"></param>
        public void GetInterfacesData(IWsmanConnection wsmanConnectionObject, ref IResultLogger logger)
        {
            var sb = new StringBuilder();
            logger.LogAction("Trying to get interfaces data");

            var query = @"AMT_WebUIService";
            var selector = "Name='Intel(r) AMT Web Browser UI Service'";

            // Throws if EnabledState is missing or does not parse as an unsigned integer, and the
            // exception propagates out of Exec.
            uint webUIEnabledState = UInt32.Parse(wsmanConnectionObject.NewReference(CimClassesUtils.GetQueryString(query, selector)).Get().GetProperty("EnabledState").ToString());
            sb.AppendFormat("WebUI: {0}\n", (webUIEnabledState == ENABLED) ? "\tEnabled" : "\tDisabled");

            query = @"AMT_RedirectionService";
            selector = "Name='Intel(r) AMT Redirection Service'";

            // get Redirection services
            IManagedInstance redirectionServicesObj = wsmanConnectionObject.NewReference(CimClassesUtils.GetQueryString(query,
                                                                                                  selector)).Get();
            var redirectionServicesState = Int32.Parse(redirectionServicesObj.GetProperty("EnabledState").ToString());
            var redirectionServicesListenerState = bool.Parse(redirectionServicesObj.GetProperty("ListenerEnabled").ToString());

            sb.AppendFormat("Redirection port: {0}\n", redirectionServicesListenerState ? "\tEnabled" : "\tDisabled");
            bool idEREnabled = false, solEnabled = false, redirectionEnabled = false;
            // Each of the four known states sets redirectionEnabled. Any other value leaves all
            // flags false, and the output reads Unknown state. For example, 32770 (Sol) gives IDER
            // Disabled and SOL Enabled.
            switch (redirectionServicesState)
            {
                case (int)RedirectionServiceStates.None:
                    idEREnabled = solEnabled = false;
                    redirectionEnabled = true;
                    break;

                case (int)RedirectionServiceStates.Ider:
                    idEREnabled = true;
                    solEnabled = false;
                    redirectionEnabled = true;
                    break;

                case (int)RedirectionServiceStates.Sol:
                    idEREnabled = false;
                    solEnabled = true;
                    redirectionEnabled = true;
                    break;

                case (int)RedirectionServiceStates.IderSol:
                    idEREnabled = true;
                    solEnabled = true;
                    redirectionEnabled = true;
                    break;
            }

            if (redirectionEnabled)
            {
                sb.AppendFormat("IDER: \t{0}\n", idEREnabled ? "Enabled" : "Disabled\n");
                sb.AppendFormat("SOL: \t{0}\n", solEnabled ? "Enabled" : "Disabled\n");
            }
            else
            {
                sb.AppendFormat("Unknown state\n");
            }
            // Code below might crash if platform/sku does not support ME KVM
            if (PetsPowerProvider.CurrentPlatformType != PowerDataStructure.PlatformType.ME)
            {
                // The KVM query runs only when the current platform type is not ME.
                query = @"CIM_KVMRedirectionSAP";
                selector = "Name='KVM Redirection Service Access Point'";
                // get KVM
                var kvmObj = wsmanConnectionObject.NewReference(CimClassesUtils.GetQueryString(query, selector)).Get();
                // A null instance is reported as NA instead of being parsed.
                if (kvmObj != null)
                {
                    var kvmEnabledState = UInt32.Parse(kvmObj.GetProperty("EnabledState").ToString());

                    // EnabledState is used as an index into KVM_ENABLED_STATE_STRINGS, and values
                    // of 11 or more print NA. For example, 2 prints Enabled, 3 prints Disabled and
                    // 6 prints Enabled but Offline.
                    sb.AppendFormat("KVM: \t{0}\n", kvmEnabledState < (uint)KVM_ENABLED_STATE_STRINGS.Length ? KVM_ENABLED_STATE_STRINGS[kvmEnabledState] : "NA");
                }
                else
                {
                    sb.AppendFormat("KVM: \tNA\n");
                }
            }
            sb.AppendLine();

            logger.LogResult(sb.ToString());
        }

        /// <summary>
        /// Entry point
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            // The connection is opened before the try, so if this call fails the exception
            // propagates and Close is not reached.
            IWsmanConnection wsmanConnectionObject = ConfigMeBlock.GetWsmanConnection();
            try
            {
                GetInterfacesData(wsmanConnectionObject, ref logger);
            }
            finally
            {
                wsmanConnectionObject.Close();
            }
            // Returns true whenever no exception is thrown; a failed query reaches the caller as
            // an exception, not as false.
            return true;
        }

        /// <summary>
        /// Labels for KVM EnabledState values 0 through 10, indexed directly by the value.
        /// </summary>
        private static readonly String[] KVM_ENABLED_STATE_STRINGS =
        {
            "Unknown", "Other", "Enabled", "Disabled", "Shutting Down",
            "Not Applicable", "Enabled but Offline", "In Test", "Deferred",
            "Quiesce", "Starting"
        };
    }
}

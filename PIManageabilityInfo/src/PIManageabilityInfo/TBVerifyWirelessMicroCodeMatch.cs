/*
 * Checks through a remote MeInfo proxy that the wireless micro-code on the platform matches what
 * is required. Exec builds a service client from the configured MeEntity, pushes the firmware
 * version and platform ID to the proxy, then reads the mismatch field. A value of "no" passes and
 * any other non-empty value other than "N/A" fails. An empty or "N/A" value makes the proxy also
 * return the installed and required config IDs and the firmware and hardware WLAN values, which
 * VerifyMissmatchManually compares. Any exception is logged and reported as a failure.
 */
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using RemoteUtils;
using System;
using System.Linq;
using Utils.MeInfo;
using Utils.ResultsLog;

namespace PIManageabilityInfo
{
    /// <summary>
    /// Class for the TestBlock that verifies there is no Wireless Micro-Code Mismatch.
    /// </summary>
    [TestBlock(Description = "Verifies there is no Wireless Micro-code Mismatch", Name = "VerifyWirelessMicroCodeMatch")]
    class TBVerifyWirelessMicroCodeMatch : ITestBlock
    {
        #region Members

        /// <summary>
        /// Passed to the service client and read for the platform version and platform ID before
        /// any MeInfo value is queried.
        /// </summary>
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        #endregion

        #region Public Interface

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                PETSServicesClient serviceClient = new PETSServicesClient(ConfigMeEntity);
                // Every value starts empty, so the checks after the proxy call still work when the
                // four manual values are never read; the lambda fills them through closure.
                var microCodeMismatch = string.Empty;
                var uCodeInstalled = string.Empty;
                var uCodeRequired = string.Empty;
                var firmwareWLAN = string.Empty;
                var hardwareWLAN = string.Empty;


                // All proxy calls happen inside this callback, and only the captured locals carry
                // their results out to the decision below.
                serviceClient.Using<IMeInfo>(proxy =>
                {
                    //First updates the firmware version and the platform ID.
                    proxy.UpdateFirmwareVersion(RemoteSutInformation.GetFwVersionByPlatformVersion(ConfigMeEntity.SystemBlock.PlatformData.Platform));

                    proxy.UpdatePlatformID(ConfigMeEntity.SystemBlock.PlatformData.PlatformID);

                    //When no mismatch value is reported, the individual values are read for a manual comparison.
                    microCodeMismatch = proxy.WirelessMicroCodeMismatch;
                    // This uses the same empty-or-"N/A" test as the branch below, so the four
                    // extra values are fetched only when the manual comparison will use them. A
                    // null mismatch value would throw on Trim and end up in the catch.
                    if(String.IsNullOrEmpty(microCodeMismatch.Trim()) || microCodeMismatch.Equals("N/A", StringComparison.InvariantCultureIgnoreCase))
                    {
                        uCodeInstalled = proxy.WirelessMCodeConfigIDInstalled;
                        uCodeRequired = proxy.WirelessMCodeConfigIDRequired;
                        firmwareWLAN = proxy.WirelessInFirmware;
                        hardwareWLAN = proxy.WirelessInHardware;
                    }

                });

                // The comparison ignores case, so "No" also passes, but the value is not trimmed
                // here, so " no " falls through to the failure branch.
                if (microCodeMismatch.Equals("no",StringComparison.InvariantCultureIgnoreCase))
                {
                    logger.LogActionAndResult("Extract 'Wireless Micro-code Mismatch' from MeInfo and verify there is no mismatch" ,"Success. Micro-code matches.");
                    return true;
                }
                else if (String.IsNullOrEmpty(microCodeMismatch.Trim()) || microCodeMismatch.Equals("N/A", StringComparison.InvariantCultureIgnoreCase))
                {
                    return VerifyMissmatchManually(logger, uCodeInstalled, uCodeRequired, firmwareWLAN, hardwareWLAN);
                }
                else
                {
                    //anything else is a failure
                    logger.LogActionAndResult("Extract 'Wireless Micro-code Mismatch' from MeInfo and verify there is no mismatch", "Failure. Wireless Micro-code Mismatch");

                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, from the remote calls or from a null value, ends up here, is
                // logged with its full text and turns into a failed test.
                logger.LogActionAndResult("Failure. \n Error Occurred : {0}", ex.ToString());
                return false;
            }

        }

        /// <summary>
        /// Logs all four values, then runs two checks in order: the installed config ID must equal
        /// the required one, then firmware WLAN must equal hardware WLAN. Both comparisons ignore
        /// case and fail when the first value is "N/A", so a pair of "N/A" values never counts as a
        /// match. For example, "A1" and "a1" followed by "Yes" and "yes" passes, while "N/A" and
        /// "N/A" fails. Null inputs throw and are caught in Exec.
        /// </summary>
        private static bool VerifyMissmatchManually(IResultLogger logger, string uCodeInstalled, string uCodeRequired, string firmwareWLAN, string hardwareWLAN)
        {
            logger.LogActionAndResult("Extracting Wireless Micor-code relevant values from MeInfo and verifying there is no mismatch", "Start");
            logger.LogActionAndResult("WLAN uCode Config ID Installed Value is :", uCodeInstalled);
            logger.LogActionAndResult("WLAN uCode Config ID Required Value is :", uCodeRequired);
            logger.LogActionAndResult("Wireless LAN in Firmware  Value is :", firmwareWLAN);
            logger.LogActionAndResult("Wireless LAN Hardware Value is :", hardwareWLAN);


            logger.LogAction("Checking Equality of WLAN uCode Config ID Required  and WLAN uCode Config ID Installed values");
            if (uCodeInstalled.Equals(uCodeRequired, StringComparison.InvariantCultureIgnoreCase) && !uCodeInstalled.Equals("N/A", StringComparison.InvariantCultureIgnoreCase))
            {
                logger.LogResult("Success. \"WLAN uCode Config ID Required\"  and \"WLAN uCode Config ID Installed\" values are equal");

                //Check if “Wireless LAN in Firmware”(HWA_Value) and “Wireless LAN Hardware”(HWS_Value) are identical:
                logger.LogAction("Checking Equality of \"Wireless LAN in Firmware\" and \"Wireless LAN Hardware\" values");

                if (firmwareWLAN.Equals(hardwareWLAN, StringComparison.InvariantCultureIgnoreCase) && !firmwareWLAN.Equals("N/A", StringComparison.InvariantCultureIgnoreCase))
                {
                    logger.LogResult("Success. \"Wireless LAN in Firmware \"and \"Wireless LAN Hardware\"  values are equal, Micro-code matches.");
                    return true;
                }
                else
                {
                    logger.LogResult("Failure. \"Wireless LAN in Firmware \"and \"Wireless LAN Hardware\"  values are are NOT equal, Wireless Micro-code Mismatch");
                    return false;
                }
            }
            else
            {
                logger.LogResult("Failure. \"WLAN uCode Config ID Required\" and \"WLAN uCode Config ID Installed\" values are NOT equal, Wireless Micro-code Mismatch");
                return false;
            }
        }
        #endregion

    }


}

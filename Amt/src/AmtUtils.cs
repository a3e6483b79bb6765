/*
 * Pings an AMT host and, if it answers, opens a Digest-authenticated session to change the power
 * package idle timeout while keeping the package already in use. It also sorts high-level API
 * exceptions into connection drops, logged as warnings, and other failures, logged as errors, for
 * a result logger.
 */
using System;
using System.Linq;
using Intel.Manageability;
using Intel.Manageability.GeneralInfo;
using ConfigMe.DataStructure.Entiteis;
using ConfigMe.DataStructure.Blocks;
using Utils;
using ConfigCore.DataStructure.Info;
using System.Net.NetworkInformation;

namespace Amt
{
    public static class AmtUtils
    {
        /// <summary>
        /// The host must answer Pinger.SendPing first. Otherwise a bare Exception with no message
        /// is thrown and no session is opened. The session is created without TLS, on the address
        /// passed in.
        /// </summary>
        public static void ChangeMeIdleTimeout(uint minutes, string username, string password, string ip)
        {
            if (Pinger.SendPing(ip))
            {
                using (IAMTInstance amt = AMTInstanceFactory.CreateEX(new ConnectionInfoEX(ip, username, password, false, string.Empty,
                    ConnectionInfoEX.AuthMethod.Digest, null, null, null)))
                {
                    Intel.Manageability.PowerPackages.LegacyPowerPackageDetails currentSettings = amt.PowerPackages.GetPowerPackage();
                    // The package read from the device is mapped to the settable enum by its name,
                    // so Enum.Parse throws if SupportedSetPowerPackage has no member of that name.
                    // The new details pair the requested minutes with this same package.
                    Intel.Manageability.PowerPackages.SupportedSetPowerPackage currentPowerPackage = (Intel.Manageability.PowerPackages.SupportedSetPowerPackage)Enum.Parse(typeof(Intel.Manageability.PowerPackages.SupportedSetPowerPackage), currentSettings.PowerPackage.ToString());
                    Intel.Manageability.PowerPackages.PowerPackageDetails newSettings = new Intel.Manageability.PowerPackages.PowerPackageDetails(minutes, currentPowerPackage);
                    amt.PowerPackages.SetPowerPackage(newSettings);
                }
            }
            else
            {
                throw new Exception();
            }

        }

        /// <summary>
        /// Returns true only when the message contains the exact, case-sensitive text "Unable to
        /// connect", logged as a Warning. Any other exception is logged as Failed with its message
        /// and returns false.
        /// </summary>
        public static bool HandleHLAPIExceptions(Exception ex, ref Utils.ResultsLog.IResultLogger logger)
        {
            if (ex.Message.Contains("Unable to connect"))
            {
                logger.LogActionAndResult("Warning", "Something went wrong while connecting with AMT , most probably a onnection drop.");
                return true;
            }
            logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
            return false;

        }

    }
}

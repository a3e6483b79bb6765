/*
 * Static scanner helpers: an issuer check that can log the failure reason on a factor, and a
 * registry read of a factor DLL path that does not throw.
 */
using AuthenticateCheck.Common;
using FactorCheckLibrary.Configuration;
using FactorCheckLibrary.Output;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Management;

namespace FactorCheckLibrary.Scanner
{
    class ScannerUtilities
    {
        /// <summary>
        /// The detail text from SigningUtility is added as a High-verbosity info message only when
        /// verification fails, the text is non-empty and a factor was given.
        /// </summary>
        public static bool verifyIssuer(string filePath, List<string> issuers, Factor factor = null)
        {
            string info = null;
            bool retVal = Common.SigningUtility.verifyIssuer(filePath, issuers, out info);
            if (!retVal && !string.IsNullOrEmpty(info) && factor != null)
            {
                factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, info));
            }
            return retVal;
        }

        /// <summary>
        /// Returns null both when the value is missing or empty and when the lookup throws. Only
        /// the latter sets errorMessage, which lets callers tell the two cases apart.
        /// </summary>
        public static string ReadFactorDllFromRegistry(bool checking32Bit, Configuration.FactorDll factorDll, out string errorMessage)
        {
            string subKey = factorDll.RegistryKey;
            string valueName = factorDll.RegistryValueName;

            string regValue = null;
            errorMessage = null;

            try
            {
                regValue = OperatingSystemUtils.readRegistryString(subKey, valueName, checking32Bit);
                if (string.IsNullOrEmpty(regValue))
                {
                    return null;
                }
            }
            catch (Exception exp)
            {
                errorMessage = "Factor dll lookup failure: " + exp.Message ;
                return null;
            }

            return regValue; ;
        }
    }
}

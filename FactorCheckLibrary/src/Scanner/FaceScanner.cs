using AuthenticateCheck.Common;
using FactorCheckLibrary.Configuration;
using System;
using System.Collections.Generic;
using System.IO;

namespace FactorCheckLibrary.Scanner
{
    /// <summary>
    /// Finds a face camera through Windows Biometric Framework and the face factor DLLs through the
    /// registry.
    /// </summary>
    public class FaceScanner : ScannerBase, FaceScannable
    {
        public bool HasGoodFaceDevice(out string errorMessage)
        {
            errorMessage = null;
            try
            {
                IntPtr unitArrayPtr;
                int unitCount;
                UInt32 ret = BioScanner.WinBioEnumBiometricUnits(BioScanner.WinBioBiometricType.FacialFeatures, out unitArrayPtr, out unitCount);
                if (ret != 0)
                {
                    errorMessage = "WinBioEnumBiometricUnits has failed with error: 0x" + ret.ToString("X");
                    return false;
                }
                BioScanner.WinBioFree(unitArrayPtr);
                return unitCount > 0;
            }
            catch (Exception e)
            {
                errorMessage = "Reading the biometric units has failed: " + e.Message;
                return false;
            }
        }

        public string GetFactorDllPath(FactorDll factorDll, out string errorMessage)
        {
            string regValue = ScannerUtilities.ReadFactorDllFromRegistry(true, factorDll, out errorMessage);
            return string.IsNullOrEmpty(regValue) ? null : Environment.ExpandEnvironmentVariables(regValue);
        }

        public string GetFactorDllPath64(FactorDll factorDll, out string errorMessage)
        {
            string regValue = ScannerUtilities.ReadFactorDllFromRegistry(false, factorDll, out errorMessage);
            return string.IsNullOrEmpty(regValue) ? null : Environment.ExpandEnvironmentVariables(regValue);
        }

        public bool DoesDllExist(string dllFullPath, FactorDll factorDll, out string errorMessage)
        {
            errorMessage = null;
            if (File.Exists(dllFullPath))
            {
                return true;
            }
            errorMessage = "Dll not found in path: " + dllFullPath;
            return false;
        }

        public bool IsDllSigned(string dllFullPath, List<string> issuers, out string errorMessage)
        {
            return Common.SigningUtility.verifyIssuer(dllFullPath, issuers, out errorMessage);
        }
    }
}

/*
 * Checks a machine's soft fingerprint support and records the findings on a Factor.
 * HasGoodSoftFingerprintDevice asks BioScanner's Windows Biometric Framework calls whether any
 * fingerprint units exist. CheckSoftFingerprintFactor validates the configured soft-factor DLL
 * paths and turns the first failed check into a reason and a status. AddSoftFPNote appends an
 * informational note depending on a device flag the caller passes in.
 */
using System;
using System.IO;
using FactorCheckLibrary.Configuration;
using FactorCheckLibrary.Output;
using System.Security;
using AuthenticateCheck.Common;
using FactorCheckLibrary.ResourceStrings;

namespace FactorCheckLibrary.Scanner
{
    [SuppressUnmanagedCodeSecurity]
    public class SoftFPScanner
    {
        /// <summary>
        /// True only when enumeration succeeds and reports at least one unit; a nonzero return code
        /// or any exception gives false instead of propagating.
        /// </summary>
        public static bool HasGoodSoftFingerprintDevice
        {
            get
            {
                try
                {
                    IntPtr unitArrayPtr;
                    int unitCount;
                    UInt32 ret = BioScanner.WinBioEnumBiometricUnits(BioScanner.WinBioBiometricType.Fingerprint, out unitArrayPtr, out unitCount);
                    // Zero is the success code, and only then is the returned unit array freed.
                    // The count is a separate out value, so reading it after the free is still
                    // valid: 2 units gives true, 0 gives false.
                    if (ret == 0)
                    {
                        BioScanner.WinBioFree(unitArrayPtr);
                        return unitCount > 0;
                    }
                    else
                    {
                        return false;
                    }
                } catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The checks run in a fixed order: path configured, file exists, file signed. The first
        /// failure adds one reason and returns Supported, so later checks and the 64-bit block are
        /// skipped. ReadyForUse is returned only when every check passes.
        /// </summary>
        public static Factor.FactorStatus CheckSoftFingerprintFactor(FingerprintScannable fingerprintScanner, Factor factor)
        {
            // Check registry key and then use filepath

            String path = fingerprintScanner.SoftFactorDllPath;
            if (String.IsNullOrEmpty(path))
            {
                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.SoftMissingRegistryKey));
                return Factor.FactorStatus.Supported;
            }
            // The filename info is recorded before the existence check, so it appears even when
            // the file is missing. Each "|" in the resource text is replaced with the output
            // indent.
            factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, String.Format(SecureFPMessages.IPTSecureFPFilename, Path.GetFileName(path)).Replace("|", FactorOutputManager.INDENT)));
            if (!fingerprintScanner.DoesSoftDllExist(path))
            {
                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.SoftFactorDllMissing));
                return Factor.FactorStatus.Supported;
            }
            if (!fingerprintScanner.IsSoftDllSigned(path))
            {
                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.SoftFactorDllNotSigned));
                return Factor.FactorStatus.Supported;
            }

            // On a 64-bit OS the same three checks repeat for the 64-bit path with the 64-bit
            // messages. On other systems this block is skipped and the first path alone decides
            // the status.
            if (OperatingSystemUtils.Is64BitOperatingSystem)
            {
                String path64 = fingerprintScanner.SoftFactorDllPath64;
                if (String.IsNullOrEmpty(path64))
                {
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.SoftMissingRegistryKey64));
                    return Factor.FactorStatus.Supported;
                }
                factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, String.Format(SecureFPMessages.IPTSecureFPFilename64, Path.GetFileName(path64)).Replace("|", FactorOutputManager.INDENT)));
                if (!fingerprintScanner.DoesSoftDllExist(path64))
                {
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.SoftFactorDllMissing64));
                    return Factor.FactorStatus.Supported;
                }
                if (!fingerprintScanner.IsSoftDllSigned(path64))
                {
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.SoftFactorDllNotSigned64));
                    return Factor.FactorStatus.Supported;
                }
            }

            return Factor.FactorStatus.ReadyForUse;
        }
        
        /// <summary>
        /// When the flag is false the factor is left unchanged.
        /// </summary>
        public static void AddSoftFPNote(Factor factor, bool hasGoodSoftFingerprintDevice)
        {
            if (!hasGoodSoftFingerprintDevice) {
                return;
            }

            factor.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.SoftFingerprintNote.Replace("|", FactorOutputManager.INDENT)));
        }
   
  
    }
}

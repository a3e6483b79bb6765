/*
 * Exposes two winbio.dll functions: one enumerates the biometric units of one type and the other
 * frees the buffer that enumeration allocates.
 */
using AuthenticateCheck.Common.Exceptions;
using Microsoft.Win32;
using System;
using System.Runtime.InteropServices;

namespace FactorCheckLibrary.Scanner
{
    public class BioScanner
    {
        private const string WinBioDllName = "winbio.dll";

        #region enum
        public enum WinBioBiometricType
        {
            FacialFeatures = 0x00000002,
            Fingerprint = 0x00000008
        }

        public enum WinBioErrorCodes : uint
        {
            S_OK = 0,
            Disabled = 0x80098032
        };
        #endregion
        #region dllimport
        /// <summary>
        /// The native count is pointer-sized, so it is declared as UIntPtr and narrowed by the
        /// wrapper below.
        /// </summary>
        [DllImport(WinBioDllName, EntryPoint = "WinBioEnumBiometricUnits", SetLastError = true)]
        private static extern UInt32 WinBioEnumBiometricUnitsNative(WinBioBiometricType factor, out IntPtr unitSchemaArray, out UIntPtr unitCount);

        /// <summary>
        /// Returns the native result code unchanged, to be compared with WinBioErrorCodes.
        /// unitCount is narrowed from 64 bits to int by a cast. The returned unitSchemaArray must
        /// later be passed to WinBioFree.
        /// </summary>
        public static UInt32 WinBioEnumBiometricUnits(WinBioBiometricType factor, out IntPtr unitSchemaArray, out int unitCount)
        {
            UIntPtr count;
            UInt32 result = WinBioEnumBiometricUnitsNative(factor, out unitSchemaArray, out count);
            unitCount = (int)count.ToUInt64();
            return result;
        }

        [DllImport(WinBioDllName, EntryPoint = "WinBioFree", SetLastError = true)]
        public static extern UInt32 WinBioFree(IntPtr address);
        #endregion
    }
}

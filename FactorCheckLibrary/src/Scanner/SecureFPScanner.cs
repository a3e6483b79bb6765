/*
 * Checks a fingerprint setup against the settings of a SecureFPFactor. It checks for a present
 * sensor with a configured hardware ID whose driver is loaded and started, and whether the driver
 * and factor DLLs exist, carry a configured issuer's signature and meet the minimum version. It
 * also finds where the factor DLLs are registered. The factor given to the constructor also
 * collects the output: most checks add info, error or reason messages to it, so a repeated
 * property read repeats them. Paths are recomputed on every read from the system directory, the
 * registry and environment variables.
 */
using AuthenticateCheck.Common;
using AuthenticateCheck.Common.Exceptions;
using FactorCheckLibrary.Configuration;
using FactorCheckLibrary.Configuration.SecureFP;
using FactorCheckLibrary.Output;
using FactorCheckLibrary.ResourceStrings;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace FactorCheckLibrary.Scanner
{
    public class SecureFPScanner : ScannerBase, FingerprintScannable
    {
        private const int BUFFER_SIZE = 1024;
        /// <summary>
        /// Device setup class passed by ref to SetupDiGetClassDevs, which needs a variable rather
        /// than a constant.
        /// </summary>
        static Guid FingerprintGuid = new Guid("{53d29ef7-377c-4d14-864b-eb3a85769359}");

        SecureFPFactor fpConfig;
        /// <summary>
        /// Requires the exact SecureFPFactor type, so a derived type is rejected with
        /// AuthenticateCheckException. A null argument fails earlier, at GetType, with
        /// NullReferenceException.
        /// </summary>
        public SecureFPScanner(Factor secureFPFactor)
        {
            if (secureFPFactor.GetType() != typeof(SecureFPFactor))
            {
                throw new AuthenticateCheckException(ErrorStrings.FpInvalidFactorTypeMessage);
            }
            this.fpConfig = (secureFPFactor as SecureFPFactor);
        }

        public string DriverDLLName
        {
            get
            {
                return Path.GetFileName(DriverDllPath);
            }
        }

        /// <summary>
        /// Path1 is used if that file exists; otherwise Path2 is returned without any existence
        /// check. The parts are joined by plain concatenation, so each configured path must begin
        /// with a separator, e.g. C:\Windows\system32 plus \drivers\a.dll.
        /// </summary>
        private string DriverDllPath
        {
            get
            {
                if (File.Exists(Environment.SystemDirectory + fpConfig.ProtectedFingerprint.DriverDll.Path1))
                {
                    return Environment.SystemDirectory + fpConfig.ProtectedFingerprint.DriverDll.Path1;
                }

                return Environment.SystemDirectory + fpConfig.ProtectedFingerprint.DriverDll.Path2;
            }
        }

        public bool HasGoodSoftFingerprintDevice
        {
            get
            {
                return SoftFPScanner.HasGoodSoftFingerprintDevice;
            }
        }

        /// <summary>
        /// Reads the soft fingerprint result first so failure branches can add the matching note.
        /// Returns true only when the device set opens, a present device matches a configured
        /// hardware ID, and its node reports both driver loaded and started. Most false paths leave
        /// a reason on fpConfig.
        /// </summary>
        public bool HasGoodFingerprintDevice
        {
            get
            {
                bool isSoftfingerprintGood = HasGoodSoftFingerprintDevice;
                // DIGCF_PRESENT limits the set to devices currently present.
                SetupAPI.SafeDevInfoHandle lpDeviceInfoSet = SetupAPI.Wrappers.SetupDiGetClassDevs(ref FingerprintGuid, null, IntPtr.Zero, SetupAPI.DIGetClassFlags.DIGCF_PRESENT);
                if (lpDeviceInfoSet.IsInvalid)
                {
                    fpConfig.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.SecureFingerprintType.Replace("|", FactorOutputManager.INDENT)));
                    fpConfig.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, "Invalid FP device handle"));
                    fpConfig.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.FingerprintSensorNotDetected));
                    SoftFPScanner.AddSoftFPNote(fpConfig, isSoftfingerprintGood);

                    return false;
                }

                SetupAPI.DevInfoData driData = new SetupAPI.DevInfoData();
                driData.size = Marshal.SizeOf(driData);
                string errorMessage = "";
                // When no device matches but the soft fingerprint device is good, false is
                // returned with no messages at all.
                if (!getFirstSynapticsDevice(lpDeviceInfoSet, ref driData, out errorMessage))
                {
                    if (isSoftfingerprintGood)
                        return false;
                    else
                    {
                        fpConfig.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, errorMessage));
                        fpConfig.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.FingerprintSensorNotDetected));
                        return false;
                    }
                }
                // The sensor type info is written on this path and on the invalid-handle path, but
                // not when no device matches.
                fpConfig.AddInfo(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.SecureFingerprintType.Replace("|", FactorOutputManager.INDENT)));
                uint driStatus;
                uint problemNumber;
                bool retVal = true;

                
                // A non-zero return is a CONFIGRET failure, and the status flags are then not
                // examined.
                if (SetupAPI.Wrappers.CM_Get_DevNode_Status(out driStatus, out problemNumber, driData.devInst, 0) != 0)
                {
                    fpConfig.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, "Reading from device manager has failed with error: " + Marshal.GetLastWin32Error()));
                    fpConfig.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.FingerprintSensorNotDetected));
                    SoftFPScanner.AddSoftFPNote(fpConfig, isSoftfingerprintGood);
                    retVal = false;
                }
                else if ((driStatus & (uint)SetupAPI.DeviceStatus.DN_DRIVER_LOADED) == 0 || (driStatus & (uint)SetupAPI.DeviceStatus.DN_STARTED) == 0)
                {
                    fpConfig.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, SecureFPMessages.FingerprintSensorDisabled));
                    SoftFPScanner.AddSoftFPNote(fpConfig, isSoftfingerprintGood); ;
                    retVal = false;
                }

                return retVal;
            }
        }



        /// <summary>
        /// Walks device indexes from 0 until SetupDiEnumDeviceInfo fails. Each device's hardware ID
        /// list is compared with the configured HardwareIDs by exact, case-sensitive string match.
        /// On the first match, deviceInfoData is left filled for the caller. When the walk ends,
        /// the last Win32 error tells running out of devices (ERROR_NO_MORE_ITEMS, reported as no
        /// matching hardware ID) apart from an enumeration failure, whose code goes into
        /// errorMessage.
        /// </summary>
        private bool getFirstSynapticsDevice(SetupAPI.SafeDevInfoHandle hDevInfo, ref SetupAPI.DevInfoData deviceInfoData, out string errorMessage)
        {
            errorMessage = "";
            uint deviceIndex;
            for (deviceIndex = 0; SetupAPI.Wrappers.SetupDiEnumDeviceInfo(hDevInfo, deviceIndex, ref deviceInfoData); deviceIndex++)
            {
                List<string> hardwareIndex = (List<string>)SetupAPI.GetRegistryProperty(hDevInfo, ref deviceInfoData, SetupAPI.RegPropertyType.SPDRP_HARDWAREID);
                if (hardwareIndex != null && fpConfig.ProtectedFingerprint.HardwareIDs.Intersect(hardwareIndex).Any())
                {
                    return true;
                }
            }



            int error = Marshal.GetLastWin32Error();
            if (error != SetupAPI.ERROR_NO_MORE_ITEMS)
            {
                errorMessage = "SetupDiEnumDeviceInfo has failed with error: " + error;

                return false;
            }
            //no devices found
            errorMessage = SecureFPMessages.NoAppropriateHardwareIDFound;
            return false;
        }

        
        /// <summary>
        /// Reads with checking32Bit set and expands environment variables. Returns null when the
        /// value is missing or the lookup failed; a failed lookup also logs an error.
        /// </summary>
        public string FactorDllPath
        {
            get
            {
                string regValue = ReadFactorDllFromRegistry(true, fpConfig.ProtectedFingerprint.FactorDll);
                if (string.IsNullOrEmpty(regValue))
                {
                    return null;
                }

                return Environment.ExpandEnvironmentVariables(regValue);
            }
        }

        /// <summary>
        /// Reads with checking32Bit false, expands variables, then swaps the ProgramFiles value for
        /// ProgramW6432. In a 32-bit process, C:\Program Files (x86)\x.dll becomes C:\Program
        /// Files\x.dll; in a 64-bit process both variables are equal and nothing changes. Replace
        /// throws if ProgramFiles is unset.
        /// </summary>
        public string FactorDllPath64
        {
            get
            {
                string regValue = ReadFactorDllFromRegistry(false, fpConfig.ProtectedFingerprint.FactorDll);
                if (string.IsNullOrEmpty(regValue))
                {
                    return null;
                }

                regValue = Environment.ExpandEnvironmentVariables(regValue);
                return regValue.Replace(Environment.GetEnvironmentVariable("ProgramFiles"), Environment.GetEnvironmentVariable("ProgramW6432"));

            }
        }

        /// <summary>
        /// Joins the SystemX86 folder with the configured name, then expands variables. A rooted
        /// configured name replaces the folder entirely, and a null one makes Path.Combine throw.
        /// </summary>
        public string UWPFactorDllPath
        {
            get
            {
                string fullPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.SystemX86), fpConfig.ProtectedFingerprint.UWPFactorDLL);
                if (string.IsNullOrEmpty(fullPath))
                {
                    return null;
                }
                return Environment.ExpandEnvironmentVariables(fullPath);
            }

        }

        /// <summary>
        /// Same as above, but joined with Environment.SystemDirectory and the UWPFactorDLL64
        /// setting.
        /// </summary>
        public string UWPFactorDllPath64
        {
            get
            {
                string fullPath = Path.Combine(Environment.SystemDirectory, fpConfig.ProtectedFingerprint.UWPFactorDLL64);
                if (string.IsNullOrEmpty(fullPath))
                {
                    return null;
                }
                return Environment.ExpandEnvironmentVariables(fullPath);

            }
        }
        
        /// <summary>
        /// With silent set, a missing file returns false without adding an error.
        /// </summary>
        public bool DoesDllExist(string dllFullPath, bool silent = false)
        {
            if (File.Exists(dllFullPath))
                return true;
            if (!silent)
                fpConfig.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, "Dll not found in path: " + dllFullPath));

            return false;
        }

        /// <summary>
        /// Checks against the protected fingerprint issuers; a failure detail is added to fpConfig
        /// as info.
        /// </summary>
        public bool IsDllSigned(string dllFullPath)
        {
            return ScannerUtilities.verifyIssuer(dllFullPath, fpConfig.ProtectedFingerprint.Issuers, fpConfig);
        }

        /// <summary>
        /// Has no silent option, unlike DoesDllExist. DriverDllPath is recomputed for both the
        /// check and the message, so the Path1 file test runs again each time.
        /// </summary>
        public bool DoesDriverDllExists
        {
            get
            {
                if (File.Exists(DriverDllPath))
                    return true;
                fpConfig.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, "Dll not found in path: " + DriverDllPath));

                return false;
            }
        }

        public bool IsDriverDllSigned
        {
            get
            {
                return ScannerUtilities.verifyIssuer(DriverDllPath, fpConfig.ProtectedFingerprint.Issuers, fpConfig);
            }
        }

        public Version DriverVersion
        {
            get
            {
                string version = "";
                try
                {
                    version = FileVersionInfo.GetVersionInfo(DriverDllPath).ProductVersion;
                }
                catch
                {
                    fpConfig.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, "Failed to read dll version from path: " + DriverDllPath));
                    return null;
                }
                try
                {
                    return new Version(version);
                }
                catch
                {
                    fpConfig.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, "Failed to parse dll version: " + version));
                    return null;
                }
            }
        }

        public bool IsGoodDriverVersion
        {
            get
            {
                return DriverVersion >= fpConfig.ProtectedFingerprint.DriverDll.MinimumVersion;
            }
        }

        public Version MinDriverVersion
        {
            get
            {
                return fpConfig.ProtectedFingerprint.DriverDll.MinimumVersion;
            }
        }

        /// <summary>
        /// Unlike ScannerUtilities.ReadFactorDllFromRegistry, this reports a lookup exception by
        /// adding an error to fpConfig. A missing or empty value returns null without a message.
        /// </summary>
        private string ReadFactorDllFromRegistry(bool checking32Bit, Configuration.FactorDll factorDll)
        {
            string subKey = factorDll.RegistryKey;
            string valueName = factorDll.RegistryValueName;

            string regValue = null;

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
                fpConfig.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, "FP dll lookup failure: " + exp.Message));
                return null;
            }

            return regValue; ;
        }



        /// <summary>
        /// Same as FactorDllPath, but for the SoftFingerprint DLL setting.
        /// </summary>
        public string SoftFactorDllPath
        {
            get
            {
                string regValue = ReadFactorDllFromRegistry(true, fpConfig.SoftFingerprint.FactorDll);
                if (string.IsNullOrEmpty(regValue))
                {
                    return null;
                }

                return Environment.ExpandEnvironmentVariables(regValue);
            }
        }

        /// <summary>
        /// Same as FactorDllPath64, including the ProgramFiles to ProgramW6432 swap, for the
        /// SoftFingerprint setting.
        /// </summary>
        public string SoftFactorDllPath64
        {
            get
            {
                string regValue = ReadFactorDllFromRegistry(false, fpConfig.SoftFingerprint.FactorDll);
                if (string.IsNullOrEmpty(regValue))
                {
                    return null;
                }

                regValue = Environment.ExpandEnvironmentVariables(regValue);
                return regValue.Replace(Environment.GetEnvironmentVariable("ProgramFiles"), Environment.GetEnvironmentVariable("ProgramW6432"));

            }
        }

        /// <summary>
        /// Always logs a missing file; there is no silent option here.
        /// </summary>
        public bool DoesSoftDllExist(string dllFullPath)
        {
            if (File.Exists(dllFullPath))
                return true;
            fpConfig.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.High, "Dll not found in path: " + dllFullPath));

            return false;
        }

        /// <summary>
        /// Uses the SoftFingerprint issuers, not the protected ones.
        /// </summary>
        public bool IsSoftDllSigned(string dllFullPath)
        {
            return ScannerUtilities.verifyIssuer(dllFullPath, fpConfig.SoftFingerprint.Issuers, fpConfig);
        }
    }

}

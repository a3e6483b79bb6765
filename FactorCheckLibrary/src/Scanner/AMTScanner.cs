using AuthenticateCheck.Common;
using AuthenticateCheck.Common.Exceptions;
using System;
using System.Management;

namespace FactorCheckLibrary.Scanner
{
    public class AMTScanner : ScannerBase,  AMTScannable
    {
        public enum AmtProvisioningState
        {
            Pre_NotProvisioned = 0,
            In_Provisioning = 1,
            Post_Provisioned = 2,
            Unknown = 3
        };

        /// <summary>
        /// Determines whether the platform is vPro or not
        /// </summary>
        public bool IsPlatformVpro
        {
            get
            {
                try
                {
                    // Any failure in the platform query is treated as not vPro, so this getter
                    // never throws.
                    return PlatformDetectionWrapper.IsPlatformVpro0();
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Determines whether the AMT capabilities are enabled
        /// </summary>
        public bool IsAMTEnabled
        {
            get
            {
                try
                {
                    // Any failure in the query reads as disabled rather than throwing.
                    return PlatformDetectionWrapper.IsCapabilityEnabled(PlatformDetectionWrapper.CAPABILITY_TYPE.AMT);                    
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets the Version of the AMT features
        /// </summary>
        private Version AMTversion
        {
            get
            {
                try
                {
                    var versionStruct = new PlatformDetectionWrapper.VersionStruct();

                    // Both a false return and an exception give an empty Version (0.0), which
                    // IsGoodAMTVersion treats as no AMT found.
                    if (!PlatformDetectionWrapper.GetAMTVersion(ref versionStruct))
                    {
                        return new Version();
                    }
                    return versionStruct.Version;
                }
                catch
                {
                    return new Version();
                }
            }
        }

        /// <summary>
        /// Determines whether the given version is good or not
        /// </summary>
        /// <param name="foundVersion"> returns the actual version of the software found. If no version is found creates a new Version object.</param>
        public bool IsGoodAMTVersion(Version minimumVersion, out Version foundVersion)
        {
            foundVersion = AMTversion;            
            // A 0.0 version means the lookup failed, so it fails even when minimumVersion is also
            // 0.0.
            if (foundVersion == null || (foundVersion.Major == 0 && foundVersion.Minor == 0))
            {
                return false;
            }
            // Compares component by component, e.g. 11.8 >= 11.0 is true and 10.9 >= 11.0 is
            // false.
            return foundVersion >= minimumVersion;
        }


        /// <summary>
        /// Returns AMTs ProvisioningState.
        /// </summary>
        public AmtProvisioningState ProvisioningState
        {
            get
            {
                // Always reports Unknown; no state is actually read here.
                return AmtProvisioningState.Unknown;
            }
        }
     }
}

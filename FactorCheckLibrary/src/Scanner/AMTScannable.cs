using System;

namespace FactorCheckLibrary.Scanner
{
    public interface AMTScannable : Scannable
    {
        /// <summary>
        /// Determines if the test is running on a vPro platform.
        /// </summary>
        bool IsPlatformVpro { get; }

        /// <summary>
        /// Determines if AMT is enabled on the system.
        /// </summary>
        bool IsAMTEnabled { get; }

        /// <summary>
        /// Determines the provisioning state of AMT.
        /// </summary>
        AMTScanner.AmtProvisioningState ProvisioningState { get; }

        /// <summary>
        /// Determines if the AMT version meets the minimum requirement.
        /// </summary>
        /// <param name="minimumVersion"></param>
        /// <param name="foundVersion"></param>
        /// <returns>TRUE if the AMT version exceed the minimum version.</returns>
        bool IsGoodAMTVersion(Version minimumVersion, out Version foundVersion);
    }
}

/*
 * Scanner queries for the protected PIN factor: PTD status and extended status, graphics software
 * version against a minimum, ME software version, and whether JHI is running.
 */
using static AuthenticateCheck.Common.PlatformDetectionWrapper;
using System;

namespace FactorCheckLibrary.Scanner
{
    public interface ProtectedPINScannable : Scannable
    {
        PTDStatus IsPtdEnabledAndWorking { get; }

        /// <summary>
        /// Extended status for PTD
        /// </summary>
        ulong ExtendedStatus { get; }

        GraphicsVersionStatus IsGoodGraphicsSoftware(Version minimumVersion, out Version foundVersion);

        Version GetMESoftwareVersion();

        bool IsJHIRunning();
    }
}

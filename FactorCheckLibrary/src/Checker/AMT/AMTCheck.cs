/*
 * Decides whether an AMT location factor is usable on this machine and records the outcome on the
 * factor itself. CheckFactor runs the base check and requires an AMTLocation. It then asks the
 * AMTScannable scanner for platform capability, for the firmware version against the factor's
 * minimum, and for the enabled state, and finally queries Windows services for LMS. Results go
 * back as a status plus reason, info or warning messages. The boolean result is false only when
 * the base check fails, and true for every outcome this class decides itself.
 */
using AuthenticateCheck.Common.Exceptions;
using FactorCheckLibrary.Configuration.AMT;
using FactorCheckLibrary.ResourceStrings;
using FactorCheckLibrary.Scanner;

namespace FactorCheckLibrary.Checker.AMT
{
    public class AMTCheck : FactorCheckerBase
    {
        /// <summary>
        /// Casts the inherited Scanner and throws, rather than returning null, when it holds
        /// another scanner type, so later calls can use the result directly.
        /// </summary>
        private AMTScannable AmtScanner
        {
            get
            {
                if (!(Scanner is AMTScannable))
                    throw new AuthenticateCheckException("Wrong Scannable Type: " + Scanner.GetType().Name);
                return Scanner as AMTScannable;
            }
        }

        public override bool CheckFactor(Configuration.Factor factor)
        {
            if (!base.CheckFactor(factor))
            {
                return false;
            }

            if (!(factor is AMTLocation))
            {
                throw new AuthenticateCheckException(ErrorStrings.AMTInvalidFactorTypeMessage);
            }

            AMTLocation amtFactor = factor as AMTLocation;

            // A platform without this capability stops the check here, before any version or
            // enabled query is made, and still returns true because a status was decided.
            if (!AmtScanner.IsPlatformVpro)
            {
                factor.AddReason(new Output.FactorOutputMessage(Output.FactorOutputMessage.Verbosity.Low, AMTLocationMessages.NotA_vProDevice));
                factor.status = Configuration.Factor.FactorStatus.NotSupported;
                return true;
            }

            System.Version activeAmtVersion;
            // activeAmtVersion is filled even when the check fails, so it is used below both for
            // the info line and to tell an unreported version from a low one.
            bool good_amt_version = AmtScanner.IsGoodAMTVersion(amtFactor.MinimumVersion, out activeAmtVersion);

            bool isAMTEnabled = AmtScanner.IsAMTEnabled;

            if (good_amt_version && isAMTEnabled)
            {
                // Version and enabled state have both passed at this point; the LMS service only
                // separates ReadyForUse from Supported, and Supported also carries a warning.
                if (isLMSInstalled())
                {
                    factor.AddInfo(new Output.FactorOutputMessage(Output.FactorOutputMessage.Verbosity.Low, string.Format(AMTLocationMessages.AMTVersionPattern_1, activeAmtVersion.ToString())));
                    factor.status = Configuration.Factor.FactorStatus.ReadyForUse;
                }
                else
                {
                    factor.AddInfo(new Output.FactorOutputMessage(Output.FactorOutputMessage.Verbosity.Low, string.Format(AMTLocationMessages.AMTVersionPattern_1, activeAmtVersion.ToString())));
                    factor.AddWarning(new Output.FactorOutputMessage(Output.FactorOutputMessage.Verbosity.Low, AMTLocationMessages.LMSNotInstalled));
                    factor.status = Configuration.Factor.FactorStatus.Supported;
                }

                return true;
            }

            // AMT not enabled
            if (!isAMTEnabled)
                factor.AddReason(new Output.FactorOutputMessage(Output.FactorOutputMessage.Verbosity.High, AMTLocationMessages.AMTNotEnabled));

            // AMT version is lower than expected
            if (!good_amt_version)
            {
                // AMT did not send version information
                if (activeAmtVersion == null || (activeAmtVersion.Major == 0 && activeAmtVersion.Minor == 0))
                {
                    factor.AddReason(new Output.FactorOutputMessage(Output.FactorOutputMessage.Verbosity.High, AMTLocationMessages.UnknownAMTVersion));
                }
                else
                {
                    // A reported version below the minimum names the required MinimumVersion, e.g.
                    // active 11.0 against minimum 12.0 yields this reason with 12.0.
                    factor.AddReason(new Output.FactorOutputMessage(Output.FactorOutputMessage.Verbosity.Low, string.Format(AMTLocationMessages.AMTVersionTooLowPattern_1, amtFactor.MinimumVersion.ToString())));
                }
            }

            // Only a version whose major part is above zero is echoed, so a 0.x value already
            // reported as unknown is not shown again.
            if (activeAmtVersion != null && activeAmtVersion.Major > 0)
                factor.AddInfo(new Output.FactorOutputMessage(Output.FactorOutputMessage.Verbosity.Low, string.Format(AMTLocationMessages.AMTVersionPattern_1, activeAmtVersion.ToString())));

            //amt is not supported
            factor.status = Configuration.Factor.FactorStatus.NotSupported;

            return true;
        }

        private bool isLMSInstalled()
        {
            // Uses WMI: any Win32_Service entry named LMS counts as installed, whatever its
            // running state.
            System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_Service WHERE Name = 'LMS'");

            if (searcher.Get().Count > 0)
            {
                return true;
            }

            return false;
        }
    }
}

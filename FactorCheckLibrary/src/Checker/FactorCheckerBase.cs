using System;
using System.Linq;
using AuthenticateCheck.Common;
using FactorCheckLibrary.Output;
using FactorCheckLibrary.Scanner;
using FactorCheckLibrary.Configuration;
using FactorCheckLibrary.ResourceStrings;

namespace FactorCheckLibrary.Checker
{
    public abstract class FactorCheckerBase
    {
        private Scannable scanner;

        /// <summary>
        /// Base check that every factor checker runs first. It resets the factor's status and
        /// reasons, then fails the factor as NotSupported with a reason when the OS is not
        /// supported.
        /// </summary>
        public virtual bool CheckFactor(Factor factor)
        {
            // Clearing first ensures reasons left over from an earlier run are not reported again.
            factor.ClearFactorStatus();

            if (!CheckOSSupport(factor))
            {
                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, ErrorStrings.UnsupportedOS));
                //If not supported set status to not supported.
                factor.status = Factor.FactorStatus.NotSupported;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if the configuration contains the current OS, and if the scanner 
        /// determined host OS indicates the user's operating system is supported
        /// </summary>
        /// <param name="factor">The configuration factor</param>
        /// <returns>True if the user host OS is supported. False if not.</returns>
        public bool CheckOSSupport(Factor factor)
        {
            //If Host is a server OS return false - not supported
            if (OperatingSystemUtils.IsWindowsServer())
            {
                // Server editions are rejected before the configured list is consulted, so even an
                // empty list cannot allow a server.
                return false;
            }
            //Assume no
            bool exists = false;
            //If the supported OS array is empty, then assume ALL OS supported.
            if (factor.OperatingSystems.Count() == 0)
            {
                return true;
            }
            //See if supporte OS is in configuration factor settings.
            Version hostOS = scanner.HostOSVersion;
            // Only entries with the same major.minor as the host are considered. For example, with
            // config 10.0.15063 and host 10.0.16299, the host is newer and is supported without
            // any UBR test. When the versions are exactly equal, support depends on the entry's
            // UBR. Entries older or newer than the host never match.
            foreach (FactorCheckLibrary.Configuration.Bluetooth.OperatingSystemVersion v in factor.OperatingSystems)
            {
                if (v.Version.Major == hostOS.Major && v.Version.Minor == hostOS.Minor)
                {
                    //If our OS version is greater then config OS version, then 
                    //the host is supported
                    if (hostOS > v.Version)
                    {
                        // There is no break here, so later entries keep being scanned, but a later
                        // entry cannot clear exists once it is set.
                        exists = true;
                    }
                    else if (v.Version == hostOS)
                    {
                        //Check for UBR for a specific OS version
                        if (CheckSpecialVersionUBRSetting(factor, v.UBR))
                        {
                            exists = true;
                            break;
                        }
                    }
                }
            }

            return exists;
        }

        /// <summary>
        /// A UBR of -1 in the configuration means any build revision is accepted. Otherwise the
        /// host UBR read by the scanner must be known (not null and not -1) and at least the
        /// candidate. For example, candidate 608 with host 850 passes, but host 500 or an unknown
        /// host UBR fails.
        /// </summary>
        private bool CheckSpecialVersionUBRSetting(Factor factor, int ubrCandidate)
        {
            //Version wasn't set, skip
            if (ubrCandidate == -1)
            {
                return true;
            }

            int? ubrRegistryKey = scanner.UBRRegKey;
            //If host UBR is set, and its greater then our candidate then don't block
            if (null != ubrRegistryKey)
            {
                if (ubrRegistryKey.Value != -1 && ubrCandidate <= ubrRegistryKey.Value)
                {
                    return true;
                }

            }
            //Otherwise return false - not supported
            return false;
        }

        /// <summary>
        /// Must be set before CheckOSSupport runs, because the host version and UBR are read
        /// through it.
        /// </summary>
        public Scannable Scanner { get { return scanner; } set { scanner = value; } }
    }
}

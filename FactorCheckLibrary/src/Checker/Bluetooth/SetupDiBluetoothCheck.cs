/*
 * Decides whether a Bluetooth or Bluetooth Low Energy factor is usable and writes the status and
 * messages onto the factor. CheckFactor runs a fixed chain of gates: CPU, OS, build revision, and
 * a network adapter check for plain Bluetooth factors only. It then picks the first enabled
 * Bluetooth adapter whose name matches the culture-localized expected name, and hands that adapter
 * with the required driver list to CheckDriverStatus, which sets the final status. Hardware data
 * comes from the BluetoothScannable scanner. On failure paths every adapter is written out as
 * high-verbosity info.
 */
using AuthenticateCheck.Common.Exceptions;
using FactorCheckLibrary.Configuration;
using FactorCheckLibrary.Configuration.Bluetooth;
using FactorCheckLibrary.Output;
using System.Collections.Generic;
using System.Linq;
using AuthenticateCheck.Common;
using System.Text.RegularExpressions;
using FactorCheckLibrary.ResourceStrings;
using FactorCheckLibrary.Scanner;
using System;

namespace FactorCheckLibrary.Checker.Bluetooth
{
    public class SetupDiBluetoothCheck : FactorCheckerBase
    {
        /// <summary>
        /// Casts the inherited Scanner to BluetoothScannable and throws on any other type; the null
        /// check on Scanner in CheckFactor runs before the first use of this property.
        /// </summary>
        private BluetoothScannable BluetoothScanner
        {
            get
            {
                if (!(Scanner is BluetoothScannable))
                    throw new AuthenticateCheckException("Wrong Scannable Type: " + Scanner.GetType().Name);
                return Scanner as BluetoothScannable;
            }
        }

        public override bool CheckFactor(Factor factor)
        {
            // A null or wrong-typed factor returns false; only a non-null one can be given the
            // error and the NotSupported status.
            if (factor == null || !(factor is BluetoothFactor))
            {
                if (factor != null)
                {
                    factor.AddError(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, "Bad Factor Provided"));
                    factor.status = Factor.FactorStatus.NotSupported;
                }
                return false;
            }

            if (Scanner == null)
                throw new AuthenticateCheckException("Missing SetupDI Scanner...");

            BluetoothFactor bluetoothFactor = factor as BluetoothFactor;

            // The gates run in this order and the first failure ends the check; the CPU gate
            // returns true, while the OS and build revision gates return false, all with
            // NotSupported.
            if (!CheckCPUSupport(bluetoothFactor))
            {
                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, BluetoothMessages.BluetoothSupportedCPU));
                factor.status = Factor.FactorStatus.NotSupported;
                return true;
            }

            if (!CheckOSSupport(bluetoothFactor))
            {
                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, BluetoothMessages.BluetoothSupportedOS));
                factor.status = Factor.FactorStatus.NotSupported;
                return false;
            }

            if (!CheckRS4(bluetoothFactor))
            {
                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, BluetoothMessages.BluetoothSupportedOSRS4));
                factor.status = Factor.FactorStatus.NotSupported;
                return false;
            }

            if (Factor.FactorType.Bluetooth == bluetoothFactor.factorType)
            {
                // Every false path of CheckNetworkCard sets NotSupported, so this returns true;
                // Low Energy factors skip the network adapter gate entirely.
                if (!CheckNetworkCard(bluetoothFactor))
                    return factor.status == Factor.FactorStatus.NotSupported;
            }

            var NetworkCards = BluetoothScanner.BluetoothAdapters;

            if (NetworkCards == null || NetworkCards.Count == 0)
            {
                var reason = new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, BluetoothMessages.NoIntelWirelessBluetoothFound);

                factor.AddReason(reason);
                factor.status = Factor.FactorStatus.NotSupported;

                return true;
            }

            BluetoothWirelessCard realWirelessCard = null;
            // Picks the first adapter that is enabled and whose name exactly (ordinal,
            // case-sensitive) equals the expected name for the current culture; later matches are
            // ignored.
            foreach (var btAdapter in NetworkCards)
            {
                var curBtAdapter = BluetoothScanner.GetBluetoothWirelessCard(btAdapter);

                if (curBtAdapter.Enabled 
                    && curBtAdapter.BluetoothName.Equals(GetLocalizedBluetoothName(bluetoothFactor.BluetoothName))
                    )
                {
                    realWirelessCard = curBtAdapter;
                    break;
                }
            }

            // With no match, every adapter is listed so the output shows what was found instead.
            if (realWirelessCard == null)
            {
                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, BluetoothMessages.NoSupportedIntelWirelessBluetoothFound));

                foreach (var btAdapter in NetworkCards)
                {
                    var curBtAdapter = BluetoothScanner.GetBluetoothWirelessCard(btAdapter);

                    OutputCard(factor, curBtAdapter);
                }

                factor.status = Factor.FactorStatus.NotSupported;

                return true;
            }

            // The required drivers are copied into a new list so that adding extra drivers below
            // does not change the factor's own Drivers list.
            List<DriverInfo> _drivers = new List<DriverInfo>();
            _drivers.AddRange(bluetoothFactor.Drivers);

            if (factor is BluetoothLowEnergyFactor)
            {
                BluetoothLowEnergyFactor btLEfactor = (BluetoothLowEnergyFactor)factor;

                Version version = BluetoothScanner.HostOSVersion;
                // Only a Low Energy factor on a host OS version with major 6 and minor 1 also
                // requires the factor's second driver list.
                if (version.Major == 6
                    && version.Minor == 1
                    )
                    _drivers.AddRange(btLEfactor.MotorolaDrivers);

            }

            // CheckDriverStatus has already set the status; on success only the matched card is
            // printed, otherwise all adapters are printed and NotSupported is set again.
            if (CheckDriverStatus(factor, realWirelessCard, _drivers))
            {
                OutputCard(factor, realWirelessCard);

                return true;
            }

            foreach (var btAdapter in NetworkCards)
            {
                var curBtAdapter = BluetoothScanner.GetBluetoothWirelessCard(btAdapter);

                OutputCard(factor, curBtAdapter);
            }

            factor.status = Factor.FactorStatus.NotSupported;

            return true;
        }

        // UBR [User Build Revision number (a rollup number)] works ONLY for RS4 OS (win 10 version10.0.17134)
        // 320 is the minimum UBR supported by win RS4
        private bool CheckRS4(BluetoothFactor factor)
        {
            // Low Energy factors never depend on the build revision.
            if (factor is BluetoothLowEnergyFactor)
                return true;

            var os_version = Scanner.HostOSVersion;

            // Any host that is not major 10 with build 17134 passes, e.g. build 17763 returns true
            // without reading UBR.
            if (os_version.Major != 10 || os_version.Build != 17134)   // ALL RS4 versions
                return true;

            var UBR_value = Scanner.UBRRegKey;

            // A missing or -1 revision value fails; otherwise UBR 285 fails and UBR 345 passes,
            // for example.
            if (UBR_value == null || UBR_value == -1)
                return false;

            return UBR_value.Value >= 320;
        }

        private static void OutputCard(Factor factor, BluetoothWirelessCard realWirelessCard)
        {
            // All messages are High verbosity and carry the card object; the header uses a fixed
            // product name rather than the card's own name.
            var info = new FactorOutputMessage(FactorOutputMessage.Verbosity.High, string.Format(BluetoothMessages.BluetoothNamePattern, "Intel(R) Wireless Bluetooth(R)"), realWirelessCard);
            factor.AddInfo(info);

            foreach (var driver in realWirelessCard.Drivers)
            {
                if (!string.IsNullOrEmpty(driver.DriverName))
                {
                    info = new FactorOutputMessage(FactorOutputMessage.Verbosity.High, string.Format(BluetoothMessages.DriverNamePattern, driver.DriverName), realWirelessCard);
                    factor.AddInfo(info);
                }

                // The name and version lines are independent, so a driver can produce two, one or
                // no lines.
                if (driver.RealDriverVersion != null)
                {
                    info = new FactorOutputMessage(FactorOutputMessage.Verbosity.High, string.Format(BluetoothMessages.DriverVersionPattern, driver.RealDriverVersion), realWirelessCard);
                    factor.AddInfo(info);
                }
            }
            info = new FactorOutputMessage(FactorOutputMessage.Verbosity.High, FactorOutputManager.INDENT + BluetoothMessages.HardwareIds, realWirelessCard);

            factor.AddInfo(info);

            foreach (string wirelessCard in realWirelessCard.HardwareIDs)
            {
                info = new FactorOutputMessage(FactorOutputMessage.Verbosity.High, string.Format("{0}{1}", FactorOutputManager.INDENT, wirelessCard), realWirelessCard);
                factor.AddInfo(info);
            }
        }

        private bool CheckNetworkCard(BluetoothFactor bluetoothFactor)
        {
            // Exactly one network adapter is accepted; none or several both give NotSupported, and
            // several are listed comma-joined.
            var networkCards = BluetoothScanner.NetworkAdapters;

            if (networkCards == null || networkCards.Count() == 0)
            {
                var reason = new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, BluetoothMessages.NotIntelNetworkAdapterFound);

                bluetoothFactor.AddReason(reason);
                bluetoothFactor.status = Factor.FactorStatus.NotSupported;

                return false;
            }

            if (networkCards.Count() > 1)
            {
                var reason = new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, string.Format(BluetoothMessages.MoreThanOneIntelNetworkAdapterFoundPattern, string.Join(",", networkCards.ToArray())));

                bluetoothFactor.AddReason(reason);
                bluetoothFactor.status = Factor.FactorStatus.NotSupported;

                return false;
            }

            string _networkCard = "";
            // The factor supplies the pattern, matched case-insensitively; since only one adapter
            // remains at this point, the loop tests just that one.
            Regex _networkInformationCheckRegEx = new Regex(bluetoothFactor.NetworkAdapterRegex, RegexOptions.IgnoreCase);

            foreach (string networkCard in networkCards)
            {
                if (_networkInformationCheckRegEx.IsMatch(networkCard))
                {
                    _networkCard = networkCard;
                    break;
                }
            }

            // A non-match adds a reason plus an error listing the adapter, while a match adds the
            // adapter as info and passes.
            if (string.IsNullOrEmpty(_networkCard))
            {
                var info = new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, BluetoothMessages.UnsupportedWirelessCard);

                bluetoothFactor.AddReason(info);
                var reason = new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, string.Format(BluetoothMessages.WirelessCardPattern, string.Join(", ", networkCards.ToArray())));
                bluetoothFactor.AddError(reason);
                bluetoothFactor.status = Factor.FactorStatus.NotSupported;

                return false;
            }
            else
            {
                var reason = new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, string.Format(BluetoothMessages.WirelessCardPattern, _networkCard));
                bluetoothFactor.AddInfo(reason);

                return true;
            }
        }

        private bool CheckCPUSupport(BluetoothFactor factor)
        {
            string _cpu = PlatformDetectionWrapper.GetIntelCPUType();

            // Pre-production CPUs pass before the regular supported-CPU test is applied.
            if (Common.CPUUtils.IsPreProductionCPU(_cpu))
                return true;

            return Common.CPUUtils.IsGoodCPU(_cpu);
        }

        public static string GetLocalizedIntelString()
        {
            // Returns a fixed string chosen by the current culture; the two-letter codes ja and ko
            // are matched, but the Chinese branch requires the full culture name zh-CHS, so a
            // culture named zh-CN falls through to the default.
            if (System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.Equals("ja"))//ja-JP
                return "インテル";

            if (System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.Equals("ko"))//ko-KR
                return "인텔";

            if (System.Threading.Thread.CurrentThread.CurrentCulture.Name.Equals("zh-CHS")) //zh-CN
                return "英特尔";

            return "Intel";
        }

        private static string GetLocalizedBluetoothName(string originalBluetoothName)
        {
            // The three listed cultures ignore the argument and return a fixed localized name; any
            // other culture returns the argument unchanged, and CheckFactor compares the result
            // against adapter names.
            if (System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.Equals("ja"))//ja-JP
                return "インテル(R) ワイヤレス Bluetooth(R)";

            if (System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.Equals("ko"))//ko-KR
                return "인텔(R) 무선 Bluetooth(R)";

            if (System.Threading.Thread.CurrentThread.CurrentCulture.Name.Equals("zh-CHS")) //zh-CN
                return "英特尔(R) 无线 Bluetooth(R)";

            return originalBluetoothName;
        }

        protected virtual bool CheckDriverStatus(Factor factor, BluetoothWirelessCard realWirelessCard, List<DriverInfo> requiredDrivers)
        {
            // An empty requirement list gives ReadyForUse without looking at the card's drivers.
            if (requiredDrivers.Count == 0)
            {
                factor.status = Factor.FactorStatus.ReadyForUse;
                return true;
            }

            bool driverOK = true;
            bool driverWarning = false;

            // Each required driver is matched by name, ignoring case, against all card drivers;
            // version thresholds apply only when both the real version and the error threshold
            // exist, so a missing error threshold skips the warning test too.
            foreach (DriverInfo driver in requiredDrivers)
            {
                bool driverFound = false;

                foreach (DriverInfo realDriver in realWirelessCard.Drivers)
                {
                    if (realDriver.DriverName.Equals(driver.DriverName, System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        driverFound = true;

                        if (realDriver.RealDriverVersion != null
                            && driver.DriverVersionError != null)
                        {
                            // An error threshold above the real version fails; otherwise a warning
                            // threshold above it only warns, e.g. error 10.0, warning 12.0 and
                            // real 11.0 give a warning and status Supported.
                            if (driver.DriverVersionError.CompareTo(realDriver.RealDriverVersion) > 0)
                            {
                                driverOK = false;

                                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, string.Format(BluetoothMessages.MinSupportedBluetoothDriverPattern, driver.DriverVersionError.ToString())));
                            }
                            else if (driver.DriverVersionWarning != null && driver.DriverVersionWarning.CompareTo(realDriver.RealDriverVersion) > 0)
                            {
                                factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, string.Format(BluetoothMessages.WarningMinRecommendedBluetoothDriverPattern, driver.DriverVersionWarning.ToString())));
                                driverWarning = true;
                            }
                        }
                    }
                }

                if (!driverFound)
                {
                    // The missing-driver message names the running OS from Environment.OSVersion,
                    // not the scanner's HostOSVersion.
                    factor.AddReason(new FactorOutputMessage(FactorOutputMessage.Verbosity.Low, string.Format(BluetoothMessages.MissingBluetoothDriverPattern, OperatingSystemUtils.SimpleUserFriendlyString(Environment.OSVersion.Version), driver.DriverName)));
                    driverOK = false;
                }
            }

            // Any failure gives NotSupported; otherwise any warning gives Supported, else
            // ReadyForUse, and the result is true exactly when no driver failed.
            if (!driverOK)
                factor.status = Factor.FactorStatus.NotSupported;
            else
                factor.status = (driverWarning ? Factor.FactorStatus.Supported : Factor.FactorStatus.ReadyForUse);

            return driverOK;
        }
    }
}

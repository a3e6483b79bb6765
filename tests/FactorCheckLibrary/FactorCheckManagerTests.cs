using System;
using System.Collections.Generic;
using System.Linq;
using FactorCheckLibary;
using FactorCheckLibrary.Checker;
using FactorCheckLibrary.Configuration;
using FactorCheckLibrary.Scanner;
using Xunit;

namespace Tests.FactorChecks
{
    /// <summary>
    /// The factor rules run through FactorCheckManager with its scanner hook set to a platform
    /// described here.
    /// </summary>
    public class FactorCheckManagerTests
    {
        private class Platform : AMTScannable, PhysicalSmartcardScannable
        {
            public Version HostOSVersion { get; set; }
            public int? UBRRegKey { get; set; }
            public bool IsPlatformVpro { get; set; }
            public bool IsAMTEnabled { get; set; }
            public Version AmtVersion { get; set; }

            public AMTScanner.AmtProvisioningState ProvisioningState
            {
                get { return AMTScanner.AmtProvisioningState.Unknown; }
            }

            public bool IsGoodAMTVersion(Version minimumVersion, out Version foundVersion)
            {
                foundVersion = AmtVersion;
                return AmtVersion >= minimumVersion;
            }
        }

        private const string Config =
            "<Factors>" +
            "<AmtLocation><OperatingSystems><OS><Version>10.0.14393</Version><UBR>-1</UBR></OS></OperatingSystems><MinimumVersion>11.0</MinimumVersion></AmtLocation>" +
            "<PhysicalSmartcard><OperatingSystems><OS><Version>10.0.17134</Version><UBR>320</UBR></OS></OperatingSystems></PhysicalSmartcard>" +
            "</Factors>";

        private static FactorCheckManager Check(Platform platform, Factor.FactorType type, out FactorCheckLibary.FactorCheck.FactorCheckFlags flags)
        {
            var manager = new FactorCheckManager { ConfigFileXml = Config, Scanner = platform };
            flags = manager.PerformFactorCheck(new List<Factor.FactorType> { type }, true);
            return manager;
        }

        [Fact]
        public void AmtBelowTheMinimumVersionIsNotSupported()
        {
            var platform = new Platform { HostOSVersion = new Version(10, 0, 17763), IsPlatformVpro = true, IsAMTEnabled = true, AmtVersion = new Version(10, 0, 55) };
            FactorCheckLibary.FactorCheck.FactorCheckFlags flags;
            FactorCheckManager manager = Check(platform, Factor.FactorType.AMTLocation, out flags);

            Assert.Equal(FactorCheckLibary.FactorCheck.FactorCheckFlags.AMTLocation, flags);
            Assert.Equal(Factor.FactorStatus.NotSupported, manager.factors.AmtLocation.status);
            Assert.Equal("Intel AMT version 11.0 or later is required", manager.factors.AmtLocation.reason.Single().Message);
            Assert.Contains(manager.factors.AmtLocation.info, message => message.Message == "Intel AMT version: 10.0.55");
        }

        [Theory]
        [InlineData(319, Factor.FactorStatus.NotSupported)]
        [InlineData(320, Factor.FactorStatus.Supported)]
        public void TheSameOSBuildNeedsTheConfiguredUpdateRevision(int hostUbr, Factor.FactorStatus expected)
        {
            var platform = new Platform { HostOSVersion = new Version(10, 0, 17134), UBRRegKey = hostUbr };
            FactorCheckLibary.FactorCheck.FactorCheckFlags flags;
            FactorCheckManager manager = Check(platform, Factor.FactorType.PhysicalSmartcard, out flags);

            Assert.Equal(expected, manager.factors.PhysicalSmartcard.status);
        }
    }
}

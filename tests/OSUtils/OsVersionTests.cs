using OSUtils;
using Xunit;
using static ConfigCore.DataStructure.Info.OsInfo;

namespace Tests.OSUtils
{
    public class OsVersionTests
    {
        [Fact]
        public void VersionNumbersAndProductTypeGiveTheOsName()
        {
            Assert.Equal("Windows 7", OsVersion.GetOSFriendlyName(OsVersion.GetOsVersionName(6, 1,
                OsVersion.OSProductType.VER_NT_WORKSTATION, OsVersion.ProcessorArchitecture.PROCESSOR_ARCHITECTURE_AMD64)));
            Assert.Equal(OsVersionName.SERVER_2008_R2, OsVersion.GetOsVersionName(6, 1,
                OsVersion.OSProductType.VER_NT_SERVER, OsVersion.ProcessorArchitecture.PROCESSOR_ARCHITECTURE_AMD64));
            Assert.Equal(OsVersionName.UNKNOWN, OsVersion.GetOsVersionName(5, 2,
                OsVersion.OSProductType.VER_NT_WORKSTATION, OsVersion.ProcessorArchitecture.PROCESSOR_ARCHITECTURE_INTEL));
        }

        // 6.2 is Windows 8 on a workstation and Windows Server 2012 on a server, as 6.1 and 6.3 go by product type.
        [Fact]
        public void TheDesktopReleaseOf62IsWindows8()
        {
            Assert.Equal("Windows 8", OsVersion.GetOSFriendlyName(OsVersion.GetOsVersionName(6, 2,
                OsVersion.OSProductType.VER_NT_WORKSTATION, OsVersion.ProcessorArchitecture.PROCESSOR_ARCHITECTURE_AMD64)));
            Assert.Equal(OsVersionName.SERVER_2012, OsVersion.GetOsVersionName(6, 2,
                OsVersion.OSProductType.VER_NT_SERVER, OsVersion.ProcessorArchitecture.PROCESSOR_ARCHITECTURE_AMD64));
        }
    }
}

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
    }
}

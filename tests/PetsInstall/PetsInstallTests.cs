using System.IO;
using Xunit;

namespace Tests.Installers
{
    // The other console install (048): the same install, and its commit also drops ConfigMe.dll.
    [Collection("Installers")]
    public class PetsInstallTests
    {
        [Fact]
        public void InstallUnpacksWritesShortcutsAndSizeAndDropsConfigMe()
        {
            using (var console = new ConsoleTarget())
            {
                console.InstallAndCheck("PetsInstall.dll");
                Assert.False(File.Exists(Path.Combine(console.Target, "ConfigMe.dll")));
            }
        }
    }
}

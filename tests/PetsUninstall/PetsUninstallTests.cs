using Xunit;

namespace Tests.Installers
{
    // The other console uninstaller (023), run the same way.
    [Collection("Installers")]
    public class PetsUninstallTests
    {
        [Fact]
        public void UninstallCleansFolderKeepingLogsWhenAsked()
        {
            ConsoleUninstallTests.UninstallKeepingLogs("PetsUninstall.dll");
        }
    }
}

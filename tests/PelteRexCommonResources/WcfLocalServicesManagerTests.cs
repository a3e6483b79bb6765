using System;
using PelteRex.CommonResources;
using PelteRex.CommonResources.SharedContracts;
using Xunit;

namespace Tests.Sensors
{
    public class WcfLocalServicesManagerTests
    {
        [Fact]
        public void ServiceStartedWithoutAPortIsRefusedWithTheReason()
        {
            // No service in the program's config, so the TCP address is built from the arguments, and
            // the port is missing.
            var error = Assert.Throws<ArgumentException>(() => WcfLocalServicesManager.CreateAndRunService<IRemoteSensorDataListener>(
                typeof(IRemoteSensorDataListener), WcfLocalServicesManager.BindingType.Tcp, "SensorDataListener", "127.0.0.1"));
            Assert.Equal("port", error.ParamName);
        }
    }
}

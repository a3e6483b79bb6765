using System.Collections.Generic;
using System.IO;
using System.Linq;
using ISHRead;
using Xunit;

namespace Tests.ISHRead
{
    public class ISHOperationsTests
    {
        // Two sensors of the WinRT stand-in are polled for one second; each gets a CSV of its readings.
        [Fact]
        public void PollingRunWritesOneCsvPerSensor()
        {
            var operations = new ISHOperations
            {
                SensorsList = new List<SensorID> { SensorID.Ambient_Light_Sensor, SensorID.Simple_Orientation_Sensor },
                CustomSensorsList = new List<SensorID>(),
                ReadPeriod = 1000,
                ReportInterval = 100,
                Ispolling = true
            };

            operations.RunSensorOperationAsync().Wait();

            Assert.True(operations.ReadProcessStatus, operations.Logs.ToString());
            Assert.True(File.ReadAllLines(Path.Combine(operations.LogsPath, "Ambient_Light_Sensor.csv")).Length > 2);
            Assert.True(File.ReadAllLines(Path.Combine(operations.LogsPath, "Simple_Orientation_Sensor.csv")).Length > 2);
        }
    }
}

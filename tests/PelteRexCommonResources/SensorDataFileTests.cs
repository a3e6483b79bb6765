using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Threading;
using PelteRex.CommonResources;
using PelteRex.CommonResources.CSVDataFiles;
using Xunit;

namespace Tests.Sensors
{
    public class SensorDataFileTests
    {
        private static SensorRecord Accelerometer(double x, double y, double z, double ms)
        {
            return new SensorRecord
            {
                Sensor = new GeneralSensor(SensorType.Accelerometer, 1u),
                Metadata = new[] { new Metadata("Accelerometer", "X", "Y", "Z") { DataFieldUnits = new[] { "g0", "g0", "g0" } } },
                Data = new[] { x, y, z },
                MilliSeconds = ms,
                TimeStamp = new DateTime(2024, 1, 2, 3, 4, 5, 678),
                SystemTimeStamp = new DateTime(2024, 1, 2, 3, 4, 5, 679)
            };
        }

        [Fact]
        public void RecordsWrittenToCsvAreReadBack()
        {
            var path = Path.Combine(Path.GetTempPath(), "sensors-" + Guid.NewGuid() + ".csv");
            try
            {
                using (var file = new SensorDataFile(path, overrideContent: true))
                {
                    file.AppendSensorRecords(Accelerometer(0.5, -1.25, 9.75, 10));
                    file.AppendSensorRecords(Accelerometer(1, 2, 3, 20));
                }

                var header = File.ReadLines(path).First();
                Assert.Contains("Accelerometer.X{1} [g0]", header);

                using (var file = new SensorDataFile(path, doNotCreate: true))
                {
                    var records = file.ReadSensorRecords(SensorType.Accelerometer);
                    Assert.Equal(2, records.Count);
                    Assert.Equal(new[] { 0.5, -1.25, 9.75 }, records[0].Data);
                    Assert.Equal(new[] { 1.0, 2.0, 3.0 }, records[1].Data);
                    Assert.Equal(20, records[1].MilliSeconds);
                    Assert.Equal(new[] { "X", "Y", "Z" }, records[0].Metadata[0].DataFields);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void RecordsAreReadBackOnAMachineWithCommaDecimals()
        {
            var path = Path.Combine(Path.GetTempPath(), "sensors-" + Guid.NewGuid() + ".csv");
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                using (var file = new SensorDataFile(path, overrideContent: true))
                {
                    file.AppendSensorRecords(Accelerometer(0.5, -1.25, 9.75, 10));
                }

                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                using (var file = new SensorDataFile(path, doNotCreate: true))
                {
                    Assert.Equal(new[] { 0.5, -1.25, 9.75 }, file.ReadSensorRecords(SensorType.Accelerometer).Single().Data);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                File.Delete(path);
            }
        }

        [Fact]
        public void WatcherReportsTheRowAfterABlankLine()
        {
            var path = Path.Combine(Path.GetTempPath(), "sensors-" + Guid.NewGuid() + ".csv");
            File.WriteAllText(path, "X,Y\r\n");
            try
            {
                using (var rowAfterBlank = new ManualResetEventSlim())
                using (var watcher = new CsvFileWatcher(50, path))
                {
                    watcher.NewCsvFileData += (sender, e) => { if (e.Data.TryGetValue("X", out var x) && x == "1") rowAfterBlank.Set(); };
                    File.AppendAllText(path, "\r\n1,2\r\n");
                    Assert.True(rowAfterBlank.Wait(5000));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

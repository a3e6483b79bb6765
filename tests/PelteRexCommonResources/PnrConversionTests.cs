using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelteRex.CommonResources;
using PelteRex.CommonResources.CSVDataFiles;
using PelteRex.CommonResources.PNRHelpers;
using Xunit;

namespace Tests.Sensors
{
    public class PnrConversionTests
    {
        private static SensorRecord Accelerometer(double x, double y, double z, double ms)
        {
            return new SensorRecord
            {
                Sensor = new GeneralSensor(SensorType.Accelerometer, new LUID("0001000100010002")),
                Metadata = new[] { new Metadata("Accelerometer", "X", "Y", "Z") { DataFieldUnits = new[] { "g0", "g0", "g0" } } },
                Data = new[] { x, y, z },
                MilliSeconds = ms
            };
        }

        [Fact]
        public void PnrFramesAreParsedAndWrittenAsCsv()
        {
            var pnr = PNRFormatParsing.ConvertToPnrFormat(new List<SensorRecord> { Accelerometer(0.5, -1.25, 1, 20), Accelerometer(0.25, 0, -1, 10) }).ToArray();

            string error;
            var records = PNRFormatParsing.ParsePNRData(pnr, SensorType.Accelerometer, out error);
            Assert.Equal(string.Empty, error);
            Assert.Equal(2, records.Count);
            Assert.Equal(new[] { 0.25, 0, -1 }, records[0].Data.Select(d => Math.Round(d, 3)));
            Assert.Equal(new[] { 0.5, -1.25, 1 }, records[1].Data.Select(d => Math.Round(d, 3)));

            // The sensor hub's format definitions read the same frames field by field.
            var ishRecords = PNRFormatParsing.ParsePNRDataForISHSensor(pnr, out error);
            Assert.Equal(string.Empty, error);
            Assert.Equal(new[] { 0.5, -1.25, 1 }, ishRecords[1].Data.Select(d => Math.Round(d, 3)));

            var path = Path.Combine(Path.GetTempPath(), "pnr-" + Guid.NewGuid() + ".csv");
            try
            {
                using (var file = new SensorDataFile(path, overrideContent: true))
                {
                    file.WriteSensorRecords(records, TimestampType.Relative);
                }

                var lines = File.ReadAllLines(path);
                Assert.Equal(3, lines.Length);
                Assert.Contains("Accelerometer.X", lines[0]);
                Assert.Contains("-1.25", lines[2]);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ARecordingCutOffInItsLastFrameKeepsTheFramesBeforeIt()
        {
            var pnr = PNRFormatParsing.ConvertToPnrFormat(new List<SensorRecord> { Accelerometer(0.5, -1.25, 1, 20), Accelerometer(0.25, 0, -1, 10) }).ToArray();
            var cut = pnr.Take(pnr.Length - 4).ToArray();

            string error;
            Assert.Single(PNRFormatParsing.ParsePNRData(cut, SensorType.Accelerometer, out error));
            Assert.Contains("recorded partially or corrupted", error);
            Assert.Single(PNRFormatParsing.ParsePNRDataForISHSensor(cut, out error));
            Assert.Contains("recorded partially or corrupted", error);
        }
    }
}

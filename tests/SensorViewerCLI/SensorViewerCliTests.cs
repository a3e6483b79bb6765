using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace Tests.Sensors
{
    /// <summary>
    /// Runs the sensor viewer's command line as its README start does, in a folder of its own, so
    /// its CSV logs land there.
    /// </summary>
    public class SensorViewerCliTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "sensorcli-" + Guid.NewGuid().ToString("N"));

        public SensorViewerCliTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private Process Start(params string[] args)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SensorViewerCLI.exe");
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args))
            {
                WorkingDirectory = _folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        private int Run(out string output, params string[] args)
        {
            using (var process = Start(args))
            {
                // Standard input stays open, so only the timeout ends a monitoring run.
                output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000), "the command line did not end");
                return process.ExitCode;
            }
        }

        private string CreateConfig(string api)
        {
            string output;
            Assert.Equal(0, Run(out output, "-a", api, "-x", "config.xml"));
            Assert.Contains("Settings saved to file: config.xml", output);
            return Path.Combine(_folder, "config.xml");
        }

        [Fact]
        public void HelpListsTheOptions()
        {
            string output;
            Assert.Equal(1, Run(out output, "-?"));
            Assert.Contains("Possible CLI parameters:", output);
            Assert.Contains("--createConfig", output);
        }

        [Theory]
        [InlineData("Windows7", 4)]
        [InlineData("\"Windows RT API\"", 7)]
        public void ConfigIsCreatedWithEverySensorOfTheApi(string api, int sensors)
        {
            var config = XDocument.Load(CreateConfig(api));
            Assert.Equal(sensors, config.Descendants("SensorConfig").Count());
            Assert.False((bool)config.Root.Element("LoggingConfig").Element("IsLoggingEnabled"));
        }

        [Fact]
        public void ApiThatThisMachineLacksIsRefused()
        {
            string output;
            Assert.Equal(1, Run(out output, "-a", "Windows10", "-x", "w10.xml"));
            Assert.Contains("Loaded Api is not supported.", output);
            Assert.False(File.Exists(Path.Combine(_folder, "w10.xml")));
        }

        [Fact]
        public void BadApiNameIsAnArgumentError()
        {
            string output;
            Assert.Equal(1, Run(out output, "-a", "Windows99", "-x", "out.xml"));
            Assert.StartsWith("Incorrect api type.", output);
        }

        [Fact]
        public void MissingConfigFileIsReported()
        {
            string output;
            Assert.Equal(0, Run(out output, "-c", "missing.xml", "-t", "1"));
            Assert.Contains("File was not found", output);
        }

        private void EnableInConfig(string path, string setting, bool logging)
        {
            var config = XDocument.Load(path);
            foreach (var element in config.Descendants(setting))
            {
                element.Value = "true";
            }

            config.Root.Element("LoggingConfig").Element("IsLoggingEnabled").Value = logging ? "true" : "false";
            config.Save(path);
        }

        [Theory]
        [InlineData("Windows7", "IsStreaming", 4, "Accelerometer3D", "SENSOR_DATA_TYPE_ACCELERATION_X_G")]
        [InlineData("Windows8", "IsStreaming", 6, "Accelerometer", "Accelerometer.X")]
        public void ConfiguredSensorsAreLoggedToCsvForTheGivenTime(string api, string setting, int files, string sensor, string column)
        {
            EnableInConfig(CreateConfig(api), setting, logging: true);

            string output;
            Assert.Equal(0, Run(out output, "-c", "config.xml", "-t", "3"));
            var csv = Directory.GetFiles(_folder, "*.csv", SearchOption.AllDirectories);
            Assert.Equal(files, csv.Length);
            var lines = File.ReadAllLines(csv.Single(f => Path.GetFileName(f) == "SensorData-" + sensor + ".csv"));
            Assert.Contains(column, lines[0]);
            Assert.True(lines.Length > 3, "too few readings: " + lines.Length);
        }

        // The accelerometer streamed and the gyrometer polled, both every 400 ms: a row each
        // interval and none twice (repeats came a few milliseconds apart), no sensor set up again.
        [Fact]
        public void Windows7SensorsStreamedAndPolledGiveOneRowEachInterval()
        {
            var path = CreateConfig("Windows7");
            var config = XDocument.Load(path);
            config.Root.Element("LoggingConfig").Element("IsLoggingEnabled").Value = "true";
            foreach (var sensor in config.Descendants("SensorConfig"))
            {
                sensor.Element("IsStreaming").Value = sensor.Element("Name").Value == "Accelerometer" ? "true" : "false";
                sensor.Element("IsPolling").Value = sensor.Element("Name").Value == "Gyrometer" ? "true" : "false";
            }

            foreach (var interval in config.Descendants("PropertyType").Where(p => p.Value == "ReportInterval" || p.Value == "PollingInterval"))
            {
                interval.Parent.Element("Value").Value = "400";
            }

            config.Save(path);

            string output;
            Assert.Equal(0, Run(out output, "-c", "config.xml", "-t", "3"));
            Assert.DoesNotContain("Error", output);
            foreach (var sensor in new[] { "Accelerometer3D", "Gyrometer3D" })
            {
                var received = File.ReadAllLines(Directory.GetFiles(_folder, "SensorData-" + sensor + ".csv", SearchOption.AllDirectories).Single()).Skip(1)
                    .Select(line => DateTime.ParseExact(line.Split(',')[1], "dd-MMM-yy HH:mm:ss.ffffff", CultureInfo.InvariantCulture)).ToList();
                Assert.InRange(received.Count, 5, 9);
                Assert.All(received.Zip(received.Skip(1), (first, next) => (next - first).TotalMilliseconds), gap => Assert.InRange(gap, 100, 900));
            }
        }

        // The log is written while the sensors stream, not only when the run ends (here by Enter).
        [Fact]
        public void ReadingsReachTheCsvLogWhileTheRunGoesOn()
        {
            EnableInConfig(CreateConfig("Windows7"), "IsStreaming", logging: true);

            using (var process = Start("-c", "config.xml", "-t", "120"))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                int rows = 0;
                for (var until = DateTime.Now.AddSeconds(60); rows < 3 && DateTime.Now < until && !process.HasExited; Thread.Sleep(500))
                {
                    var csv = Directory.GetFiles(_folder, "SensorData-Accelerometer3D.csv", SearchOption.AllDirectories).SingleOrDefault();
                    if (csv != null)
                    {
                        using (var reader = new StreamReader(new FileStream(csv, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        {
                            rows = reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length - 1;
                        }
                    }
                }

                bool running = !process.HasExited;
                process.StandardInput.WriteLine();
                Assert.True(process.WaitForExit(60000), "the command line did not end");
                Assert.True(running, "the command line ended early: " + output.Result);
                Assert.True(rows >= 3, "readings in the log during the run: " + rows);
                Assert.Equal(0, process.ExitCode);
            }
        }

        [Fact]
        public void WithLoggingOffNothingIsWritten()
        {
            EnableInConfig(CreateConfig("Windows7"), "IsStreaming", logging: false);

            string output;
            Assert.Equal(0, Run(out output, "-c", "config.xml", "-t", "2"));
            Assert.Empty(Directory.GetFiles(_folder, "*.csv", SearchOption.AllDirectories));
        }
    }
}

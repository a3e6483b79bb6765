using System;
using System.Linq;
using System.Threading;
using SensorViewer.CLI.DataModels;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.ViewModels;
using Xunit;

namespace Tests.Sensors
{
    /// <summary>
    /// The settings model switches the sensor API of the command line's main model.
    /// </summary>
    public class SensorApiSwitchTests
    {
        private static void WaitForSensors(MainCliDataModel model, int count)
        {
            var until = DateTime.Now.AddSeconds(30);
            while (model.Sensors.Count != count && DateTime.Now < until)
            {
                Thread.Sleep(100);
            }

            Assert.Equal(count, model.Sensors.Count);
        }

        [Fact]
        public void SwitchingTheApiReplacesTheSensors()
        {
            using (var model = new MainCliDataModel(null, ApiType.Windows7))
            {
                WaitForSensors(model, 4);
                Assert.Equal(ApiType.Windows7, model.SettingsDataModel.GetApiType());

                Assert.True(model.SettingsDataModel.SetApiTypeAsync(ApiType.Windows8).Result);
                WaitForSensors(model, 7);
                Assert.Contains(model.Sensors, s => s.SensorName == "OrientationSensor");
                Assert.DoesNotContain(model.Sensors, s => s.SensorName == "Ambient light");

                // The same API again reloads nothing.
                Assert.False(model.SettingsDataModel.SetApiTypeAsync(ApiType.Windows8).Result);

                var refused = Assert.Throws<AggregateException>(() => model.SettingsDataModel.SetApiTypeAsync(ApiType.Windows10).Wait());
                Assert.IsType<NotSupportedException>(refused.InnerException);
                Assert.Equal(ApiType.Windows8, model.SettingsDataModel.GetApiType());
            }
        }

        // Streaming a Windows 7 sensor switched on reads back on, with the sensor ready and its
        // readings coming; switched off, they stop.
        [Fact]
        public void Windows7StreamingSwitchedOnAndOff()
        {
            using (var model = new MainCliDataModel(null, ApiType.Windows7))
            {
                WaitForSensors(model, 4);
                var sensor = model.Sensors.OfType<SensorViewModel>().Single(s => s.SensorName == "Accelerometer");

                sensor.IsStreamingEnabled = true;
                Thread.Sleep(2000);
                Assert.True(sensor.IsStreamingEnabled);
                Assert.Equal(SensorState.Ready, sensor.SensorState);
                Assert.InRange(sensor.EventsPerSecond, 5, 20);

                sensor.IsStreamingEnabled = false;
                Thread.Sleep(2000);
                Assert.False(sensor.IsStreamingEnabled);
                Assert.Equal(0, sensor.EventsPerSecond);
            }
        }
    }
}

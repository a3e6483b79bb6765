using System;
using System.Linq;
using System.Threading;
using SensorViewer.CLI.DataModels;
using SensorViewer.Common.Enums;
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
    }
}

using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using Tests.PIPower;
using Utils.GlobalParameter;
using Xunit;

namespace Tests.PISensor
{
    /// <summary>
    /// PISensor's packages run through TestCaseManager: the sensor viewer's command line (032, laid
    /// out by the build as bin/Extensions/SensorViewer/SensorViewer.exe) and ISHRead (043) read the
    /// WinRT sensor stand-in; the analysis and error steps read the recordings of
    /// Recordings/, copied under bin/Extensions/SensorViewer.
    /// </summary>
    [Collection("ConfigRepository")]
    public class PISensorTests
    {
        private static readonly string SensorViewer = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Extensions", "SensorViewer");

        // The steps append their folders to the program's base directory, which needs the trailing
        // separator that a program's base directory has and the test host's lacks.
        static PISensorTests()
        {
            if (!AppDomain.CurrentDomain.BaseDirectory.EndsWith("/"))
            {
                var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
                setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory + "/";
            }
        }

        [Fact]
        public void SensorViewerWritesSettingsThenLogsTheSelectedSensors()
        {
            var before = Directory.GetDirectories(SensorViewer, "SensorLog*");
            // SetSensorSensitivity starts the viewer from its SensorViewerPath as given: here the full path.
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "PISensor");
            File.WriteAllText(Path.Combine(data, "SensorViewerHere.pkg"), File.ReadAllText(Path.Combine(data, "SensorViewer.pkg")).Replace("\"Extensions/SensorViewer\"", "\"" + SensorViewer + "\""));
            var steps = Packages.Run("PISensor", "SensorViewerHere.pkg", "PISensor");

            Assert.True(steps.Take(2).All(step => step.IsPass), Packages.Log(steps));
            Assert.False(steps[2].IsPass, "sensitivity of a sensor the settings lack");
            Assert.True(steps.Skip(3).Take(2).All(step => step.IsPass), Packages.Log(steps));
            Assert.False(steps[5].IsPass, "settings of an API the viewer refuses");
            Assert.False(File.Exists(Path.Combine(SensorViewer, "Win10Sensors.xml")));
            Assert.True(steps[6].IsPass, Packages.Log(steps));
            // Without SetAllAxis only the first axis takes the value, which the viewer then sets on the sensor.
            Assert.Matches("<Name>Gyrometer</Name>\\s*<IsSelected>true</IsSelected>(?s:.*?)<Value>0.5</Value>(?s:.*?)<Value>0</Value>", File.ReadAllText(Path.Combine(SensorViewer, "Win7Sensors.xml")));
            // One log folder for each read, of the WinRT sensors and of the Windows 7 gyrometer and light sensor.
            var logs = Directory.GetDirectories(SensorViewer, "SensorLog*").Except(before).Select(folder => Directory.GetFiles(folder, "*.csv").Select(Path.GetFileName).OrderBy(name => name).ToArray()).ToList();
            Assert.Contains(new[] { "SensorData-AmbientLight.csv", "SensorData-Gyrometer3D.csv" }, logs);
            Assert.Equal(new[] { 2, 2 }, logs.Select(files => files.Length));
        }

        [Fact]
        public void AReadNamingASensorTheSettingsLackFails()
        {
            var steps = Packages.Run("PISensor", "UnknownSensor.pkg", "PISensor");

            Assert.True(steps[0].IsPass, Packages.Log(steps));
            Assert.False(steps[1].IsPass, "a sensor the settings lack");
        }

        [Fact]
        public void SensorsReadWithoutTheViewerGetACsvEach()
        {
            const string dir = "/tmp/pisensor-share";
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wmi.ini"), dir + "/wmi.ini");
            Environment.SetEnvironmentVariable("WMI_STATE", dir + "/wmi.ini");
            try
            {
                var steps = Packages.Run("PISensor", "NoSV.pkg", "PISensor");

                Assert.True(steps.Single().IsPass, Packages.Log(steps));
                // The recording is copied to the share the step makes.
                var share = new ManagementClass("Win32_Share").GetInstances().Cast<ManagementBaseObject>().Single(s => (string)s["Name"] == "SensorShare");
                string copied = Directory.GetDirectories((string)share["Path"]).Single();
                Assert.Equal(new[] { "Ambient_Light_Sensor.csv", "Simple_Orientation_Sensor.csv" }, Directory.GetFiles(copied).Select(Path.GetFileName).OrderBy(name => name));
                Directory.Delete((string)share["Path"], true);
            }
            finally
            {
                Environment.SetEnvironmentVariable("WMI_STATE", null);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void RecordedLightLevelsAreAnalysedAndCompared()
        {
            var steps = Packages.Run("PISensor", "Analysis.pkg", "PISensor");

            Assert.True(steps[0].IsPass, Packages.Log(steps));
            Assert.False(steps[1].IsPass, "a maximum of 30 is not bigger than 30");
            Assert.True(steps[2].IsPass, Packages.Log(steps));
            Assert.Equal("True", GlobalParameterManager.Instance["Compared"]);
            Assert.False(steps[5].IsPass, "a recording folder that does not exist");
            Assert.False(steps[6].IsPass, "a column in no header");
        }

        // Expected (1,0,0); actual (1,0,0), (1,0,0), (0,1,0): the largest error per axis is 1, 1, 0,
        // and the mean angle to the expected vector is (0 + 0 + 90) / 3 = 30 degrees, which is also the
        // step's AngleError output for the steps after it.
        [Fact]
        public void ErrorsOfARecordingAgainstTheExpectedOne()
        {
            var steps = Packages.Run("PISensor", "Errors.pkg", "PISensor");

            Assert.True(steps[0].IsPass, Packages.Log(steps));
            Assert.Contains("Test Output 1 , 1 , 0", Packages.Log(steps.Take(1)));
            Assert.True(steps[1].IsPass, Packages.Log(steps));
            Assert.Contains("The Calculation Output is: 30 .", Packages.Log(steps.Skip(1).Take(1)));
            Assert.False(steps[2].IsPass, "a 30 degree error against a 29.5 degree limit");
            Assert.Equal("30", GlobalParameterManager.Instance["AngleError"]);
        }

        // The sensor viewer path in the program's own form, from the root of the program's folder (\Extensions\SensorViewer):
        // the recordings are still read under the base directory.
        [Fact]
        public void ErrorsAreCalculatedWithTheViewerPathFromTheProgramsFolder()
        {
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData", "PISensor");
            File.WriteAllText(Path.Combine(data, "ErrorsFromRoot.pkg"), File.ReadAllText(Path.Combine(data, "Errors.pkg")).Replace("\"Extensions\\SensorViewer\"", "\"\\Extensions\\SensorViewer\""));
            var steps = Packages.Run("PISensor", "ErrorsFromRoot.pkg", "PISensor");

            Assert.True(steps[0].IsPass, Packages.Log(steps));
            Assert.True(steps[1].IsPass, Packages.Log(steps));
            Assert.Contains("The Calculation Output is: 30 .", Packages.Log(steps.Skip(1).Take(1)));
        }
    }
}

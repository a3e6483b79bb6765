/*
 * Runs one capture session over a set of Windows sensors. RunSensorOperationAsync creates a sensor
 * object through the two factories for each ID in SensorsList and CustomSensorsList. It starts all
 * their initializations at once and waits for them together, then checks that every object holds a
 * device. Only then does StartReadingSetofSensors start all reads concurrently. After a fully
 * completed read, records are exported to CSV files named after each sensor inside a new
 * timestamped folder, whose path is published in LogsPath. Throughout, the sensors' own status
 * logs are copied into Logs, and ReadProcessStatus reports the outcome to the caller.
 */
using ISHRead.Utill;
using ISHRead.Utill.SensorFactories;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Enumeration;
using Windows.Devices.Sensors;
using Windows.Foundation;

namespace ISHRead
{
    public class ISHOperations
    {

        /// <summary>
        /// Base output folder under the application directory; after a completed read it is
        /// reassigned to a timestamped subfolder of itself, which is also what LogsPath returns.
        /// </summary>
        private string SensorReadingDirectory = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"Extensions\ISHReadings\");
        /// <summary>
        /// Set true when the read phase completes and false when initialization or the device check
        /// fails; a failed read leaves it at its prior value.
        /// </summary>
        public bool ReadProcessStatus = new bool();
        List<SensorBase> sensors = new List<SensorBase>();
        List<CustomSensorBase> CustomSensors = new List<CustomSensorBase>();
        List<Task> sensorsInitializationTasks = new List<Task>();
        List<Task> sensorsReadTasks = new List<Task>();
        /// <summary>
        /// Outcome of InitializeSetOfSensors; true only when the combined initialization task ran
        /// to completion.
        /// </summary>
        bool InitializeOperationStatus = new bool();
        public List<SensorID> SensorsList { get; set; }
        public List<SensorID> CustomSensorsList { get; set; }
        public int ReadPeriod { get; set; }
        public int ReportInterval { get; set; }
        public bool Ispolling { get; set; }
        public string LogsPath { get; private set; }
        public StringBuilder Logs { get; set; }
        public ISHOperations()
        {
            Logs = new StringBuilder();
        }

        /// <summary>
        /// SensorsList and CustomSensorsList must be assigned before calling, since initialization
        /// iterates both and a null list throws. Reading starts only if initialization succeeded
        /// and every created sensor reports a device; the per-sensor logs are appended at the end
        /// whichever path was taken.
        /// </summary>
        public async Task RunSensorOperationAsync()
        {
            await InitializeSetOfSensors();
            if (InitializeOperationStatus && CheckSensorsInitilaizedSuccessfully())
            {
                bool status = await StartReadingSetofSensors();
                if (status)
                {
                    Logs.AppendLine("Read Process finshed successfully");
                    ReadProcessStatus = true;
                }
                else
                {
                    Logs.AppendLine("Read operation Failed");
                }
            }
            else
            {
                ReadProcessStatus = false;
            }
            foreach (var sensor in sensors) { Logs.AppendLine(sensor.SensorStatusLogs.ToString()); }
            foreach (var SensorCustom in CustomSensors) { Logs.AppendLine(SensorCustom.SensorStatusLogs.ToString()); }

        }

        /// <summary>
        /// Each ID a factory maps gets an object, kept in sensors or CustomSensors, and an
        /// initialization task in sensorsInitializationTasks; a null from a factory drops that ID
        /// without a log line.
        /// </summary>
        private async Task InitializeSetOfSensors()
        {
            foreach (var sensorID in SensorsList)
            {
                var sensorFactory = new BaseSensorFactory();
                var sensor = sensorFactory.GetSensor(sensorID, ReadPeriod, ReportInterval, Ispolling);

                if (sensor != null)
                {
                    sensors.Add(sensor);
                    sensorsInitializationTasks.Add(sensor.GetSensorAsync());
                }
            }
            foreach (var sensorId in CustomSensorsList)
            {
                var customSensorFactory = new CustomSensorFactory();
                var customSensor = customSensorFactory.GetSensor(sensorId, ReadPeriod, ReportInterval, Ispolling);
                if (customSensor != null)
                {
                    CustomSensors.Add(customSensor);
                    // The custom sensor's synchronous GetSensor is wrapped in Task.Run so it can
                    // be awaited in the same WhenAll as the base sensors' GetSensorAsync tasks.
                    sensorsInitializationTasks.Add(Task.Run(() => customSensor.GetSensor()));
                }


            }

            if (sensorsInitializationTasks.Count > 0)
            {
                Task initializeAllSensors = Task.WhenAll(sensorsInitializationTasks);
                try
                {
                    // Awaiting WhenAll rethrows only the first inner exception; it is logged, and
                    // the combined task's Status decides the result below.
                    await initializeAllSensors;
                }
                catch (Exception ex)
                {
                    Logs.AppendLine("Failed " + ex.Message);
                }

                // A Canceled status matches neither branch, so InitializeOperationStatus keeps its
                // previous value.
                if (initializeAllSensors.Status == TaskStatus.RanToCompletion)
                {
                    Logs.AppendLine("Initialization process finished.");
                    InitializeOperationStatus = true;

                }
                else if (initializeAllSensors.Status == TaskStatus.Faulted)
                {
                    Logs.AppendLine("Initialization process fininshed unsuccessfully");
                    InitializeOperationStatus = false;
                    foreach (var sensor in sensors) { Logs.AppendLine(sensor.SensorStatusLogs.ToString()); }
                }
                Thread.Sleep(2000);
            }
            else
            {
                // With both lists empty, or every ID unmapped, nothing is initialized and the read
                // phase is skipped.
                InitializeOperationStatus = false;
                Logs.AppendLine("Initialization process did not start, no input sensors");
            }
        }

        /// <summary>
        /// Returns false if any created sensor has no device, checking all of them rather than
        /// stopping at the first; only missing custom sensors are logged here. With no sensors
        /// created it returns true.
        /// </summary>
        private bool CheckSensorsInitilaizedSuccessfully()
        {
            bool InitilizedSucces = true;

            foreach (var sensor in sensors)
            {
                if (!sensor.IsSensorInitialized())
                {
                    InitilizedSucces = false;
                }
            }
            foreach (var customSensor in CustomSensors)
            {
                if (!customSensor.IsSensorInitialized())
                {
                    InitilizedSucces = false;
                    Logs.AppendLine(customSensor.SensorFriendlyName + " does not exist");

                }
            }
            return InitilizedSucces;
        }

        /// <summary>
        /// Public and callable on its own, so it repeats the device check and returns false when
        /// any sensor lacks one.
        /// </summary>
        public async Task<bool> StartReadingSetofSensors()
        {

            if (CheckSensorsInitilaizedSuccessfully())
            {
                bool success = true;
                foreach (var sensor in sensors)
                {
                    if (sensor.IsSensorInitialized())
                        sensorsReadTasks.Add(sensor.ReadDataAsync());
                }
                foreach (var CustomSensor in CustomSensors)
                {
                    if (CustomSensor.IsSensorInitialized())
                    {
                        sensorsReadTasks.Add(CustomSensor.ReadDataAsync());

                    }
                }

                Task readSensors = Task.WhenAll(sensorsReadTasks);
                try
                {
                    // Any read task's exception is caught here and marks the run failed; the
                    // combined Status then chooses between exporting and failure logging.
                    await readSensors;
                }
                catch (Exception ex)
                {
                    Logs.AppendLine("Failed: " + ex.Message);
                    success = false;
                }

                if (readSensors.Status == TaskStatus.RanToCompletion)
                {
                    Logs.AppendLine("All sensors read operations finsihed.");
                    // The hh specifier is 12-hour, so a read finishing at 14:05:09 produces a
                    // folder name ending in _02_05_09.
                    SensorReadingDirectory = System.IO.Path.Combine(SensorReadingDirectory, DateTime.Now.ToString("yy_MM_dd_hh_mm_ss"));
                    LogsPath = SensorReadingDirectory;
                    System.IO.Directory.CreateDirectory(SensorReadingDirectory);
                    ReadProcessStatus = true;

                    Thread.Sleep(5000);//wait for file generation
                    foreach (var sensor in sensors)
                    {
                        string completPath = System.IO.Path.Combine(SensorReadingDirectory, sensor.SensorFriendlyName + ".csv");
                        sensor.ExportDataRecord(completPath);


                        Logs.AppendLine(sensor.SensorStatusLogs.ToString());

                    }
                    foreach (var CustomSensor in CustomSensors)
                    {

                        string completPath = System.IO.Path.Combine(SensorReadingDirectory, CustomSensor.SensorFriendlyName + ".csv");
                        // Unlike base sensors, which are exported unconditionally, custom sensors
                        // with a null or empty record get a log line instead of a CSV file.
                        if (CustomSensor.CustomSensorRecord?.SensorsRecord?.Count > 0)
                            CustomSensor.ExportDataRecord(completPath);
                        else
                            CustomSensor.SensorStatusLogs.AppendLine(CustomSensor.SensorFriendlyName + " record is embty");

                        Logs.AppendLine(CustomSensor.SensorStatusLogs.ToString());


                    }


                }
                else if (readSensors.Status == TaskStatus.Faulted)
                {
                    // On a faulted read no folder is created, nothing is exported and LogsPath
                    // keeps its previous value.
                    success = false;
                    Logs.AppendLine("not all sensors read operations succeeded");

                    foreach (var sensor in sensors)
                    {

                        Logs.AppendLine(sensor.SensorStatusLogs.ToString());

                    }
                    foreach (var CustomSensor in CustomSensors)
                    {
                        string completPath = System.IO.Path.Combine(SensorReadingDirectory, CustomSensor.SensorFriendlyName);

                        Logs.AppendLine(CustomSensor.SensorStatusLogs.ToString());


                    }

                }

                return success;

            }

            else
                return false;
        }

    }

}

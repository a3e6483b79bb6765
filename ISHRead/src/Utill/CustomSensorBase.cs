/*
 * Base for sensors reached through the Windows custom-sensor API by a type GUID instead of a
 * default-device call. GetSensor starts a DeviceWatcher for CustomSensorGuid, and
 * OnCustomSensorAdded opens each matching device. Sensor is therefore filled asynchronously and
 * may still be null when GetSensor returns; the InitializeSensor overrides here do no lookup. Once
 * Sensor is set, ReadDataAsync samples it with a periodic timer or subscribes to ReadingChanged
 * with a one-shot stop timer. Every non-null reading goes into CustomSensorRecord, which
 * ExportDataRecord writes to CSV.
 */
using System;
using System.Collections.Generic;
using Windows.Devices.Sensors.Custom;
using Windows.Devices.Enumeration;
using ISHRead.Utill.DataRecord;
using Windows.Foundation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Sensors;

namespace ISHRead.Utill
{
    public class CustomSensorBase : SensorBase
    {
        /// <summary>
        /// Protected so subclasses can start polling with it. The periodic polling timer and the
        /// one-shot stop timer share this field, and the later one replaces the reference.
        /// </summary>
        protected Timer timer;
        public CustomSensor Sensor { get; protected set; }
        /// <summary>
        /// Created by the parameterless constructor, which the GUID constructor chains to, so it
        /// starts non-null for both.
        /// </summary>
        public CustomSensorRecord CustomSensorRecord {get;set;}
        
        public List<string> RecordIncludedFields { get; set; }
        
        /// <summary>
        /// Read only by GetSensor to build the device selector, so it must be set before GetSensor
        /// is called.
        /// </summary>
        public Guid CustomSensorGuid { get; protected set; }
        public DeviceWatcher Watcher { get; protected set; }

        public CustomSensorBase() : base()
        {
            this.CustomSensorRecord = new CustomSensorRecord();
        }

        /// <summary>
        /// The Guid string constructor throws FormatException on a malformed guid. ReadingPeriod
        /// and ReportInterval are not set here and keep whatever SensorBase gives them.
        /// </summary>
        public CustomSensorBase(string guid, string friendlyName, SensorID sensorId, int timeoutGettingSensor):this()
        {
            this.CustomSensorGuid = new Guid(guid);
        
            this.SensorFriendlyName = friendlyName;
            this.SensorID = sensorId;
            this.TimeoutGettingSensor = timeoutGettingSensor;
            
        }

        /// <summary>
        /// Ends an event-driven read ReadingPeriod ms after ReadSensorDataEvent armed it.
        /// </summary>
        private void TimerCallback(Object state)
        {
            this.StopReadSensorEvent();
            
        }
        protected void SetSensorReportInterval()
        {
            if (this.IsSensorInitialized())
            {
                uint minReportInterval = this.Sensor.MinimumReportInterval;
                // Only minima above ReportInterval are used as they are. With ReportInterval 100,
                // a device minimum of 50 yields 200 ms and a minimum of 300 yields 300 ms.
                this.Sensor.ReportInterval = minReportInterval > ReportInterval ? minReportInterval : 200;
            }
            
        }
        public override bool ReadSensorDataEvent()
        {
            
            // Created before the null check, so the stop callback fires even when the method
            // returns false.
            timer = new Timer(TimerCallback, null, ReadingPeriod, Timeout.Infinite);
            if (this.Sensor == null)
            {
                this.Status = Sensor_Status.Read_Fail;
                return false;
            }

            // Set as soon as the handler is about to be attached, before any reading has arrived.
            this.Status = Sensor_Status.Read_Success;

            Sensor.ReadingChanged += new TypedEventHandler<CustomSensor, CustomSensorReadingChangedEventArgs>(ReadingChanged);
            return true;
        }
        private void ReadingChanged(CustomSensor sender, CustomSensorReadingChangedEventArgs args)
        {
            if (args.Reading != null)
            {
                this.CustomSensorRecord.SensorsRecord.Add(args.Reading);
            }
        }
        /// <summary>
        /// Polls every ReportInterval ms and returns once ReadingPeriod ms have passed; it ends
        /// early when the sensor or a reading is null, and the exit message is logged for either cause.
        /// </summary>
        public override void ReadSensorDataPolling()
        {
            DateTime pollingEnd = DateTime.Now.AddMilliseconds(this.ReadingPeriod);
            while (true)
            {
                if (DateTime.Now >= pollingEnd)
                    return;
                if (this.Sensor == null)
                    break;
                CustomSensorReading customSensorReading = this.Sensor.GetCurrentReading();
                if (customSensorReading == null)
                    break;
                this.CustomSensorRecord.SensorsRecord.Add(customSensorReading);
                // With the 10000 ms period and 100 ms interval that HingeSensor sets, this stores
                // at most about 100 readings.
                Thread.Sleep(this.ReportInterval);
            }
            this.SensorStatusLogs.AppendLine("Read " + SensorFriendlyName + " Does not Exist");
        }

        public void GetSensor()
        {
            string aqsCustomSensorsFilter = "";
            // GetDeviceSelector builds an AQS filter for devices of this GUID. A null result marks
            // the sensor Initialized_Fail, and no watcher is started.
            aqsCustomSensorsFilter = CustomSensor.GetDeviceSelector(this.CustomSensorGuid);
            if (aqsCustomSensorsFilter != null)
            {

                this.Watcher = DeviceInformation.CreateWatcher(aqsCustomSensorsFilter);
                // Added fires once per matching device, and each time the device is opened and
                // Sensor overwritten. With several matches, the last open to finish wins.
                this.Watcher.Added += new TypedEventHandler<DeviceWatcher, DeviceInformation>(OnCustomSensorAdded);

                // Status is not set to success on this path; success shows only as a non-null
                // Sensor once the Added handler has run.
                this.Watcher.Start();
            }


            else
            {
                this.Status = Sensor_Status.Initialized_Fail;
                this.SensorStatusLogs.AppendLine(SensorFriendlyName + " does not exist");
            }





        }
        /// <summary>
        /// Nothing can await an async void handler, so exceptions from opening the device are
        /// caught and logged here.
        /// </summary>
        public async void OnCustomSensorAdded(DeviceWatcher watcher, DeviceInformation customSensorDevice)
        {


            //Get the customSensor
            try
            {
                this.Sensor = await ConvertToTask(CustomSensor.FromIdAsync(customSensorDevice.Id));
                if (this.Sensor != null)
                {
                    SetSensorReportInterval();
                    SensorStatusLogs.AppendLine("Sensor exists");
                }
                else
                    SensorStatusLogs.AppendLine("Sensor does not exist");
            }
            catch (Exception e)
            {
                SensorStatusLogs.AppendLine("Initialization of " + this.SensorFriendlyName + " failed " + e.Message);
            }

        }
        public override bool IsSensorInitialized()
        {
            return (this.Sensor != null) ? true : false;
        
        }
        protected void TimerCallbackPollingRead(Object state)
        {
            // Periodic tick. A throwing GetCurrentReading marks Read_Fail but leaves the timer
            // running, so later ticks try again. Only a null Sensor stops the timer.
            if (this.Sensor != null)
            {
                try
                {
                    CustomSensorReading reading = this.Sensor.GetCurrentReading();
                    if (reading != null)
                    {
                        this.CustomSensorRecord.SensorsRecord.Add(reading);
                    }
                }
                catch
                {
                    this.Status = Sensor_Status.Read_Fail;
                }
            }
            else
            {
                this.Status = Sensor_Status.Read_Fail;
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                this.SensorStatusLogs.AppendLine("Null reading from " + this.SensorFriendlyName);
            }
        }
        public override void ExportDataRecord(string path)
        {
            this.CustomSensorRecord.ExportDataToCSV(path);
        }
        public override async Task ReadDataAsync()
        {
            if (Sensor != null)
            {
                // The polling branch does not set Status, so it keeps its previous value unless a
                // tick fails; HingeSensor overrides this method to set Read_Success first.
                if (IsPolling)
                {
                    this.SensorStatusLogs.AppendLine(string.Format("Read Start time: {0}", DateTime.Now));
                    var cancellationToken = new System.Threading.CancellationTokenSource();
                    Task delay = Task.Delay(this.ReadingPeriod, cancellationToken.Token);
                    // The worker loops with an empty body until cancellation, which only happens
                    // after WhenAny returns, so the ReadingPeriod delay ends the wait. Its Cancel
                    // then lets the worker leave the loop and stop the timer.
                    if (await Task.WhenAny(Task.Run(() =>
                    {
                        timer = new Timer(TimerCallbackPollingRead, null, 0, this.ReportInterval);
                        do
                        {

                        } while (!cancellationToken.IsCancellationRequested);
                        timer.Change(Timeout.Infinite, Timeout.Infinite);
                    }), delay) != delay)
                        cancellationToken.Cancel();

                    else
                    {
                        this.SensorStatusLogs.AppendLine(SensorFriendlyName + " operation has timed out");
                        cancellationToken.Cancel();
                    }
                }
                else
                {
                    // Completes once the handler is attached. Readings keep arriving after this
                    // await until the one-shot timer calls StopReadSensorEvent.
                    await Task.Run(() =>
                    {
                        return ReadSensorDataEvent();
                    });
                }
            }
            else
                this.SensorStatusLogs.AppendLine(this.SensorFriendlyName + " does not exist");
        }

        /// <summary>
        /// Returns true without looking for a device. In this class Sensor comes only from
        /// GetSensor's watcher, so the result says nothing about whether a sensor exists.
        /// </summary>
        public override bool InitializeSensor()
        {
            return true;
        }

        /// <summary>
        /// Likewise ignores timeout and deviceId and reports true.
        /// </summary>
        public override bool InitializeSensorWithDeviceID(uint timeout, string deviceId)
        {
            return true;
        }
    }
}

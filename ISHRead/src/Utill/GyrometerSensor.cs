/*
 * Wraps the platform gyrometer so angular-velocity readings can be collected for ReadingPeriod ms
 * and exported as CSV. GetSensorAsync runs InitializeSensor on a worker and races it against
 * TimeoutGettingSensor; a timeout sets Initialized_Fail, which also ends the retry loop.
 * ReadDataAsync then uses either a periodic timer calling TimerCallbackPollingRead or a
 * ReadingChanged subscription closed by a one-shot timer. Both feed Record, which ExportDataRecord
 * writes out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Windows.Devices.Sensors;
using ISHRead.Utill.DataRecord;
using Windows.Foundation;

namespace ISHRead.Utill
{
    /// <summary>
    /// Reads the platform gyrometer by polling or events into Record. The log messages name the
    /// compass and the accelerometer.
    /// </summary>
    class GyrometerSensor : SensorBase
    {
        public SensorRecord<GyrometerReading> Record { get; private set; }
        public Gyrometer Sensor { get; private set; }
        

        /// <summary>
        /// Holds whichever timer was started last: the periodic polling timer or the one-shot stop
        /// timer.
        /// </summary>
        private Timer timer;
        public GyrometerSensor() : base()
        {
            this.Record = new SensorRecord<GyrometerReading>();
            this.SensorFriendlyName = "Gyrometer_Sensor";
            // The two lists differ. IncludedFields uses GyrometerReading property names, while
            // FieldsToPrint holds other labels for the same four entries.
            this.Record.IncludedFields = new List<string>() {"Timestamp", "AngularVelocityX","AngularVelocityY", "AngularVelocityZ"};
            this.Record.FieldsToPrint = new List<string>() { "Timestamp", "Gyroscope.X", "Gyroscope.Y", "Gyroscope.Z" };
            this.SensorID = SensorID.Gyrometer_Sensor;
            this.TimeoutGettingSensor = 5000;
            this.ReportInterval = 100;
            // Milliseconds: 10000 ms sampled every 100 ms gives at most about 100 readings.
            this.ReadingPeriod = 10000;
        }

       
        public override void ExportDataRecord(string path)
        {
            this.Record.ExportDataToCSV(path);
        }
        public override bool IsSensorInitialized()
        {
            return (this.Sensor != null) ? true : false;
        }
        /// <summary>
        /// Periodic tick from ReadDataAsync that adds the current reading if it is non-null. A null
        /// Sensor marks Read_Fail and stops the timer.
        /// </summary>
        private void TimerCallbackPollingRead(Object state)
        {
            if (this.Sensor != null)
            {
                GyrometerReading gyrometerReading = Sensor.GetCurrentReading();
                if (gyrometerReading != null)
                    this.Record.SensorsRecord.Add(gyrometerReading);
            }
            else
            {
                this.Status = Sensor_Status.Read_Fail;
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                this.SensorStatusLogs.AppendLine("Null reading from Compass");
            }
        }
        
        
        public override async Task ReadDataAsync()
        {

            if (Sensor != null)
            {
                // Set before sampling starts, for both the polling and the event path.
                this.Status = Sensor_Status.Read_Success;
                if (IsPolling)
                {

                    var cancellationToken = new System.Threading.CancellationTokenSource();
                    Task delay = Task.Delay(this.ReadingPeriod, cancellationToken.Token);
                    // The empty worker loop ends only once the token is cancelled, and that
                    // happens after WhenAny returns. The ReadingPeriod delay therefore ends the
                    // wait, and the following Cancel lets the worker stop the timer.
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
                    await Task.Run(() =>
                    {
                        // Returns once the handler is attached, and the bool is dropped; readings
                        // keep arriving until the stop timer fires.
                        return ReadSensorDataEvent();

                    });
            }
            else
            {
                // Unlike the compass wrapper, a missing sensor here also sets Read_Fail.
                this.Status = Sensor_Status.Read_Fail;
                this.SensorStatusLogs.AppendLine(SensorFriendlyName + " does not exist");

            }
        }

        public override bool InitializeSensor()
        {
            bool sensorFound = false;
            // Retries GetDefault every 500 ms until a gyrometer is found or GetSensorAsync's
            // timeout sets Initialized_Fail. Success status is left to GetSensorAsync.
            while (this.Sensor == null && this.Status != Sensor_Status.Initialized_Fail)
            {
                this.Sensor = Gyrometer.GetDefault();
                if (this.Sensor != null)
                {
                    this.SetSensorReportInterval();
                    this.SensorStatusLogs.AppendLine("Gyrometer Exists");
                    sensorFound = true;
                }
                Thread.Sleep(500);
            }

            return sensorFound;
        }
        protected void SetSensorReportInterval()
        {
            if (this.IsSensorInitialized())
            {
                uint minReportInterval = this.Sensor.MinimumReportInterval;
                // With ReportInterval 100, a device minimum of 8 ms gives 200 ms and a minimum of
                // 150 ms gives 150 ms.
                this.Sensor.ReportInterval = minReportInterval > ReportInterval ? minReportInterval : 200;
            }

        }

        public override bool InitializeSensorWithDeviceID(uint timeout, string deviceId)
        {
            try
            {
                // .Result blocks the caller until the lookup finishes, and any exception is logged
                // with its message and turned into false. Status and the report interval are not
                // set on this path.
                this.Sensor = GetSensorWithTimeout(Gyrometer.FromIdAsync(deviceId), timeout).Result;
                return (this.Sensor != null) ? true : false;
            }
            catch (Exception e)
            {
                this.SensorStatusLogs.AppendLine("error getting sesnor" + e.Message);
                return false;
            }

        }
        public override bool ReadSensorDataEvent()
        {
            // The one-shot stop timer is armed before the null check. A null sensor returns false
            // without setting Status.
            timer = new Timer(TimerCallback, null, ReadingPeriod, Timeout.Infinite);
            if (Sensor == null)
                return false;
            
            Sensor.ReadingChanged += new TypedEventHandler<Gyrometer, GyrometerReadingChangedEventArgs>(ReadingChanged);
            return true;
        }
        private void ReadingChanged(Gyrometer sender, GyrometerReadingChangedEventArgs args)
        {
            if (args.Reading != null)
                this.Record.SensorsRecord.Add(args.Reading);
        }
        public override void ReadSensorDataPolling()
        {
            DateTime endTime = DateTime.Now.AddMilliseconds(this.ReadingPeriod);
            while (true)
            {
                // The deadline check comes first, so a full-length read returns here without
                // logging. The message below is reached only when Sensor is null.
                if (DateTime.Now >= endTime)
                    return;
                if (this.Sensor == null)
                    break;
                if (Sensor.GetCurrentReading() != null)
                    Record.SensorsRecord.Add(Sensor.GetCurrentReading());
                Thread.Sleep(this.ReportInterval);
            }
            this.SensorStatusLogs.AppendLine("Read Accelerometer Does not Exist");
        }
        public override async Task GetSensorAsync()
        {


            Task task = Task.Run(() =>
            {

                return InitializeSensor();
            });
            var cancellationToken = new System.Threading.CancellationTokenSource();

            // Finishing before the delay counts as success, whatever InitializeSensor returns;
            // Cancel then drops the pending delay.
            if (await Task.WhenAny(task, Task.Delay(this.TimeoutGettingSensor, cancellationToken.Token)) == task)
            {
                cancellationToken.Cancel();
                this.Status = Sensor_Status.Initilaized_Success;
            }
            else
            {
                // This status is what ends the InitializeSensor loop still running on the worker.
                this.Status = Sensor_Status.Initialized_Fail;
                this.SensorStatusLogs.AppendLine(SensorFriendlyName + " Does not Exist");
            }
        }
        /// <summary>
        /// Runs once, ReadingPeriod ms after ReadSensorDataEvent, and ends the event read through
        /// StopReadSensorEvent.
        /// </summary>
        private void TimerCallback(Object state)
        {
            this.StopReadSensorEvent();
        }
    }
}

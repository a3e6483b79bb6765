/*
 * Wraps the platform compass so the program can find it, read headings for ReadingPeriod ms and
 * write them out as CSV. GetSensorAsync runs InitializeSensor on a worker thread and races it
 * against TimeoutGettingSensor. On a timeout it sets Status to Initialized_Fail, which is also
 * what ends the retry loop. ReadDataAsync then either samples through a periodic timer (IsPolling)
 * or subscribes to ReadingChanged, with a one-shot timer calling StopReadSensorEvent after
 * ReadingPeriod. Both paths append readings to Record, which ExportDataRecord writes out.
 */
using System;
using System.Threading;
using Windows.Devices.Sensors;
using System.Threading.Tasks;
using ISHRead.Utill.DataRecord;
using Windows.Foundation;
using System.Collections.Generic;

namespace ISHRead.Utill
{
    class CompassSensor : SensorBase
    {
        /// <summary>
        /// Receives every non-null reading from the timer callback, the event handler and the
        /// polling loop. Nothing in this class clears it, so repeated reads add to the same list.
        /// </summary>
        public SensorRecord<CompassReading> Record { get; private set; }
        public Compass Sensor { get; private set; }
        /// <summary>
        /// Shared by the periodic polling timer and the one-shot stop timer; whichever read path
        /// ran last owns the reference.
        /// </summary>
        private Timer timer;

        public CompassSensor() : base()
        {
            this.SensorID = SensorID.Compass_Sensor;
            this.Record = new SensorRecord<CompassReading>();
            this.SensorFriendlyName = "Compass_Sensor";
            // All three timings are milliseconds. A 10000 ms read sampled every 100 ms gives at
            // most about 100 readings, and the 5000 ms lookup limit allows roughly ten 500 ms
            // retries in InitializeSensor.
            this.ReadingPeriod = 10000;
            this.TimeoutGettingSensor = 5000;
            this.ReportInterval = 100;
            Record.IncludedFields = new List<string>() { "Timestamp", "HeadingMagneticNorth", "HeadingTrueNorth" };
            Record.FieldsToPrint = new List<string>() { "Timestamp", "HeadingMagneticNorth", "HeadingTrueNorth" };
        }
        public override void ExportDataRecord(string path)
        {
            this.Record.ExportDataToCSV(path);
        }
        public override bool IsSensorInitialized()
        {
            return (this.Sensor != null) ? true : false;
        }
        public override bool InitializeSensorWithDeviceID(uint timeout, string deviceId)
        {
            try
            {
                // Blocks on .Result until GetSensorWithTimeout completes; an exception from the
                // lookup lands in the catch below and yields false. Unlike InitializeSensor, this
                // path sets neither Status nor the report interval.
                this.Sensor = GetSensorWithTimeout(Compass.FromIdAsync(deviceId), timeout).Result;
                return (this.Sensor != null) ? true : false;
            }
            catch (Exception e)
            {
                this.SensorStatusLogs.AppendLine("error getting sesnor" + e.Message);
                return false;
            }

        }
        public override bool InitializeSensor()
        {
            bool sensorFound = false;
            // Retries GetDefault every 500 ms until a compass appears or GetSensorAsync, on
            // timeout, sets Initialized_Fail. If Sensor is already set on entry, the loop is
            // skipped and false is returned.
            while (this.Sensor == null && this.Status != Sensor_Status.Initialized_Fail)
            {
                this.Sensor = Compass.GetDefault();
                if (this.Sensor != null)
                {
                    this.SetSensorReportInterval();
                    this.Status = Sensor_Status.Initilaized_Success;
                    this.SensorStatusLogs.AppendLine("Compass Exists");
                    sensorFound = true;
                }
                // The sleep also runs once after a successful find, so a found sensor returns
                // about 500 ms later.
                Thread.Sleep(500);
            }

            return sensorFound;
        }
        private void SetSensorReportInterval()
        {
            if (this.IsSensorInitialized())
            {
                uint minReportInterval = this.Sensor.MinimumReportInterval;
                // The device minimum is used only when it exceeds ReportInterval; otherwise the
                // interval is a fixed 200 ms. With ReportInterval 100, a minimum of 16 gives 200
                // and a minimum of 250 gives 250.
                this.Sensor.ReportInterval = minReportInterval > ReportInterval ? minReportInterval : 200;
            }
        }
        public override async Task ReadDataAsync()
        {

            if (this.Sensor != null)
            {
                this.Status = Sensor_Status.Read_Success;
                if (this.IsPolling)
                {

                    this.SensorStatusLogs.AppendLine(string.Format("Read Start time: {0}", DateTime.Now));
                    var cancellationToken = new System.Threading.CancellationTokenSource();
                    Task delay = Task.Delay(this.ReadingPeriod, cancellationToken.Token);
                    // The worker starts the sampling timer and then loops with an empty body until
                    // the token is cancelled. Cancellation only happens after WhenAny returns, so
                    // the delay normally finishes first and the timeout message is logged. Cancel
                    // then ends the loop, and the worker stops the timer.
                    if (await Task.WhenAny(Task.Run(() =>
                    {
                        // Due time 0 takes the first sample at once, then one every ReportInterval
                        // ms on thread-pool threads.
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
                        // The event path only subscribes, and the bool result is discarded. This
                        // await completes as soon as the handler is attached, while readings keep
                        // arriving until the one-shot timer fires.
                        return ReadSensorDataEvent();

                    });
            }

            else
            {
                this.SensorStatusLogs.AppendLine(SensorFriendlyName + " does not exist");
            }
        }
        private void TimerCallbackPollingRead(Object state)
        {
            if (this.Sensor != null)
            {
                CompassReading compassReading = Sensor.GetCurrentReading();
                if (compassReading != null)
                {
                    this.Record.SensorsRecord.Add(compassReading);
                }
            }
            else
            {
                this.Status = Sensor_Status.Read_Fail;
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                this.SensorStatusLogs.AppendLine("Null reading from Compass");
            }
        }
        public override bool ReadSensorDataEvent()
        {
            // The one-shot timer is created before the null check, so StopReadSensorEvent still
            // runs after ReadingPeriod ms when false is returned.
            timer = new Timer(TimerCallback, null, ReadingPeriod, Timeout.Infinite);
            if (this.Sensor == null)
            {
                this.Status = Sensor_Status.Read_Fail;
                return false;
            }

            this.Sensor.ReadingChanged += new TypedEventHandler<Compass, CompassReadingChangedEventArgs>(ReadingChanged);

            return true;
        }
        private void ReadingChanged(Compass sender, CompassReadingChangedEventArgs args)
        {
            // Raised by the sensor for each new reading; null readings are skipped.
            if (args.Reading != null)
            {
                this.Record.SensorsRecord.Add(args.Reading);
            }
        }
        /// <summary>
        /// Polls every ReportInterval ms for ReadingPeriod ms; when the sensor is null it sets Initialized_Fail.
        /// </summary>
        public override void ReadSensorDataPolling()
        {
            DateTime endTime = DateTime.Now.AddMilliseconds(this.ReadingPeriod);
            while (DateTime.Now < endTime)
            {
                if (this.Sensor != null)
                {
                    CompassReading compassReading = this.Sensor.GetCurrentReading();
                    if (compassReading != null)
                        Record.SensorsRecord.Add(compassReading);
                }
                else
                    this.Status = Sensor_Status.Initialized_Fail;
                // The deadline is checked only before each pass, so the last sleep can run up to
                // ReportInterval ms past ReadingPeriod.
                Thread.Sleep(this.ReportInterval);
            }
        }
        public override async Task GetSensorAsync()
        {


            Task task = Task.Run(() =>
            {

                return InitializeSensor();
            });
            var cancellationToken = new System.Threading.CancellationTokenSource();

            // If InitializeSensor finishes first, Cancel drops the pending delay and Status
            // becomes success, whatever bool it returned. Otherwise Initialized_Fail makes the
            // still-running retry loop exit at its next check.
            if (await Task.WhenAny(task, Task.Delay(this.TimeoutGettingSensor, cancellationToken.Token)) == task)
            {
                cancellationToken.Cancel();
                this.Status = Sensor_Status.Initilaized_Success;
            }
            else
            {
                this.SensorStatusLogs.AppendLine(SensorFriendlyName + " Does not Exist");
                this.Status = Sensor_Status.Initialized_Fail;
                this.SensorStatusLogs.AppendLine(string.Format("Compass End time{0}", DateTime.Now));
            }

        }
        /// <summary>
        /// Fires once, ReadingPeriod ms after ReadSensorDataEvent, and ends the event-driven read
        /// through StopReadSensorEvent.
        /// </summary>
        private void TimerCallback(Object state)
        {
            this.StopReadSensorEvent();

        }
    }
}

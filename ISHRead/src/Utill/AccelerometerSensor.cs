/*
 * Wraps the Windows accelerometer and collects its readings into Record for a fixed period.
 * GetSensorAsync runs InitializeSensor on the thread pool and races it against
 * TimeoutGettingSensor. InitializeSensor retries GetDefault every 500 ms until a device appears or
 * the race sets Status to Initialized_Fail. ReadDataAsync then either polls GetCurrentReading on a
 * timer every ReportInterval ms or subscribes to ReadingChanged, with a one-shot timer calling
 * StopReadSensorEvent after ReadingPeriod. ExportDataRecord hands Record to its CSV writer.
 */
using ISHRead;
using ISHRead.Utill.DataRecord;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.AccessControl;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Sensors;

namespace ISHRead.Utill
{
    public class AccelerometerSensor : SensorBase
    {

        /// <summary>
        /// Chosen by SetReadingType in the two-argument constructor; the parameterless constructor
        /// leaves it at the enum default.
        /// </summary>
        public AccelerometerReadingType ReadingType { get; set; }
        public SensorRecord<AccelerometerReading> Record { get; private set; }
        public Accelerometer Sensor { get; private set; }

        private Timer timer;
        public AccelerometerSensor(AccelerometerReadingType readingType, string friendlyName)
        {
            Record = new SensorRecord<AccelerometerReading>();
            ReadingType = SetReadingType();
            SensorFriendlyName = friendlyName;
            // Four AccelerometerReading property names and four names for printing, listed in
            // matching order.
            Record.IncludedFields = new List<string> { "Timestamp", "AccelerationX", "AccelerationY", "AccelerationZ" };
            Record.FieldsToPrint = new List<string> { "Timestamp", "Accelerometer.X", "Accelerometer.Y", "Accelerometer.Z" };
            SensorID = SensorID.Accelerometer_Sensor;
            // All timings are in milliseconds: 5 s to obtain the device, 50 ms between readings,
            // 10 s of reading.
            TimeoutGettingSensor = 5 * 1000;
            ReportInterval = 50;
            ReadingPeriod = 10 * 1000;
        }
        public AccelerometerSensor()
        {

            Record = new SensorRecord<AccelerometerReading>();
            SensorFriendlyName = "Accelerometer_Sensor";
            Record.IncludedFields = new List<string> { "Timestamp", "AccelerationX", "AccelerationY", "AccelerationZ" };
            Record.FieldsToPrint = new List<string> { "Timestamp", "Accelerometer.X", "Accelerometer.Y", "Accelerometer.Z" };
            SensorID = SensorID.Accelerometer_Sensor;
            TimeoutGettingSensor = 5 * 1000;
            ReportInterval = 50;
            ReadingPeriod = 10 * 1000;
        }

        /// <summary>
        /// Probes every AccelerometerReadingType in ascending value order and keeps the last one
        /// that has a device; for example, if Standard and Gravity both return one, Gravity is
        /// used.
        /// </summary>
        private AccelerometerReadingType SetReadingType()
        {
            try
            {
                var ReadingType = new AccelerometerReadingType();
                foreach (var enumType in Enum.GetValues(typeof(AccelerometerReadingType)))
                {
                    // Parsing the value's name back yields the same enum value; an exception from
                    // any probe makes the method return 0, which is Standard.
                    AccelerometerReadingType readingTypeToTest = (AccelerometerReadingType)Enum.Parse(typeof(AccelerometerReadingType), enumType.ToString());
                    if (Accelerometer.GetDefault(readingTypeToTest) != null)
                    {
                        ReadingType = readingTypeToTest;
                    }


                }

                return ReadingType;
            }
            catch
            {
                return 0;
            }
        }

        public override void ExportDataRecord(string path)
        {
            Record.ExportDataToCSV(path);
        }

        public override bool IsSensorInitialized()
        {
            if (Sensor != null)
            {

                return true;
            }
            return false;
        }


        /// <summary>
        /// Polling-mode timer tick: stores one non-null reading per call and stops the timer when
        /// no device is held.
        /// </summary>
        private void TimerCallbackPollingRead(object state)
        {
            if (Sensor != null)
            {
                var val = Sensor.GetCurrentReading(); if (val != null)
                {
                    Record.SensorsRecord.Add(val);
                }

            }
            else
            {
                timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        /// <summary>
        /// In polling mode the check task only ends after the token is cancelled, so the
        /// ReadingPeriod delay normally wins WhenAny; Cancel then ends the spin loop, which stops
        /// the timer. In event mode the method returns as soon as the handler is attached, while
        /// readings keep arriving until the one-shot timer fires.
        /// </summary>
        public override async Task ReadDataAsync()
        {
            if (Sensor != null)
            {
                if (IsPolling)
                {
                    var cancellationToken = new CancellationTokenSource();
                    Task delay = Task.Delay(ReadingPeriod, cancellationToken.Token);
                    Task check = Task.Run(() =>
                    {
                        timer = new Timer(TimerCallbackPollingRead, null, 0, ReportInterval);
                        do { } while (!cancellationToken.IsCancellationRequested);
                        timer.Change(Timeout.Infinite, Timeout.Infinite);

                    });

                    if (await Task.WhenAny(check, delay) != delay)
                    { cancellationToken.Cancel(); }

                    else { SensorStatusLogs.AppendLine(SensorFriendlyName + " operation has timed out"); cancellationToken.Cancel(); }
                }
                else
                {
                    await Task.Run(() => ReadSensorDataEvent());
                }
            }
            else
            {
                SensorStatusLogs.AppendLine(SensorFriendlyName + " does not exist");
            }
        }

        /// <summary>
        /// Loops until a device is found or GetSensorAsync gives up and sets Initialized_Fail; each
        /// pass sleeps 500 ms, including the one that finds the device. A ReadingType that is not a
        /// defined enum value falls back to the default accelerometer.
        /// </summary>
        public override bool InitializeSensor()
        {
            bool status = false;
            while (Sensor == null && Status != Sensor_Status.Initialized_Fail)
            {
                if (!Enum.IsDefined(typeof(AccelerometerReadingType), ReadingType))
                {
                    Sensor = Accelerometer.GetDefault();
                }
                else
                    Sensor = Accelerometer.GetDefault(ReadingType);

                if (Sensor != null)
                {
                    SetSensorReportInterval();
                    SensorStatusLogs.AppendLine("Accelerometer Exists");
                    status = true;
                }
                Thread.Sleep(500);
            }
            return status;
        }

        private void SetSensorReportInterval()
        {
            if (IsSensorInitialized())
            {
                var minimumReportInterval = Sensor.MinimumReportInterval;
                // If the device's minimum exceeds ReportInterval the minimum is used, otherwise
                // 200 ms: with ReportInterval 50, a minimum of 16 gives 200 and a minimum of 100
                // gives 100.
                Sensor.ReportInterval = minimumReportInterval > ReportInterval ? minimumReportInterval : 200;
            }
        }

        /// <summary>
        /// Blocks on the async lookup through .Result, so a failure arrives wrapped in an
        /// AggregateException, and that exception's Message is what gets logged.
        /// </summary>
        public override bool InitializeSensorWithDeviceID(uint timeout, string deviceId)
        {
            try
            {
                Sensor = GetSensorWithTimeout(Accelerometer.FromIdAsync(deviceId), timeout).Result;
                if (Sensor != null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                SensorStatusLogs.AppendLine("error getting " + SensorFriendlyName + " sesnor " + e.Message);
                return false;
            }
        }

        public override bool ReadSensorDataEvent()
        {
            // The one-shot stop timer is created before the null check, so it fires after
            // ReadingPeriod even when no device is held.
            timer = new Timer(TimerCallback, null, ReadingPeriod, Timeout.Infinite);
            if (Sensor == null)
            {
                Status = Sensor_Status.Read_Fail;
                return false;
            }
            Sensor.ReadingChanged += ReadingChanged;
            Status = Sensor_Status.Read_Success;
            return true;
        }




        /// <summary>
        /// Called for each new sample while subscribed; null readings are skipped.
        /// </summary>
        private void ReadingChanged(Accelerometer sender, AccelerometerReadingChangedEventArgs args)
        {
            if (args.Reading != null)
            {
                Record.SensorsRecord.Add(args.Reading);
            }

        }

        /// <summary>
        /// Polls every ReportInterval for ReadingPeriod; if a reading comes back null, logs and
        /// marks the read failed.
        /// </summary>
        public override void ReadSensorDataPolling()
        {
            // Status is reset to Read_Success on every pass, so only the break path, a missing
            // device or null reading, leaves Read_Fail. A reading is stored before the deadline
            // check, so with ReadingPeriod 10000 and ReportInterval 50 the loop takes about 200
            // samples plus read time.
            var pollingEnd = DateTime.UtcNow.AddMilliseconds(ReadingPeriod);
            while (true)
            {
                Status = Sensor_Status.Read_Success;
                var accelrometerRecord = Sensor?.GetCurrentReading();

                if (Sensor == null || accelrometerRecord == null)
                    break;
                else
                {
                    Record.SensorsRecord.Add(accelrometerRecord);
                    if (DateTime.UtcNow >= pollingEnd)
                        return;
                    Thread.Sleep(ReportInterval);
                }
            }
            SensorStatusLogs.AppendLine("Read Accelerometer Does not Exist");
            Status = Sensor_Status.Read_Fail;
        }

        /// <summary>
        /// Status becomes Initilaized_Success whenever InitializeSensor finishes first, without
        /// looking at its return value; when the delay wins, Initialized_Fail also ends
        /// InitializeSensor's retry loop on its next check. The token only cancels the pending
        /// delay.
        /// </summary>
        public async override Task GetSensorAsync()
        {
            var name = this.SensorFriendlyName;

            Task initializeTask = Task.Run(() => InitializeSensor());
            var cancellationToken = new CancellationTokenSource();
            if (await Task.WhenAny(initializeTask, Task.Delay(TimeoutGettingSensor, cancellationToken.Token)) == initializeTask)
            {
                cancellationToken.Cancel();
                Status = Sensor_Status.Initilaized_Success;

            }
            else
            {
                SensorStatusLogs.AppendLine(SensorFriendlyName + " Does not Exist");
                Status = Sensor_Status.Initialized_Fail;
            }

        }
        /// <summary>
        /// Fires once, ReadingPeriod after event reading began, and logs whether
        /// StopReadSensorEvent succeeded.
        /// </summary>
        private void TimerCallback(object state)
        {
            if (StopReadSensorEvent())
            {
                SensorStatusLogs.AppendLine(SensorFriendlyName + "Reading Process finished");
            }
            else
            {
                SensorStatusLogs.AppendLine("Error stoping reading from sensor " + SensorFriendlyName);
            }
        }
    }


}

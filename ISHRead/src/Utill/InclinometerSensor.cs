using ISHRead.Utill.DataRecord;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Sensors;

namespace ISHRead.Utill
{
    /// <summary>
    /// Inclinometer reader with the same timer, event and timeout flow as the barometer.
    /// </summary>
    class InclinometerSensor : SensorBase
    {

        public SensorRecord<InclinometerReading> Record { get; private set; }
        public Inclinometer Sensor { get; private set; }
        private Timer timer;
        public InclinometerSensor()
        {
            Record = new SensorRecord<InclinometerReading>();
            SensorFriendlyName = "Inclinometer_Sensor";
            Record.IncludedFields = new List<string> { "Timestamp", "PitchDegrees", "RollDegrees", "YawDegrees" };
            Record.FieldsToPrint = new List<string> { "Timestamp", "Pitch", "Roll", "Yaw" };
            SensorID = SensorID.Inclinometer_Sensor;
            TimeoutGettingSensor = 5 * 1000;
            ReportInterval = 100;
            ReadingPeriod = 10 * 1000;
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

        public override bool InitializeSensor()
        {
            bool status = false;
            // Retries every 500 ms until a device appears or the timeout in GetSensorAsync sets
            // Initialized_Fail.
            while (Sensor == null && Status != Sensor_Status.Initialized_Fail)
            {
                Sensor = Inclinometer.GetDefault();
                if (Sensor != null)
                {
                    SetSensorReportInterval();
                    SensorStatusLogs.AppendLine("Inclinometer Exists ");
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
                // Uses the device minimum when it is above the requested value; otherwise a fixed
                // 200 ms.
                Sensor.ReportInterval = minimumReportInterval > ReportInterval ? minimumReportInterval : 200;
            }
        }

        public override bool InitializeSensorWithDeviceID(uint timeout, string deviceId)
        {
            try
            {
                // Blocks on .Result; calling this from a thread with a synchronization context can
                // deadlock.
                Sensor = GetSensorWithTimeout(Inclinometer.FromIdAsync(deviceId), timeout).Result;
                if (Sensor != null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                SensorStatusLogs.AppendLine("error getting sesnor " + e.Message);
                return false;
            }
        }

        public override bool ReadSensorDataEvent()
        {
            // The stop timer is armed before the null check, so it fires even when no handler is
            // attached.
            timer = new Timer(TimerCallback, null, ReadingPeriod, Timeout.Infinite);
            if (Sensor == null)
            {
                return false;
            }
            Sensor.ReadingChanged += ReadingChanged;
            return true;
        }


        private void ReadingChanged(Inclinometer sender, InclinometerReadingChangedEventArgs args)
        {
            if (args.Reading != null)
            {
                Record.SensorsRecord.Add(args.Reading);
            }

        }

        /// <summary>
        /// Reads every report interval until the reading period ends or the sensor is gone.
        /// </summary>
        public override void ReadSensorDataPolling()
        {
            var start = DateTime.Now;
            while (true)
            {
                if (Sensor == null)
                    break;
                else
                {
                    // Each call to GetCurrentReading can return a different reading, so the
                    // reading stored may not be the one that was checked.
                    if (Sensor.GetCurrentReading() != null)
                        Record.SensorsRecord.Add(Sensor.GetCurrentReading());
                }

                if ((DateTime.Now - start).TotalMilliseconds >= ReadingPeriod)
                    return;
                Thread.Sleep(ReportInterval);
            }
            SensorStatusLogs.AppendLine("Read " + SensorFriendlyName + " Does not Exist");
        }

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
                Status = Sensor_Status.Read_Fail;
                timer.Change(Timeout.Infinite, Timeout.Infinite);
                SensorStatusLogs.AppendLine("Null reading from " + SensorFriendlyName);
            }
        }



        public override async Task ReadDataAsync()
        {
            if (Sensor != null)
            {
                if (IsPolling)
                {
                    SensorStatusLogs.AppendLine($"Read Start time: {DateTime.Now}");
                    // Read_Success is set before any reading is taken.
                    Status = Sensor_Status.Read_Success;
                    var cancellationToken = new CancellationTokenSource();
                    Task delay = Task.Delay(ReadingPeriod, cancellationToken.Token);
                    Task check = Task.Run(() =>
                    {
                        timer = new Timer(TimerCallbackPollingRead, null, 0, ReportInterval);
                        do { } while (!cancellationToken.IsCancellationRequested);
                        timer.Change(Timeout.Infinite, Timeout.Infinite);

                    });

                    // The check task finishes only after cancellation, so the delay normally wins
                    // and the timeout message is logged on every polling run.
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
        private void TimerCallback(object state)
        {
            if (StopReadSensorEvent())
            {
                Status = Sensor_Status.Read_Success;
                SensorStatusLogs.AppendLine("Reading Process finished");
            }
            else
            {
                Status = Sensor_Status.Read_Fail;
                SensorStatusLogs.AppendLine("Error stoping reading from sensor " + SensorFriendlyName);
            }
        }
    }

}

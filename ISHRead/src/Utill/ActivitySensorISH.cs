/*
 * Wraps the Windows activity sensor, whose device and readings come only from async calls turned
 * into tasks by ConvertToTask. GetSensorAsync runs GetSensor on the thread pool against
 * TimeoutGettingSensor, and GetSensor sets Status itself. ReadDataAsync either polls on a timer,
 * blocking on each async reading, or subscribes to ReadingChanged until a one-shot timer calls
 * StopReadSensorEvent. InitializeSensor, InitializeSensorWithDeviceID and ReadSensorDataPolling do
 * no device work here.
 */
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
    class ActivitySensorISH : SensorBase
    {

        public SensorRecord<ActivitySensorReading> Record { get; private set; }

        public ActivitySensor Sensor { get; private set; }
        private Timer timer;
        public ActivitySensorISH()
        {
            SensorID = SensorID.Physical_Activity_Sensor;
            Record = new SensorRecord<ActivitySensorReading>();
            SensorFriendlyName = "Activity_Sensor";
            Record.IncludedFields = new List<string> { "Timestamp", "Activity", "Confidence" };
            Record.FieldsToPrint = new List<string> { "Timestamp", "Activity", "Confidence" };
            ReadingPeriod = 10 * 1000;
            TimeoutGettingSensor = 5 * 1000;
            // Timings in milliseconds: 10 s of reading, 5 s to obtain the device, a poll every 100
            // ms.
            ReportInterval = 100;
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
            return true;
        }

        /// <summary>
        /// Initilaized_Success or Initialized_Fail follows whether GetDefaultAsync produced a
        /// device; after a timeout in GetSensorAsync this call can still complete and set Status
        /// later.
        /// </summary>
        public async Task GetSensor()
        {
            Sensor = await ConvertToTask<ActivitySensor>(ActivitySensor.GetDefaultAsync());
            if (Sensor != null)
            { Status = Sensor_Status.Initilaized_Success; }
            else
            { Status = Sensor_Status.Initialized_Fail; }
        }

        public override bool InitializeSensorWithDeviceID(uint timeout, string deviceId)
        {
            return false;
        }

        public override bool ReadSensorDataEvent()
        {
            timer = new Timer(TimerCallback, null, ReadingPeriod, Timeout.Infinite);
            if (Sensor != null)
            {
                Sensor.ReadingChanged += ReadingChanged;
                return true;

            }
            return false;
        }

        private void ReadingChanged(ActivitySensor sender, ActivitySensorReadingChangedEventArgs args)
        {
            if (args.Reading != null)
            {
                Record.SensorsRecord.Add(args.Reading);
            }
        }

        public override void ReadSensorDataPolling()
        {
            SensorStatusLogs.AppendLine(SensorFriendlyName + " polling read is not supported");
        }

        public async override Task GetSensorAsync()
        {
            var name = this.SensorFriendlyName;

            Task initializeTask = Task.Run(() => GetSensor());
            var cancellationToken = new CancellationTokenSource();
            // Unlike the other sensors, a timeout here only logs and leaves Status to GetSensor.
            if (await Task.WhenAny(initializeTask, Task.Delay(TimeoutGettingSensor, cancellationToken.Token)) == initializeTask)
            {
                cancellationToken.Cancel();
            }
            else
            {
                SensorStatusLogs.AppendLine(SensorFriendlyName + " Does not Exist");
            }


        }

        /// <summary>
        /// Each tick blocks its pool thread until the async reading returns; System.Threading.Timer
        /// does not wait for a running callback, so a read longer than ReportInterval overlaps the
        /// next tick.
        /// </summary>
        private void TimercallbackAsync(object state)//contionus reading paradgiam
        {
            if (Sensor != null)
            {
                GetValueasync().Wait();
                Status = Sensor_Status.Read_Success;
            }
            else
            {
                Status = Sensor_Status.Read_Fail;
                timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                SensorStatusLogs.AppendLine("Null reading from Activity");
            }
        }

        private async Task GetValueasync()
        {
            var value = await ConvertToTask(Sensor.GetCurrentReadingAsync());
            if (value != null)
            {
                Record.SensorsRecord.Add(value);
            }

        }
        public override async Task ReadDataAsync()
        {
            if (Sensor != null)
            {
                if (IsPolling)
                {
                    // The start time is logged only in polling mode.
                    SensorStatusLogs.AppendLine($"{SensorFriendlyName}Read Start time: {DateTime.Now}");

                    var cancellationToken = new CancellationTokenSource();
                    Task delay = Task.Delay(ReadingPeriod, cancellationToken.Token);
                    Task check = Task.Run(() =>
                    {
                        timer = new Timer(TimercallbackAsync, null, 0, ReportInterval);
                        // Spins until ReadDataAsync cancels the token after the ReadingPeriod
                        // delay, then stops the timer.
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
        /// Ignores StopReadSensorEvent's result, so no finish or error line is logged and Status is
        /// not changed.
        /// </summary>
        private void TimerCallback(object state)
        {
            StopReadSensorEvent();
        }
    }

}

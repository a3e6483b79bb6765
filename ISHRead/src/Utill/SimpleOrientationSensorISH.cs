using ISHRead.Utill.DataRecord;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Sensors;

namespace ISHRead.Utill
{
    /// <summary>
    /// Simple orientation reader: records each orientation the sensor reports, by polling or by
    /// OrientationChanged events, for ReadingPeriod.
    /// </summary>
    class SimpleOrientationSensorISH : SensorBase
    {
        public SensorRecord<OrientationReading> Record { get; private set; }
        public SimpleOrientationSensor Sensor { get; private set; }
        private Timer timer;

        /// <summary>One recorded orientation; the sensor reports no reading object of its own.</summary>
        public class OrientationReading
        {
            public DateTimeOffset Timestamp { get; set; }
            public SimpleOrientation Orientation { get; set; }
        }

        public SimpleOrientationSensorISH()
        {
            Record = new SensorRecord<OrientationReading>();
            SensorFriendlyName = "Simple_Orientation_Sensor";
            Record.IncludedFields = new List<string> { "Timestamp", "Orientation" };
            Record.FieldsToPrint = new List<string> { "Timestamp", "Orientation" };
            SensorID = SensorID.Simple_Orientation_Sensor;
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
            return Sensor != null;
        }

        public override bool InitializeSensor()
        {
            while (Sensor == null && Status != Sensor_Status.Initialized_Fail)
            {
                Sensor = SimpleOrientationSensor.GetDefault();
                if (Sensor != null)
                {
                    SensorStatusLogs.AppendLine("Simple Orientation Sensor Exists ");
                    return true;
                }
                Thread.Sleep(500);
            }
            return false;
        }

        public override bool InitializeSensorWithDeviceID(uint timeout, string deviceId)
        {
            SensorStatusLogs.AppendLine(SensorFriendlyName + " is not found by device id");
            return false;
        }

        public override bool ReadSensorDataEvent()
        {
            timer = new Timer(TimerCallback, null, ReadingPeriod, Timeout.Infinite);
            if (Sensor == null)
            {
                return false;
            }
            Sensor.OrientationChanged += ReadingChanged;
            return true;
        }

        private void ReadingChanged(SimpleOrientationSensor sender, SimpleOrientationSensorOrientationChangedEventArgs args)
        {
            Record.SensorsRecord.Add(new OrientationReading { Timestamp = args.Timestamp, Orientation = args.Orientation });
        }

        public override void ReadSensorDataPolling()
        {
            if (Sensor != null)
            {
                TimerCallbackPollingRead(null);
            }
        }

        private void TimerCallbackPollingRead(object state)
        {
            Record.SensorsRecord.Add(new OrientationReading { Timestamp = DateTimeOffset.Now, Orientation = Sensor.GetCurrentOrientation() });
        }

        public override async Task ReadDataAsync()
        {
            if (Sensor == null)
            {
                SensorStatusLogs.AppendLine(SensorFriendlyName + " does not exist");
                return;
            }
            if (IsPolling)
            {
                SensorStatusLogs.AppendLine($"Read Start time: {DateTime.Now}");
                Status = Sensor_Status.Read_Success;
                timer = new Timer(TimerCallbackPollingRead, null, 0, ReportInterval);
                await Task.Delay(ReadingPeriod);
                timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
            else
            {
                await Task.Run(() => ReadSensorDataEvent());
            }
        }

        private void TimerCallback(object state)
        {
            if (Sensor != null)
            {
                Sensor.OrientationChanged -= ReadingChanged;
            }
            Status = Sensor_Status.Read_Success;
            SensorStatusLogs.AppendLine("Reading Process finished");
        }
    }
}

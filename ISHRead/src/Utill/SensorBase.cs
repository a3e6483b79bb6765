using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Windows.Foundation;

namespace ISHRead.Utill
{
    /// <summary>
    /// Common state and flow of every ISH sensor reader: configuration, status, logs, and the helpers that
    /// wait on the WinRT operations.
    /// </summary>
    public abstract class SensorBase
    {
        public StringBuilder SensorStatusLogs { get; protected set; }
        public string SensorFriendlyName { get; protected set; }
        public SensorID SensorID { get; protected set; }
        public Sensor_Status Status { get; protected set; }
        public int ReadingPeriod { get; protected set; }
        public int ReportInterval { get; protected set; }
        public bool IsPolling { get; protected set; }
        public int TimeoutGettingSensor { get; protected set; }

        protected SensorBase()
        {
            SensorStatusLogs = new StringBuilder();
            Status = Sensor_Status.Not_initialized;
        }

        public void SetSensorConfigurations(int readingPeriod, int reportInterval, bool isPolling)
        {
            ReadingPeriod = readingPeriod;
            ReportInterval = reportInterval;
            IsPolling = isPolling;
        }

        public abstract bool IsSensorInitialized();
        public abstract bool InitializeSensor();
        public abstract bool InitializeSensorWithDeviceID(uint timeout, string deviceId);

        /// <summary>
        /// Initializes the sensor, giving up after TimeoutGettingSensor milliseconds.
        /// </summary>
        public virtual async Task GetSensorAsync()
        {
            Task initializeTask = Task.Run(() => InitializeSensor());
            if (await Task.WhenAny(initializeTask, Task.Delay(TimeoutGettingSensor)) == initializeTask)
            {
                Status = Sensor_Status.Initilaized_Success;
            }
            else
            {
                Status = Sensor_Status.Initialized_Fail;
                SensorStatusLogs.AppendLine(SensorFriendlyName + " Does not Exist");
            }
        }

        public abstract Task ReadDataAsync();
        public abstract bool ReadSensorDataEvent();
        public abstract void ReadSensorDataPolling();
        public abstract void ExportDataRecord(string path);

        /// <summary>
        /// Detaches the reader's ReadingChanged handler from its sensor's ReadingChanged event.
        /// </summary>
        public bool StopReadSensorEvent()
        {
            try
            {
                object sensor = GetType().GetProperty("Sensor")?.GetValue(this);
                var readingChanged = sensor?.GetType().GetEvent("ReadingChanged");
                var handler = GetType().GetMethod("ReadingChanged", System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                if (readingChanged == null || handler == null)
                {
                    return false;
                }
                readingChanged.RemoveEventHandler(sensor, Delegate.CreateDelegate(readingChanged.EventHandlerType, this, handler));
                return true;
            }
            catch (Exception e)
            {
                SensorStatusLogs.AppendLine("error stopping " + SensorFriendlyName + " " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// The operation's result, or default when it does not finish within timeout milliseconds.
        /// </summary>
        protected async Task<T> GetSensorWithTimeout<T>(IAsyncOperation<T> operation, uint timeout)
        {
            Task<T> task = ConvertToTask(operation);
            if (await Task.WhenAny(task, Task.Delay((int)timeout)).ConfigureAwait(false) == task)
            {
                return task.Result;
            }
            return default(T);
        }

        protected Task<T> ConvertToTask<T>(IAsyncOperation<T> operation)
        {
            return operation.AsTask();
        }
    }
}

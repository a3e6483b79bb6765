/*
 * Carries the outcome of initializing one sensor asynchronously: data alone gives Success, an
 * error alone gives Error, and the third constructor keeps partial data together with the error
 * while still reporting Error.
 */
namespace SensorViewer.Common
{
    public abstract class AsyncSensorInitResult<T>
    {
        public T SensorInitData { get; private set; }

        public AsyncSensorInitStatus InitStatus { get; private set; }

        public SensorInitializationException Error { get; private set; }

        protected AsyncSensorInitResult(T sensorInitData)
        {
            SensorInitData = sensorInitData;
            InitStatus = AsyncSensorInitStatus.Success;
        }

        protected AsyncSensorInitResult(SensorInitializationException error)
        {
            Error = error;
            InitStatus = AsyncSensorInitStatus.Error;
        }

        protected AsyncSensorInitResult(T sensorInitData, SensorInitializationException error)
        {
            Error = error;
            SensorInitData = sensorInitData;
            InitStatus = AsyncSensorInitStatus.Error;
        }
    }
}

/*
 * Asynchronous initialization result whose data is a sensor view model, plus a flag telling
 * whether the sensor is counted in the progress measure. Each constructor maps to one base
 * constructor, so data alone means Success and an error with or without data means Error; the flag
 * defaults to true.
 */
namespace SensorViewer.Common
{
    using Interfaces;

    /// <summary>
    /// Represents the asynchronous initialization result of a sensor view model.
    /// </summary>
    public class SensorViewModelAsyncInitResult : AsyncSensorInitResult<ISensorViewModel>
    {
        public SensorViewModelAsyncInitResult(ISensorViewModel sensorInitData, bool isSensorCountedInProgressMesure = true)
            : base(sensorInitData)
        {
            IsSensorCountedInProgressMesure = isSensorCountedInProgressMesure;
        }

        public SensorViewModelAsyncInitResult(SensorInitializationException error, bool isSensorCountedInProgressMesure = true) : base(error)
        {
            IsSensorCountedInProgressMesure = isSensorCountedInProgressMesure;
        }

        public SensorViewModelAsyncInitResult(ISensorViewModel sensorInitData, SensorInitializationException error, bool isSensorCountedInProgressMesure = true) :
            base(sensorInitData, error)
        {
            IsSensorCountedInProgressMesure = isSensorCountedInProgressMesure;
        }

        public bool IsSensorCountedInProgressMesure { get; private set; }
    }
}

#region Usings

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;
using SensorViewer.Common.EventArgs;

#endregion
namespace SensorViewer.Common.Interfaces
{
    /// <summary>
    /// A sensor back end: lists the sensors, reads and writes their properties, streams or polls
    /// their data and reports what happens to them through events.
    /// </summary>
    public interface ISensorsApi : IDisposable
    {
        Task<int> GetAsyncAllSensors(Action<ISensorsApi, SensorViewModelAsyncInitResult> sensorCreated, Action initCompleted, CancellationToken cancellationToken);
        IEnumerable<ISensorViewModel> GetAllSensors();
        object GetProperty(GeneralSensor generalSensor, ReadWriteSensorProperty propertyType);
        void SetProperty(GeneralSensor generalSensor, ReadWriteSensorProperty propertyType, object newValue);
        void StartSensorStreaming(GeneralSensor generalSensor);
        void StopSensorStreaming(GeneralSensor generalSensor);
        void UpdateSensorData(GeneralSensor generalSensor);
        SensorState? GetSensorStatus(GeneralSensor generalSensor);

        event EventHandler<SensorDataEventArgs> SensorDataUpdated;
        event EventHandler<SensorAddedEventArgs> SensorAdded;
        event EventHandler<SensorEventArgs> SensorEventReceived;
        event EventHandler<SensorStateChangedEventArgs> SensorStateChanged;
        event EventHandler<SensorLeaveEventArgs> SensorLeave;
        event EventHandler SpecialEvents;
    }
}

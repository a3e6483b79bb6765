#region Usings

using System;
using PelteRex.CommonResources;
using SensorViewer.Common.EventArgs;

#endregion
namespace SensorViewer.Common.Interfaces
{
    /// <summary>
    /// One sensor as the viewer holds it: its identity and state, the records it is handed, and
    /// its saved settings.
    /// </summary>
    public interface ISensorViewModel : ISerializable, IDisposable
    {
        event EventHandler<ExceptionEventArgs> ErrorEvent;
        GeneralSensor GeneralSensor { get; }
        string SensorName { get; }
        SensorState? SensorState { get; set; }
        bool IsSelected { get; set; }
        void SensorDataUpdated(SensorRecord sensorRecord);
    }
}

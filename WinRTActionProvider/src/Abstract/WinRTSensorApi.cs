/*
 * Callback shape for handing out a sensor reading, a caller parameter and its event type.
 */
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;

namespace WinRTActionProvider.Abstract
{
    public delegate void NewSensorDataReceived(SensorRecord data, object param, SensorEventType eventType = SensorEventType.ReadingChanged);
}

/*
 * Reports a failed sensor initialization by sensor type and exception only, since it carries no
 * sensor instance.
 */
using System;
using PelteRex.CommonResources;
using SensorViewer.Common.Exceptions;

namespace SensorViewer.Common.EventArgs
{
    public class SensorInitializationErrorEventArgs : System.EventArgs
    {
        public SensorInitializationErrorEventArgs(SensorType sensorType, Exception ex)
        {
            Exception = ex;
            SensorType = sensorType;
        }

        public Exception Exception { get; private set; }

        public SensorType SensorType { get; private set; }
    }
}

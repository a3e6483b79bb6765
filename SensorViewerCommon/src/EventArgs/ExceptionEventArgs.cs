using System;
using PelteRex.CommonResources;

namespace SensorViewer.Common.EventArgs
{
    /// <summary>
    /// Raised when a sensor operation throws; Action says which operation it was.
    /// </summary>
    public class ExceptionEventArgs:System.EventArgs
    {
        public ExceptionEventArgs(Exception exception, GeneralSensor sensor, string action)
        {
            Exception = exception;
            GeneralSensor = sensor;
            Action = action;
        }

        /// <summary>
        /// Unlike the other members, Exception has a public setter, so a handler may replace it.
        /// </summary>
        public Exception Exception { get; set; }
        public GeneralSensor GeneralSensor { get; private set; }
        /// <summary>
        /// Contains information what was currently done with the sensor, if the exception was thrown (e.g getting sensitivity)
        /// </summary>
        public string Action { get; private set; }
    }
}

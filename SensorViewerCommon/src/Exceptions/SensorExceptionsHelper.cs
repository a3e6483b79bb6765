using System;
using PelteRex.CommonResources;
using log4net;

namespace SensorViewer.Common.Exceptions
{
    /// <summary>
    /// Helpers for classifying exceptions that come back from the sensor API.
    /// </summary>
    public static class SensorExceptionsHelper
    {
        /* HRESULT value for "SENSOR_E_NOT_CONNECTED" */
        private const int HRESULT_FOR_NOTCONNECTED_ERROR = -2147023729;

        /// <summary>
        /// This method checks if the exception contains an "not connected"-error
        /// This method iterates through all inner exception, so it can also be called,
        /// if the thrown exception is an inner exception
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static bool CheckIfSensorNotConnectedError(Exception exception)
        {
            Exception ex = exception;
            // Walks the whole InnerException chain, so a wrapped error is still recognised; a null
            // argument returns false.
            while (ex != null)
            {              
                if (ex.HResult.Equals(HRESULT_FOR_NOTCONNECTED_ERROR))
                {
                    return true;
                }
                ex = ex.InnerException;
            }
            return false;
        }
    }
}

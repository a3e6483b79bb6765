/*
 * Represents a sensor field value whose read failed: it always reports Exception status, keeps the
 * exception, and shows its message as the friendly string.
 */
namespace SensorViewer.Common.SensorValue
{
    using Enums;
    using Interfaces;
    using PelteRex.CommonResources;
    using System;

    public sealed class SensorErrorValue : ISensorValue<object>
    {
        /// <summary>
        /// exception must not be null, because FriendlyString and Value both read its Message.
        /// </summary>
        public SensorErrorValue(Exception exception)
        {
            FieldReadException = exception;
        }

        public SensorFieldValueStatus FieldValueStatus
        {
            get
            {
                return SensorFieldValueStatus.Exception;
            }
        }

        public Exception FieldReadException
        {
            get; private set;
        }

        public object Value
        {
            // Reading Value throws InvalidOperationException with the read error as inner
            // exception, so callers check FieldValueStatus first.
            get 
            { 
                throw new InvalidOperationException(GetErrorMessage(), FieldReadException);
            }
        }

        public string FriendlyString
        {
            get
            {
                return string.Format("The field read failed. Error message:{0}", FieldReadException.Message);
            }
        }

        private string GetErrorMessage()
        {
            return string.Format("The field read failed. Error message:{0}", FieldReadException.Message);
        }

        public override string ToString()
        {
            return FriendlyString;
        }
    }
}

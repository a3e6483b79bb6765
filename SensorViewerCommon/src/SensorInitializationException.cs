/*
 * Exception for a failed sensor initialization that records which sensor failed. When message is
 * null or empty, the text is built from the inner exception's message, so inner must then not be
 * null.
 */
namespace SensorViewer.Common
{
    using System;
    using System.Runtime.Serialization;
    using PelteRex.CommonResources;

    [Serializable]
    public class SensorInitializationException : Exception
    {
        public GeneralSensor GeneralSensor { get; private set; }

        public SensorInitializationException(GeneralSensor generalSensor, 
            string message, 
            Exception inner) 
            : base(!string.IsNullOrEmpty(message) ? message : string.Format("Sensor initialization failed. with error:{0}", inner.Message), inner)
        {
            GeneralSensor = generalSensor;
        }

        protected SensorInitializationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}

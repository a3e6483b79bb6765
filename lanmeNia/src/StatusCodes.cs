using System;
using System.Runtime.Serialization;

namespace lanmeNia
{
    /// <summary>
    /// This public structure describes a status code.
    /// </summary>
    [Serializable()]
    public struct StatusCode
    {
        /// <summary>
        /// A friendly name of the status code.
        /// </summary>
        public string name;
        /// <summary>
        /// The status code type.
        /// </summary>
        public StatusCodeType type;
        /// <summary>
        /// The value of the status code.
        /// </summary>
        public UInt32 value;
        /// <summary>
        /// The associated message with the status code.
        /// </summary>
        public string message;

        /// <summary>
        /// Class constructor that creates a status code by using the inputted parameters.
        /// </summary>
        /// <param name="name">
        /// A friendly name of the status code.
        /// </param>
        /// <param name="type">
        /// The status code type.
        /// </param>
        /// <param name="value">
        /// The value of the status code.
        /// </param>
        /// <param name="message">
        /// The associated message with the status code.
        /// </param>
        public StatusCode(string name, StatusCodeType type, UInt32 value, string message)
        {
            this.name = name;
            this.type = type;
            this.value = value;
            this.message = message;
        }
    }

    /// <summary>
    /// This public class represents an exception raised when a status code is detected. This class inherits the Exception class.
    /// </summary>
    [Serializable()]
    public class StatusCodeException : Exception
    {
        /// <summary>
        /// Structure representing a status code; see class StatusCode in StatusCodes.cs.
        /// </summary>
        private StatusCode statusCode;
        /// <summary>
        /// Extra detail for diagnostics, held apart from the message shown to users; the first
        /// constructor sets it to an empty string.
        /// </summary>
        private string debugMessage;

        /// <summary>
        /// Class constructor for StatusCodeException that takes a status code and initializes the parent class.
        /// </summary>
        /// <param name="statusCode">
        /// The status code the exception represents.
        /// </param>
        public StatusCodeException(StatusCode statusCode) : base(string.Format("{0} {1} (Status code 0x{2:X4}): {3}", statusCode.type, statusCode.name, statusCode.value, statusCode.message))
        {
            // The base message is built only from the status code; 0x{2:X4} pads the value to at
            // least four hex digits, so a value of 5 shows as "0x0005" and 0x12345 shows in full.
            this.statusCode = statusCode;
            this.debugMessage = "";
        }

        /// <summary>
        /// The debug text is kept in its own field and never added to the exception message, so
        /// callers reading Message do not see it.
        /// </summary>
        public StatusCodeException(StatusCode statusCode, string debugMessage) : base(string.Format("{0} {1} (Status code 0x{2:X4}): {3}", statusCode.type, statusCode.name, statusCode.value, statusCode.message))
        {
            this.statusCode = statusCode;
            this.debugMessage = debugMessage;
        }

        /// <summary>
        /// Constructor for StatusCodeException that reads and restores serialized data.
        /// </summary>
        /// <param name="serializationInfo">
        /// Serialized instance of a StatusCodeException.
        /// </param>
        /// <param name="streamingContext">
        /// Serialized instance
        /// </param>
        protected StatusCodeException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
            // When no serialization data is given, both fields keep their defaults: a zeroed
            // status code and a null debug message.
            if (serializationInfo != null)
            {
                // These key names must match the names used when the exception was serialized, or
                // GetValue throws.
                statusCode = (StatusCode)serializationInfo.GetValue("statusCode", typeof(StatusCode));
                debugMessage = (string)serializationInfo.GetValue("debugMessage", typeof(string));
            }
        }

        /// <summary>
        /// Writes the status code and debug message along with the base exception data.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("statusCode", statusCode, typeof(StatusCode));
            info.AddValue("debugMessage", debugMessage, typeof(string));
        }
    }


}

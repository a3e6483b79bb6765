using System;
using System.Runtime.Serialization;

namespace ConfigCore.ConfigEngine
{
    /// <summary>
    /// A subclass of Exception, which is used to track exceptions thrown by the ConfigManager methods.
    /// </summary>
    [Serializable]
    public class ConfigException : Exception
    {
        #region Private Static Readonly Constants
        private const string EXCEPTION_NOT_IMPLEMENTED_MESSAGE = "Exception is not implemented!";
        #endregion

        #region Constructors
        /// <summary>
        /// The Exception Constructor, consume a handleMode enumeration and the string if it is the ThrowException mode
        /// </summary>
        /// <param name="handleMode">A ConfigRepository.MissingDataHandlingType, for dealing with exception during a ConfigManager API Call</param>
        /// <param name="innerExceptionMessage">A string indicating the actual Exception message</param>
        public ConfigException(ConfigRepository.MissingDataHandlingType handleMode, String innerExceptionMessage)
            // Only ThrowException puts the caller's message on the exception itself; every other
            // mode gives "<mode>Exception is not implemented!" with the message on the inner
            // exception.
            : base(handleMode == ConfigRepository.MissingDataHandlingType.ThrowException
                       ? innerExceptionMessage
                       : handleMode.ToString() + EXCEPTION_NOT_IMPLEMENTED_MESSAGE,
                   handleMode == ConfigRepository.MissingDataHandlingType.ThrowException
                       ? null
                       : new Exception(innerExceptionMessage))
        {
        }

        /// <summary>
        /// The ConfigException Constructor
        ///     Defers to the Exception Constructor
        /// </summary>
        public ConfigException() : base() { }

        /// <summary>
        /// The ConfigException Constructor
        ///     Defers to the Exception's message constructor
        /// </summary>
        /// <param name="message">A string to be used in the Exception's message constructor</param>
        public ConfigException(String message) : base(message) { }

        /// <summary>
        /// The ConfigException Constructor
        ///     Defers to the Exception's innerException constructor
        /// </summary>
        /// <param name="message">A string to be used in the Exception's message constructor</param>
        /// <param name="innerException">An Exception to be used in the Exception's innerException constructor</param>
        public ConfigException(String message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// The ConfigException Constructor
        ///     Defers to the Exception's SerialInfo constructor
        /// </summary>
        /// <param name="serializationInfo">A SerializationInfo object, containing serialized data</param>
        /// <param name="streamingContext">A StreamingContext parameter to be consumed by the Exception's constructor</param>
        protected ConfigException(SerializationInfo serializationInfo, StreamingContext streamingContext) : base(serializationInfo, streamingContext) { }

        #endregion
    }
}

using System;
using System.Runtime.Serialization;
using ConfigCore.XMLProcessing;
using ConfigCore.Utility;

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
        {
            // Every branch throws, so this constructor never completes and never yields a
            // ConfigException; callers receive a plain System.Exception and must catch that type.
            switch (handleMode)
            {
                case ConfigRepository.MissingDataHandlingType.ThrowException:
                    // Only this mode puts the caller's message on the thrown exception itself;
                    // every other mode moves it to the inner exception.
                    throw new Exception(innerExceptionMessage);
                case ConfigRepository.MissingDataHandlingType.InformUser:
                    // The mode name is joined to the constant with no separator: InformUser gives
                    // "InformUserException is not implemented!", with the original message on the
                    // inner exception.
                    throw new Exception(handleMode.ToString() + EXCEPTION_NOT_IMPLEMENTED_MESSAGE, new Exception(innerExceptionMessage));
                case ConfigRepository.MissingDataHandlingType.Ignore:
                    throw new Exception(handleMode.ToString() + EXCEPTION_NOT_IMPLEMENTED_MESSAGE, new Exception(innerExceptionMessage));
                case ConfigRepository.MissingDataHandlingType.PromptUser:
                    throw new Exception(handleMode.ToString() + EXCEPTION_NOT_IMPLEMENTED_MESSAGE, new Exception(innerExceptionMessage));
                default:
                    // This also catches integers cast to the enum that match no named member;
                    // ToString then yields the number, so 7 gives "7Exception is not
                    // implemented!".
                    throw new Exception(handleMode.ToString() + EXCEPTION_NOT_IMPLEMENTED_MESSAGE, new Exception(innerExceptionMessage));
            }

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

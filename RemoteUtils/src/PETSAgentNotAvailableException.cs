using System;
using System.Runtime.Serialization;

namespace RemoteUtils
{
    /// <summary>
    /// Custom exception class when trying to call PETS Agent.
    /// </summary>
    [Serializable]
    public class PETSAgentNotAvailableException : Exception
    {
        /// <summary>
        /// Counstructor.
        /// </summary>
        public PETSAgentNotAvailableException(int timeoutValue, int totalConnectionAttempts)
            : base(string.Format("Failed to connect with PETS Agent, total connection attemps = {0} , waited {1} milliseconds for each attempt",
                                totalConnectionAttempts, timeoutValue))
        {

        }

        /// <summary>
        /// Counstructor.
        /// </summary>
        public PETSAgentNotAvailableException()
            : base("Failed to connect with PETS Agent")
        {
            
        }

        /// <summary>
        /// Serialization Constructor.
        /// </summary>
        protected PETSAgentNotAvailableException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}

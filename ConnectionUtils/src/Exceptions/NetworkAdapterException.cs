namespace ConnectionUtils.Exceptions
{
    using System;

    /// <summary>
    /// Thrown when a network connection can't be opened or used
    /// </summary>
    public class NetworkAdapterException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkAdapterException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public NetworkAdapterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

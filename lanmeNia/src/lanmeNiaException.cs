/*
 * Exception type that hands its status code, and optionally a debug message, to
 * StatusCodeException's constructors.
 */
namespace lanmeNia
{
    internal class lanmeNiaException : StatusCodeException
    {
        public lanmeNiaException(StatusCode statusCode) : base(statusCode) { }

        public lanmeNiaException(StatusCode statusCode, string debugMessage) : base(statusCode, debugMessage) { }
    }
}

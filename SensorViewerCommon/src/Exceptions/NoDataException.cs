/*
 * Exception that carries only a message and adds no fields of its own.
 */
using System;

namespace SensorViewer.Common.Exceptions
{
    public class NoDataException : Exception
    {
        public NoDataException(string message) : base(message)
        {
           
        }
    }
}

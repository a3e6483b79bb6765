using SensorViewer.Common.Enums;

namespace SensorViewer.Common.EventArgs
{
    /// <summary>
    /// Carries a message that should be logged, tagged with its kind.
    /// </summary>
    public class SensorLoggingEventArgs:System.EventArgs
    {
        public SensorLoggingEventArgs(MessageType messageType, string message)
        {
            MessageType = messageType;
            Message = message;
        }
        /// <summary>
        /// This enum is contained in SensorValueViewModel. See more there
        /// </summary>
        public MessageType MessageType { get; private set; }
        /// <summary>
        /// This is the messageToBeLogged.
        /// </summary>
        public string Message { get; private set; }
    }
}

using System;

namespace PreCheckLibrary.Output
{
    /// <summary>
    /// One line of the PreCheck report: the result of a check, or a detail that explains the
    /// result of the check numbered NonDetailIndex.
    /// </summary>
    public class PreCheckOutputMessage
    {
        public enum Type
        {
            Success,
            Warning,
            Error,
        }

        public PreCheckOutputMessage(Type messageType, PreCheck.CheckType checkType, string message, bool isDetail)
        {
            MessageType = messageType;
            CheckType = checkType;
            Message = message;
            IsDetail = isDetail;
        }

        public Type MessageType { get; private set; }
        public PreCheck.CheckType CheckType { get; private set; }
        public String Message { get; private set; }
        public bool IsDetail { get; private set; }

        /// <summary>
        /// For a detail, the 1-based position of its check among the non-detail messages.
        /// </summary>
        public int NonDetailIndex { get; set; }
    }
}

using System;

namespace Utils.Exceptions
{
    /// <summary>
    /// A "run if" condition that cannot be parsed or evaluated.
    /// </summary>
    public class ConditionException : Exception
    {
        public ConditionException(string message)
            : base(message)
        {
        }

        public ConditionException(string message, string condition)
            : this(message, condition, null)
        {
        }

        public ConditionException(string message, string condition, Exception innerException)
            : base(string.Format("{0}: {1}", message, condition), innerException)
        {
            Condition = condition;
        }

        public string Condition { get; private set; }
    }
}

// Stand-in for NDesk.Options.OptionException: thrown by the stand-in OptionSet for an argument
// that Mono.Options rejects.
using System;

namespace NDesk.Options
{
    public class OptionException : Exception
    {
        public OptionException(string message, string optionName, Exception innerException)
            : base(message, innerException)
        {
            OptionName = optionName;
        }

        public string OptionName { get; private set; }
    }
}

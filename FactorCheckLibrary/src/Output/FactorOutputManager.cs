using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using FactorCheckLibrary.Configuration;

namespace FactorCheckLibrary.Output
{
    /// <summary>
    /// This is the main class that writes the factor check outputs to the console
    /// </summary>
    public sealed class FactorOutputManager
    {
        public static String INDENT = "\t";
        public static String DOUBLE_INDENT = INDENT + INDENT;

        private const int MAX_TRIPLE_INDENT_ALLOCATION = 17;
        private const int DEFAULT_INDENT_ALLOCATION = 100;

        private static object syncRoot = new Object();

        public FactorOutputMessage.Verbosity Verbosity { get; set; }

        // use a seperate variable for factor output so we can track the order in which
        // messages were stored
        private Dictionary<Factor, List<FactorOutputMessage>> factorOutput = new Dictionary<Factor, List<FactorOutputMessage>>();

        /// <summary>
        /// Output the particular factor's reasons, info and errors to console
        /// </summary>
        public void OutputFactorMessages(Factor factor)
        {
            // Prints the name and status lines before any message, so the report always starts
            // with them.
            summarizeFactor(factor);

            // Reasons and warnings share one label, printed before the first of either; later ones
            // are indented under it.
            bool isFirstMessage = true;
            int reasonsCount = 0, warningsCount = 0;

            reasonsCount = factor.reason.Count;
            warningsCount = factor.warning.Count;

            // The number keeps counting from reasons into warnings, so with 2 reasons and 2
            // warnings the warnings are numbered 3 and 4.
            int messageIndex = 1;
            foreach (FactorOutputMessage msg in factor.reason)
            {
                if (isFirstMessage)
                {
                    Console.Write(ResourceStrings.FactorStatusNames.Reason + INDENT);
                }

                string message = msg.Message;

                // if there's more than one reason, number it
                if (reasonsCount > 1)
                {
                    message = messageIndex + ". " + message;
                }

                OutputIndentedMessage(message, isFirstMessage);

                messageIndex++;

                if (isFirstMessage)
                {
                    isFirstMessage = false;
                }
            }

            foreach (FactorOutputMessage msg in factor.warning)
            {
                if (isFirstMessage)
                {
                    Console.Write(ResourceStrings.FactorStatusNames.Warning + INDENT);
                }

                string message = msg.Message;

                // Numbering depends on the warning count alone, so a single warning after several
                // reasons is shown without a number.
                if (warningsCount > 1)
                {
                    message = messageIndex + ". " + message;
                }

                OutputIndentedMessage(message, isFirstMessage);

                messageIndex++;

                if (isFirstMessage)
                {
                    isFirstMessage = false;
                }
            }

            // Info and errors start a new labelled block, and are printed only at High verbosity.
            isFirstMessage = true;
            foreach (FactorOutputMessage msg in factor.InfoAndErrors)
            {
                if (Verbosity == FactorOutputMessage.Verbosity.High)
                {
                    if (isFirstMessage)
                    {
                        Console.Write(ResourceStrings.FactorStatusNames.Info + DOUBLE_INDENT);
                    }
                    OutputIndentedMessage(msg.Message, isFirstMessage);
                    isFirstMessage = false;
                }
            }

            // Blank line separates this factor from the next.
            Console.WriteLine();
        }

        /// <summary>
        /// Output an indented message.  If the message is the first message, then the
        /// subsequent messages will be indented under the first.  
        /// </summary>
        /// <param name="message"></param>
        /// <param name="isFirstMessage"></param>
        private void OutputIndentedMessage(string message, bool isFirstMessage)
        {
            // If the console has no window, WindowWidth throws and the default of 100 columns is
            // kept.
            int maxIndentAllocation = DEFAULT_INDENT_ALLOCATION;
            try
            {
                // The line never drops below 100 columns; e.g. a width of 150 gives 150 - 17 = 133
                // columns for text.
                maxIndentAllocation = Math.Max(DEFAULT_INDENT_ALLOCATION, Console.WindowWidth - MAX_TRIPLE_INDENT_ALLOCATION);
            }
            catch { }
            //
            // break up the message into a bunch of lines by aggregating the words in a line 
            //  until we can't fit any more words
            //
            // first, split up the message into indivdual words
            string[] splitMessage = message.Split(new char[] { ' ' });

            // a list of all the strings to output
            Dictionary<int, string> splitMessageToPrint = new Dictionary<int, string>();
            string currentMessage = string.Empty;
            int currentMessageIndex = 0;
            foreach (string word in splitMessage)
            {
                //only aggregate the words while we can fit them on one line
                if (currentMessage.Length + word.Length < maxIndentAllocation)
                {
                    // A word joins the line only while the running length plus the word is under
                    // the limit; the joining space is not counted, so a line can reach the limit
                    // exactly.
                    currentMessage += string.IsNullOrEmpty(currentMessage) ? word : " " + word;
                }
                // else, save the current message and create a new one
                else
                {
                    // save the current message first
                    splitMessageToPrint.Add(currentMessageIndex, currentMessage);

                    // set the currenMessage to this word
                    currentMessage = word;
                    // A single word longer than the limit is never split; it takes a line of its
                    // own.
                    currentMessageIndex++;
                }
            }
            // Always adds the last line, so an empty message still prints one empty line.
            splitMessageToPrint.Add(currentMessageIndex, currentMessage); //add the last message

            //
            // output each indexed line
            //
            bool isFirstLine = true;
            // Keys are added 0, 1, 2 and never removed, so this walk prints lines in the order
            // they were built.
            foreach (KeyValuePair<int, string> indexedMessage in splitMessageToPrint)
            {
                // if it's not the first line, indent it
                if (isFirstMessage == false || isFirstLine == false)
                {
                    Console.Write(" " + DOUBLE_INDENT);
                }
                Console.WriteLine(indexedMessage.Value);

                isFirstLine = false;
            }
        }

        /// <summary>
        /// Print the header out to the console
        /// </summary>
        public void printHeader(string version)
        {
            Console.WriteLine();
            Console.WriteLine("#######" + ResourceStrings.FactorStatusNames.Header  + version + " #######");
            Console.WriteLine();
            Console.WriteLine();
        }

        /// <summary>
        /// Print the footer out to the console
        /// </summary>
        public void printFooter(string errorMessage)
        {
            Console.WriteLine();
            Console.WriteLine();
            Console.WriteLine(AuthenticateCheck.Common.OperatingSystemUtils.UserFriendlyString(Environment.OSVersion.Version));
            Console.WriteLine();

            // The note is shown only when info and errors were left out, that is below High
            // verbosity.
            if (Verbosity != FactorOutputMessage.Verbosity.High)
            {
                Console.WriteLine(ResourceStrings.FactorStatusNames.Note);
                Console.WriteLine();
            }

            Console.WriteLine(ResourceStrings.FactorStatusNames.Footer);
            // A null or empty error message prints nothing after the footer.
            if (!string.IsNullOrEmpty(errorMessage))
            {
                Console.WriteLine(errorMessage);
            }
        }

        /// <summary>
        /// Output a single factor's status line 
        /// </summary>
        /// <param name="factor"></param>
        private void summarizeFactor(Factor factor)
        {
            string factorName = factor.FactorTypeName;

            Console.WriteLine(ResourceStrings.FactorStatusNames.FactorPrefix + INDENT + factorName);
            Console.Write(ResourceStrings.FactorStatusNames.StatusPrefix + INDENT);
            switch (factor.status)
            {
                case Factor.FactorStatus.ReadyForUse:
                    Console.BackgroundColor = ConsoleColor.Green;
                    Console.ForegroundColor = ConsoleColor.Black;
                    Console.Write(ResourceStrings.FactorStatusNames.ReadyForUse);
                    // Each branch resets colours right after the status text so the rest of the
                    // line keeps the console defaults.
                    Console.ResetColor();
                    break;
                case Factor.FactorStatus.Supported:
                    Console.BackgroundColor = ConsoleColor.Yellow;
                    Console.ForegroundColor = ConsoleColor.Black;
                    Console.Write(ResourceStrings.FactorStatusNames.Supported);
                    Console.ResetColor();
                    break;
                case Factor.FactorStatus.NotSupported:
                // Any other status, including NotSet, is shown as Not Supported.
                default:
                    Console.BackgroundColor = ConsoleColor.Red;
                    Console.ForegroundColor = ConsoleColor.White;
                    Console.Write(ResourceStrings.FactorStatusNames.NotSupported);
                    Console.ResetColor();
                    break;
            }
            Console.WriteLine();
        }

        /// <summary>
        /// Shape of one entry in the XML output: the factor, its messages and its name as an
        /// attribute.
        /// </summary>
        public class FactorTest
        {
            // this is for backwards compatibilty.  the XML output used to output
            // the factor's name
            [XmlAttribute]
            public string factorName;
            [XmlElement("Factor")]
            public Factor factor;
            [XmlElement("Messages")]
            public List<FactorOutputMessage> messages;
        };
    };
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace PreCheckLibrary.Output
{
    /// <summary>
    /// Writes the PreCheck report to the console: one line per check with its result, then the
    /// numbered details, the overall status and the end line.
    /// </summary>
    public sealed class PreCheckOutputManager
    {
        public static String INDENT = "\t";

        public void printHeader(string title, string version)
        {
            Console.WriteLine();
            Console.WriteLine("####### " + PreCheckLibrary.OutputMessages.STR_TITLE + " " + title + " " + version + " #######");
            Console.WriteLine();
        }

        public void OutputMessages(PreCheck.CheckStatus status, List<PreCheckOutputMessage> messages)
        {
            int index = 0;
            foreach (PreCheckOutputMessage message in messages.Where(m => !m.IsDetail))
            {
                index++;
                string text = message.Message;
                if (messages.Any(m => m.IsDetail && m.NonDetailIndex == index))
                {
                    text += " (" + index + ")";
                }
                Console.WriteLine(String.Format(PreCheckLibrary.OutputMessages.StepMessagePattern, PreCheck.GetCheckTypeName(message.CheckType), text, ResultName(message.MessageType)));
            }

            List<PreCheckOutputMessage> details = messages.Where(m => m.IsDetail).ToList();
            if (details.Count > 0)
            {
                Console.WriteLine();
                Console.WriteLine(PreCheckLibrary.OutputMessages.STR_DETAILS);
                foreach (PreCheckOutputMessage detail in details)
                {
                    Console.WriteLine(INDENT + String.Format(PreCheckLibrary.OutputMessages.DetailMessagePattern, detail.NonDetailIndex, detail.Message));
                }
            }

            Console.WriteLine();
            switch (status)
            {
                case PreCheck.CheckStatus.Good:
                    Console.WriteLine(PreCheckLibrary.OutputMessages.STR_STATUS_OK);
                    break;
                case PreCheck.CheckStatus.NotReady:
                    Console.WriteLine(PreCheckLibrary.OutputMessages.STR_STATUS_NOT_READY);
                    break;
                default:
                    Console.WriteLine(PreCheckLibrary.OutputMessages.STR_STATUS_NOT_SUPPORTED);
                    break;
            }
        }

        /// <summary>
        /// The end line, then the fatal error of the run when there was one.
        /// </summary>
        public void printFooter(PreCheck.CheckStatus status, string errorMessage)
        {
            Console.WriteLine();
            Console.WriteLine(status == PreCheck.CheckStatus.Good ? PreCheckLibrary.OutputMessages.STR_END_PASS : PreCheckLibrary.OutputMessages.STR_END_FAIL);
            if (!string.IsNullOrEmpty(errorMessage))
            {
                Console.WriteLine(errorMessage);
            }
        }

        private static string ResultName(PreCheckOutputMessage.Type type)
        {
            switch (type)
            {
                case PreCheckOutputMessage.Type.Success:
                    return PreCheckLibrary.OutputMessages.PASS;
                case PreCheckOutputMessage.Type.Warning:
                    return PreCheckLibrary.OutputMessages.WARN;
                default:
                    return PreCheckLibrary.OutputMessages.FAIL;
            }
        }
    }
}

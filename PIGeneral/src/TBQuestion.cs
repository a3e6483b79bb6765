/*
 * Implements a manual test block that asks the user a yes/no question and passes or fails on the
 * answer. A setting selects between a local QuestionFrm, which also collects operator notes, and
 * the shared user dialog service. DontFailOnAnswer makes any answer pass.
 */
using System;
using Utils;
using Utils.MessagesManager;
using Utils.Properties;
using Utils.ResultsLog;
using Intel.PeTS.TDK;

namespace PIGeneral
{
    /// <summary>
    /// Show a question to the user
    /// </summary>
    [TestBlock(Name = "Question", Description = "Display a Yes/No Question to the user", Manual = true)]
    public class TBQuestion : ITestBlock
    {
        private string _messages;
        private DialogResponse _result;

        /// <summary>
        /// Gets or sets message to display
        /// </summary>
        [DisplayTBPropertyInfo("Question to be displayed")]
        public string Message
        {
            get { return _messages; }
            set { _messages = value; }
        }

        /// <summary>
        /// Gets or sets result flag
        /// </summary>
        public DialogResponse Result
        {
            get { return _result; }
            set { _result = value; }
        }
        public string QuestionResult { get; set; }

        /// <summary>
        /// Gets or sets Boolean flag to determine is to fail on negative user's answer
        /// </summary>
        public bool DontFailOnAnswer { get; set; }

        /// <summary>
        /// Show message to the user
        /// </summary>
        /// <param name="logger">resutls logger</param>
        /// <returns> Test block result</returns>
        public bool Exec(ref IResultLogger logger)
        {
            // Literal backslash-n sequences in Message are dropped for the log line but become
            // real line breaks in the form below; a null Message throws here.
            logger.LogAction("Display Question to user: {0}", Message.Replace("\\n", ""));

            // With this setting the local form is used, so operator notes can be recorded;
            // otherwise the shared dialog service shows the question.
            if (Settings.Default.CollectTestOperatorDataOnFailure)
            {
                QuestionFrm qusFrm = null;

                // The form is created and shown modally on the main thread, and qusFrm is read
                // only after this call returns.
                ThreadContextManager.RunFromMainThread(() =>
                {
                    qusFrm = new QuestionFrm(Message.Replace("\\n", Environment.NewLine));
                    qusFrm.ShowDialog();
                });

                if (qusFrm != null)
                {
                    QuestionResult = qusFrm.UserAnswer ? "Yes" : "No";

                    logger.LogResult("Done Displaying - User Clicked on {0}", QuestionResult);

                    if (!string.IsNullOrEmpty(qusFrm.OperatorNotes))
                    {
                        logger.LogActionAndResult("Test Operator Notes:", qusFrm.OperatorNotes);
                    }
                }

                // Result is not set on this path. The return value follows UserAnswer, except that
                // DontFailOnAnswer or a form that was never created falls through to true.
                if (!DontFailOnAnswer && qusFrm != null)
                {
                    if (qusFrm.UserAnswer == true)
                    {
                        return true;
                    }
                    return false;
                }
            }
            else
            {
                DialogResponse result = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Question, Message);

                Result = result;

                logger.LogResult("Done Displaying - User Clicked on {0}", result);

                // QuestionResult holds the name of the returned DialogResponse value.
                QuestionResult = Result.ToString();
                // Only Yes passes; No or any other response fails unless DontFailOnAnswer is set.
                if (!DontFailOnAnswer)
                {
                    if (result == DialogResponse.Yes)
                    {
                        return true;
                    }

                    return false;
                }
            }
            return true;
        }
    }
}

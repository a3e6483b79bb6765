/*
 * Shows Message in an OK dialog through the shared user dialog manager, and passes only if the
 * user answers OK.
 */
using System;
using Intel.PeTS.TDK;


namespace PIGeneral
{
    [TestBlock(Name = "Message", Description = "Display a Message to the user", Manual = true)]
    public class TBMessage : ITestBlock
    {
        private string _messages;

        [DisplayTBPropertyInfo("Message to be displayed")]
        public string Message
        {
            get
            {
                return _messages;
            }
            set
            {
                _messages = value;
            }
        }

        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            // Literal backslash-n sequences are removed from the logged text only; the dialog gets
            // Message unchanged. Message must not be null, since Replace is called on it.
            logger.LogAction("Display Message to user: {0}", Message.Replace("\\n", ""));
            Utils.DialogResponse UserResponse = Utils.UserDialogManager.Me.NotifyOpenUserDialog(Utils.UserDialogTypes.OK, Message);
            logger.LogResult("Done Displaying");

            if (UserResponse == Utils.DialogResponse.OK)
                return true;
            else
                return false;

        }
    }
}

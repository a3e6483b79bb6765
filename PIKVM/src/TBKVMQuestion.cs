/*
 * Asks the operator a yes/no question through the user dialog manager and fails the step on any
 * answer other than Yes.
 */
using ConfigMe.DataStructure.Blocks;
using Intel.PeTS.TDK;
using log4net;
using Utils;
using Utils.ResultsLog;

namespace PIKVM
{
    [TestBlock(Name = "KVMQuestion", Description = "Display a Yes/No Question to the user",Manual = true)]
    public class TBKVMQuestion : ITestBlock
    {
        private string _question;

        [DisplayTBPropertyInfo("Question to be displayed")]
        public string Question
        {
            set { _question = value; }
            get { return _question; }
        }

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Display Question to user: {0}", Question);
            var dlg =
                UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNo, Question);
            logger.LogResult("Done Displaying - User Clicked on {0}", dlg);
            // Any response other than Yes also kills all VNC viewer processes and deletes the last
            // viewer log before returning false.
            if (dlg == DialogResponse.Yes)
                return true;
            KVMUtils.CloseVNCViewer();
            return false;
        }
    }
}

/*
 * Asks the user to pick a file through the shared user dialog manager and returns its full path in
 * PathResult. Filter and Title are applied only when non-empty. An empty file name after the
 * dialog, as left by a cancel, throws instead of returning false.
 */
using System;
using System.Windows.Forms;
using Intel.PeTS.TDK;
using log4net;
using Utils;

namespace PIGeneral
{
    [TestBlock(Name = "SelectFileDialog", Description = "Select the file", Manual = true)]
    public class TBSelectFileDialog : ITestBlock
    {
        public string OutputTagName
        {
            get;
            set;
        }

        public string Filter
        {
            get;
            set;
        }
        public string Title
        {
            get;
            set;
        }
        public string PathResult
        {
            get;
            set;
        }

        public bool Exec(ref Utils.ResultsLog.IResultLogger logger)
        {
            // Null becomes an empty string, and any other value gains a leading dot, e.g. "img"
            // becomes ".img". The property itself is rewritten on each run.
            OutputTagName = (OutputTagName != null) ? '.' + OutputTagName : "";

            logger.LogAction("Getting user selection");

            // The using block disposes the dialog after the path has been copied out.
            using (OpenFileDialog OpenFile = new OpenFileDialog())
            {
                if (!string.IsNullOrEmpty(Filter))
                {
                    OpenFile.Filter = Filter;
                }
                if (!string.IsNullOrEmpty(Title))
                {
                    OpenFile.Title = Title;
                }

                // The dialog result is not read; the selected FileName alone decides success.
                Utils.UserDialogManager.Me.NotifyOpenUserDialog(Utils.UserDialogTypes.Custom, OpenFile);

                if (!string.IsNullOrEmpty(OpenFile.FileName))
                {
                    PathResult = OpenFile.FileName;
                }
                else
                {
                    throw new Exception("Cancelled by the user");
                }
                logger.LogResult("Success, image full path = " + PathResult);

            };

            return true;
        }

    }
}

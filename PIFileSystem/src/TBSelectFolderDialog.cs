/*
 * Lets the user pick or create a folder through a folder browser dialog and stores the chosen path
 * in PathResult. The dialog is configured here and passed to UserDialogManager with the
 * FolderBrowser type, after which its SelectedPath is read.
 */
using System;
using System.Windows.Forms;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;

namespace PIFileSystem
{
    [TestBlock(Name = "SelectFolderDialog",
        Description = "Open Folder Dialog to select or create folder path")]
    public class TBSelectFolderDialog : ITestBlock
    {
        // Properties
        #region Properties

        /// <summary>
        /// Title in the dialog
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Path Result
        /// </summary>
        public string PathResult { get; set; }
        #endregion

        #region ITestBlock interface

        /// <summary>
        /// Execute ITestBlock routine
        /// </summary>
        /// <param name="logger">Results Logger interface</param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogActionAndResult("Select Folder Dialog", "Start");

            using (var folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.ShowNewFolderButton = true;
                folderBrowserDialog.Description = Title;

                UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.FolderBrowser, folderBrowserDialog);

                // An empty SelectedPath is treated as a cancel. It throws instead of returning
                // false, so the exception reaches the caller with only the Start entry logged, and
                // PathResult keeps its previous value.
                if (!String.IsNullOrEmpty(folderBrowserDialog.SelectedPath))
                {
                    PathResult = folderBrowserDialog.SelectedPath;
                }
                else
                {
                    throw new Exception("Cancelled by the user");
                }

                logger.LogActionAndResult("Select Folder Dialog completed", "Success");
            }

            // Reached only after a path was chosen, so this method never returns false.
            return true;
        }

        #endregion
    }
}

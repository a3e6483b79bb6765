using Utils;
using System.Text;
using Utils.MessagesManager;
using Utils.ResultsLog;
using Utils.Configuration;
using Intel.PeTS.TDK;

namespace PIGeneral
{
    /// <summary>
    /// Show a message to the user
    /// </summary>
    [TestBlock(Name = "ImageMessage", Description = "Show a question with an image to the user", Manual = true)]
    class TBImageMessage : ITestBlock
    {
        /// <summary>
        /// Gets or sets message to display
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets image to be displayed to the user
        /// </summary>
        public string ImagePath { get; set; }


        /// <summary>
        /// Gets or sets image view scale
        /// </summary>
        public double Scale { get; set; }


        /// <summary>
        /// Get result of the message dialog
        /// </summary>
        public string Answer { get; set; }


        /// <summary>
        /// Show message to the user
        /// </summary>
        /// <param name="logger">resutls logger</param>
        /// <returns> Test block result</returns>
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Display Image Message to user: {0}", Message);
            // An empty ImagePath fails the block before any dialog is shown. A non-empty path is
            // replaced by its absolute form, so the property holds the resolved path after the
            // run.
            if (!string.IsNullOrEmpty(ImagePath))
            {
                StringBuilder buidler = new StringBuilder();
                buidler.Append(AppConfig.GetAbsolutePath(ImagePath));
                ImagePath = buidler.ToString();
            }
            else
            {
                logger.LogResult("The image directory property is null or empty ");
                return false;
            }
            var imgParams = new ImageMessageParameters(Message, ImagePath, Scale);

            DialogResponse result = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.MediaMessage, imgParams);
            // Only Yes passes. No, and any other response such as a closed dialog, return false;
            // for responses other than Yes and No, Answer is left unchanged.
            if (result == DialogResponse.Yes)
            {
                logger.LogResult("The user clicked 'Yes'");
                Answer = "Yes";
                return true;
            }

            if (result == DialogResponse.No)
            {
                logger.LogResult("The user clicked 'No'");
                Answer = "No";
                return false;
            }

            logger.LogResult("Done Displaying");
            return false;
        }
    }
}

/*
 * Plays an audio file shipped with the test run for a set number of seconds, then stops it. The
 * path is resolved against the application base directory and checked for existence. The file is
 * then played with the WPF MediaPlayer. The block waits DelayAfterPlaying seconds through the
 * stoppable base class before stopping and closing the player. Any exception is logged and gives
 * false.
 */
using System;
using System.IO;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "TBAudioPlayer", Description = "Play Audio file using Windows Media Player Library")]
    class TBAudioPlayer : StoppableTB, ITestBlock
    {
        #region Members

        public string FilePath { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Whole seconds as text; "5" becomes a 5000 ms wait, and a non-numeric value throws in
        /// int.Parse and is reported through the catch.
        /// </summary>
        public string DelayAfterPlaying { get; set; }

        #endregion Members

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Play Audio File");

            // add the relative path to the base directory of the test run
            string fullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(FilePath, FileName));
            
            try
            {
                if (string.IsNullOrEmpty(fullPath) == false)
                {
                    if (File.Exists(fullPath))
                    {
                        // A new player is created on each run and closed before the success
                        // return, so playback does not continue past this block.
                        System.Windows.Media.MediaPlayer player = new System.Windows.Media.MediaPlayer();
                        player.Open(new Uri(fullPath));
                        player.Play();

                        // Play returns at once, so this wait is what keeps the sound audible; Stop
                        // is sent only after it ends.
                        int delayMs = int.Parse(DelayAfterPlaying) * 1000;
                        Wait(delayMs);
                        
                        player.Stop();
                        player.Close();

                        return true;
                    }
                    else
                    {
                        logger.LogResult($"Playing Audio file failed , File path isn't valid {fullPath}");
                        return false;
                    }
                }
                else
                {
                    logger.LogResult("Path has null or empty value string");
                    return false;
                }

            }
            catch (Exception e)
            {
                // Covers a bad delay value as well as media failures, though the log text names
                // only the media player.
                logger.LogResult("Playing Audio File Failed : Check if windows media palyer is installed and working normally", e.Message);
                return false;
            }
        }
    }


}

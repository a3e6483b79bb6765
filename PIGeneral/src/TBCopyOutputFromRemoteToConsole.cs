/*
 * Test block that reads a text file from a folder under the entry assembly's directory and exposes
 * its whole content through BlaData. CheckPathAndFile either confirms that the path exists or
 * throws FileNotFoundException. Exec reads the file only after that check. A read failure is
 * logged and rethrown unchanged.
 */
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using System;
using System.IO;
using System.Reflection;
using log4net;

namespace PIGeneral
{
    [TestBlock(Name = "CopyOutputFromRemoteToConsole", Description = "Copy output from remote to console ")]
    class TBCopyOutputFromRemoteToConsole : StoppableTB, ITestBlock
    {
        private static ILog _debuglogger = LogManager.GetLogger(typeof(TBCopyOutputFromRemoteToConsole));
        public string path { get; set; }
        public string FileName { get; set; }
        public string BlaData { get; set; }

        public TBCopyOutputFromRemoteToConsole()
        {

        }
        public bool Exec(ref IResultLogger logger)
        {
            // path is joined to the directory by plain concatenation, so it needs its own leading
            // separator. The directory "C:\App" with path "\Out" and FileName "r.txt" gives
            // "C:\App\Out\r.txt", but with path "Out" it gives "C:\AppOut\r.txt".
            string completePathStr = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + path, FileName);

            if (CheckPathAndFile(completePathStr, FileName))
            {
                logger.LogAction("Sending {0} output content", FileName);

                try
                {
                    // The content is stored in BlaData; this block does not parse it.
                    BlaData = File.ReadAllText(completePathStr);
                }
                catch (Exception)
                {
                    logger.LogResult("Cannot read output content");
                    throw;
                }

                logger.LogResult("{0} output content was sent", FileName);
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Checks the directory before the file, so the two failures get different messages.
        /// command is used only in those messages.
        /// </summary>
        private bool CheckPathAndFile(String completePath, String command)
        {
            if (Directory.Exists(Path.GetDirectoryName(completePath)))
            {
                if (File.Exists(completePath))
                {
                    return true;
                }
                _debuglogger.Error("File " + command + " not found");
                throw new FileNotFoundException("File not found. Path" + completePath + " command:" + command);
            }
            _debuglogger.Error("Path: " + completePath + " doesn't exist or isn't correct");
            throw new FileNotFoundException("Path: " + completePath + " doesn't exist or isn't correct");
        }

        /// <summary>
        /// Returns true after logging an abort when Wait returns true for the given interval;
        /// otherwise returns false.
        /// </summary>
        private bool HandlePauseStop(int PollingInterval, ref IResultLogger logger)
        {
            if (Wait(PollingInterval, false))
            {
                logger.LogResult("The action was aborted by the user");
                return true;
            }
            return false;
        }
    }
}

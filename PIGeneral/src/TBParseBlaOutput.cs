/*
 * Test block that shows BlaData as an aligned table of tab-separated columns in a BLAOutputUi
 * window, and passes when the form's Result is true. parsingData builds and shows the form through
 * ThreadContextManager.RunFromMainThread. When WaitforUserResponse is set, it then blocks on the
 * form's SyncObject. When WaitforUserResponse is false, the buttons are disabled and the block
 * returns the Result value set right after Show.
 */
using Intel.PeTS.TDK;
using log4net;
using PIBiosTables;
using System;
using System.Collections.Generic;
using System.Drawing;
using Utils;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "ParseBLAOutput", Manual = true, Description = "Parse the output of the Battery Life Anaylizer (BLA) tool. Used in Connected standby tests")]
    class TBParseBlaOutput : StoppableTB, ITestBlock
    {
       
        private static ILog _debuglogger = LogManager.GetLogger(typeof(TBParseBlaOutput));
        public string FileName { get; set; }
        public string BlaData { get; set; }
        /// <summary>
        /// Set to true in the constructor, so the block waits for the user unless this is turned
        /// off.
        /// </summary>
        public bool WaitforUserResponse { get; set; }

        private Font _normalFont = new System.Drawing.Font("Courier New", 10);
        private Color _normalColor = System.Drawing.Color.Black;

        public TBParseBlaOutput()
        {
            WaitforUserResponse = true;
        }
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Parsing BLA output");
            if (parsingData(BlaData, logger))
            {
                logger.LogResult("Parsing OK");
                return true;
            }
            else
            {
                logger.LogResult("User reject BLA parsing");
                return false;
            }
        }

        private bool parsingData(string input, IResultLogger logger)
        {
            string methodFailureStr = "";
            BLAOutputUi ui = null;
            // ui is assigned inside the lambda through the ref parameter. If it is still null
            // afterwards, the check below fails the block.
            ThreadContextManager.RunFromMainThread(() =>
            {
                ShowUiToUser(input, methodFailureStr, logger, ref ui);
            });

            // Waits at most 300000 ms (5 minutes) for the user. After a timeout, false is
            // returned.
            if (WaitforUserResponse && ui!=null)
            {
                if (!ui.SyncObject.WaitOne(300000))
                {
                    return false;
                }
            }
            // Also covers the case with WaitforUserResponse false, where no wait happens.
            if (ui == null)
            {
                return false;
            }
            return ui.Result;
        }

        /// <summary>
        /// Creates the form, fills it with the padded table and shows it. methodFailureStr is a
        /// string parameter, so text appended here is only logged and does not reach the caller.
        /// </summary>
        private bool ShowUiToUser(string input, string methodFailureStr, IResultLogger logger, ref BLAOutputUi ui)
        {
            ui = new BLAOutputUi("BLA Analysis Result for " + FileName, this.FileName, this.FileName, WaitforUserResponse ? "Please confirm BLA output for this test" : "");
            ui.changeFormSize(BLAOutputUi.FormSize.LARGE);
            String blaData = input;
            try
            {
                List<string[]> dataList = new List<string[]>();
                string[] lines, lineData;
                // maxLength counts cells before trimming, so a trailing "\r" left by "\r\n" input
                // adds to its column's width.
                List<int> maxLength = new List<int>();
                // Each line is split on tabs into columns. maxLength holds the widest cell per
                // column, and grows when a line has more columns than seen so far.
                lines = blaData.Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    lineData = lines[i].Split('\t');
                    dataList.Add(lineData);
                    for (int j = 0; j < lineData.Length; j++)
                    {
                        // A line with more columns than seen so far adds new entries to
                        // maxLength.
                        if (j >= maxLength.Count)
                            maxLength.Add(lineData[j].Length);
                        else if (lineData[j].Length > maxLength[j])
                            maxLength[j] = lineData[j].Length;
                    }
                }

                for (int i = 0; i < dataList.Count; i++)
                {
                    for (int j = 0; j < dataList[i].Length; j++)
                    {
                        // Each cell is trimmed and then padded to its column width plus one. With
                        // widths 3 and 5, the cells "ab" and "x" become "ab  " and "x" followed by
                        // five spaces, and each is followed by " |  ".
                        dataList[i][j] = dataList[i][j].Trim().PadRight(maxLength[j] + 1);
                        ui.AppendData(dataList[i][j], _normalFont, _normalColor);
                        ui.AppendData(" |  ", _normalFont, _normalColor);
                    }
                    ui.AppendData("\n", _normalFont, _normalColor);
                }
            }
            catch (Exception ex)
            {
                // A parse failure is logged, and the form is still shown below with the rows added
                // so far.
                _debuglogger.Error(ex);
                methodFailureStr += "Failed to create form:\n" + ex.Message;
                logger.LogActionAndResult("BLA Data", methodFailureStr);
            }
            try
            {
                if (!WaitforUserResponse)
                {
                    ui.DisableButtons();
                }
                ui.Show();
                // Set only after Show returns. If Show throws, this line is skipped and the catch
                // logs the error.
                ui.Result = true;
            }
            catch (Exception ex)
            {
                _debuglogger.Error(ex);
                methodFailureStr += "Failed to display BLA parsing:\n:" + ex.Message;
                logger.LogActionAndResult("BLA Data", methodFailureStr);
            }
            // With WaitforUserResponse set, parsingData ignores this return value and reads
            // ui.Result again after the wait.
            return ui.Result;
        }
    }
}

/*
 * Runs a built-in self test by launching the ISSU executable through the TBCMD block, with a
 * command line built from TestLevel. The step passes when the captured standard output contains
 * the success phrase. Any exception is logged and turned into a false result.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using Utils.ResultsLog;
using Intel.PeTS.TDK;

namespace PISensor
{
    /// <summary>
    ///  This test block perform BIST Test
    /// </summary>
    [TestBlock(Name = "PerformBist", Description = "Perform BIST Test")]
    public class TBPerformBist : StoppableTB, ITestBlock
    {
        #region Parameters

        /// <summary>
        /// Path for ISSU Application
        /// </summary>
        public string ISSU_Path { get; set; }


        /// <summary>
        /// BIST Test Strength
        /// </summary>
        public string TestLevel { get; set; }

        #endregion Parameters


        /// <summary>
        /// Resolved inside the folder given by ISSU_Path, which TBCMD receives as its Path.
        /// </summary>
        private string ISSU_Command = "ISSU.exe";

        #region  Implement IStoppable, ITestBlock Interface


        /// <summary>
        /// The actual execution of code.
        /// </summary>
        /// <param name="logger">
        /// The logger.
        /// </param>
        /// <returns>
        /// true if passed, false if failed.
        /// </returns>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // Path.Combine returns ISSU_Path unchanged when it is rooted. A null ISSU_Path
                // throws ArgumentNullException, which the catch turns into a failed step.
                var pathCmd = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ISSU_Path);

                //Execute TBCMD TB to Perform Test
                using (var cmd = new PIGeneral.TBCMD
                {
                    Path = pathCmd,
                    Command = ISSU_Command,
                    Arguments = string.Format("-bist -test {0} -verbose", TestLevel),
                    ExpectedExitCode = 0,
                    Verbose = true

                })
                {
                    cmd.Exec(ref logger);
                    // Exec's own return value is not consulted; the outcome rests only on this
                    // case-sensitive search of the output.
                    if (cmd.StdOutput.Contains("Operation succeeded"))
                    {

                        logger.LogActionAndResult("Performing BIST Test", "Passed");
                        return true;
                    }
                    else
                    {

                        logger.LogActionAndResult("Performing BIST Test:", "Failed");
                        return false;
                    }
                }
            }

            catch (Exception exception)
            {
                var message = exception.Message;
                // When an action is already open, the message completes it; otherwise it is logged
                // as a new "Error" action.
                if (logger.WaitingAction)
                {
                    logger.LogResult(message);
                }
                else
                {
                    logger.LogActionAndResult("Error", message);
                }

                return false;
            }
        }
        #endregion
    }
}

using System;
using ConfigCore.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using Utils;
using Utils.ResultsLog;

namespace PIPower
{
    /// <summary>
    /// This test block shows message to user which includes a string to user
    /// </summary>
    [Obsolete("This TB is no more used, instead use TBMessage")]
    [TestBlock(Name="MessageToUser", Description="Show message to user")]
    internal class TBMessageToUser : ITestBlock
    {
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        public string Expectedstate { get; set; }
        public string InputString { get; set; }

        /// <summary>
        /// This is the entry point for this test step. This method is called by TDK at execution time.
        /// </summary>
        /// <param name="logger">The logger object is used to log the return values</param>
        /// <returns>Return true if the test block is executed successfully and false otherwise.</returns>
        public bool Exec(ref IResultLogger logger)
        {
            
            logger.LogAction("Getting WOL settings from step above");

            //To keep backward compatibility
            if (string.IsNullOrEmpty(InputString))
            {
                logger.LogResult("Couldn't WOL settings data");
                return true;
            }
            else
            {
                logger.LogResult("WOL settings from test step above : " + InputString);
                // A dialog is shown only when the WOL settings lack the expected state. In either
                // case the step returns true, so a mismatch alerts the user but never fails the
                // step.
                if (!InputString.Contains(Expectedstate))
                {
                    UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.Information, InputString);
                }
            }
            return true;
        }
    }
}

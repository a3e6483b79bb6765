/*
 * Asks the operator a yes/no question and then tears down redirection. Exec shows Message in a
 * modal dialog and returns true only for Yes; any exception is reported and gives false. Whatever
 * the answer, the finally block stops SOL and IDER and closes the redirection listeners on the
 * pooled AMT instance.
 */
using System;
using System.Windows.Forms;

using TDK = Intel.PeTS.TDK;

using ConfigMe.DataStructure.Blocks;
using Utils;
using Utils.ResultsLog;
using Utils.Exceptions;
using PetsPowerDataStructure;

namespace PIRedirection
{
	[TDK.TestBlock(Name = "RedirectionQuestion", Description = "Display a Yes/No Question to the user", Manual = true)]
	internal class TBRedirectionQuestion : TDK.ITestBlock
	{
        private static readonly log4net.ILog _debugLog = log4net.LogManager.GetLogger(typeof(TBRedirectionQuestion));
        private string _messages;

        #region Config Members
        [TDK.ConfigMember]
		public MeBlock ConfigMeBlock { get; set; }
		#endregion

        #region Parameters Members

		public string Message
		{
			get { return _messages; }
			set { _messages = value; }
		}
		#endregion

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                logger.LogAction("Display Question to user: {0}", Message);
                var response = UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNo, Message);
                logger.LogResult("Done Displaying - User Clicked on {0}", response);

                // Any response other than Yes, including a closed dialog, falls through to false.
                if (response == DialogResponse.Yes)
                    return true;

                return false;
                
            }
            catch (Exception exception)
			{
                exception.ReportUserAndDebugLog(_debugLog, logger, exception.Message);
                return false;
            }
            finally
            {
                // Runs after a Yes, a No or an exception alike, and takes the instance from
                // AmtPool by ConfigMeBlock rather than opening a new connection.
                var amt = AmtPool.GetInstance(ConfigMeBlock);
                amt.RedirectionSOL.StopSOL();
                amt.RedirectionIDER.StopIDER();
                RedirectionTerminal.CloseListeners(amt);
            }

        }
    }
}

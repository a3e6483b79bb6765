/*
 * Declares the SOL-IDER test block, a stoppable block configured with an ME entity, a PuTTY
 * directory, an image type and path, reset and inversion flags, a default-CD-drive option, an
 * open-SOL-session option and a stoppable delay. Its WaitForTerminalCloser turns the way a
 * RedirectionTerminal closed into a pass or fail and logs the reason.
 */
using ConfigMe.DataStructure.Blocks;
using System;
using System.Linq;
using Intel.Manageability;
using Intel.Manageability.BootControl;
using Utils;
using Intel.PeTS.TDK;
using Intel.Manageability.Redirection;
using log4net;
using log4net.Config;
using Utils.ResultsLog;
using ConfigMe.DataStructure.Entiteis;
using ConfigCore.DataStructure.Entiteis;
using System.Linq.Expressions;
using Utils.Exceptions;

using Utils.Configuration;
using Power;
using System.Windows.Forms;

namespace PIRedirection
{
    [TestBlock(Name = "SOL-IDER", Description = "open SOL IDER session and reboot from remote image")]
    public class TBSolIder:StoppableTB
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBSolIder));
        private Intel.Manageability.IAMTInstance _amt = null;
        private static log4net.ILog _logger = log4net.LogManager.GetLogger(typeof(TBSolIder));
        /// <summary>
        /// Default delay value of 5000, the same as in TBSOLBios.
        /// </summary>
        private const double defaultDelay = 5000;
        [ConfigMember]
        public ConfigMe.DataStructure.Entiteis.MeEntity ConfigMeEntity{ get; set;}

        /// <summary>
        /// Leaves every property at its default value: false flags, null strings and a Delay of 0.
        /// </summary>
        public TBSolIder()
        {
        }

        //getter and setters for the attributes.
        public string PuttyDirectory { get; set; }
        public ImageType Image { get; set; }
        public string ImagePath { get; set; }
        public bool Reset { get; set; }
        public bool Inverted { get; set; }
        public bool UseDefaultCdDrive { get; set; }
        public bool OpenSolSession { get; set; }
        [StoppableTimeout]
        public double Delay { get; set; }

        
         /// <summary>
         /// Waits through WaitForTerminalToBeClosed with the block's AbortPending and _stopEvent; a
         /// user close or pause/abort returns true, a dropped connection or an already closed
         /// terminal returns false, and an unhandled enum value throws.
         /// </summary>
         private bool WaitForTerminalCloser(RedirectionTerminal terminal, ref IResultLogger logger)
        {
            logger.LogAction("Waiting for the user");

            var resultType = terminal.WaitForTerminalToBeClosed(AbortPending, _stopEvent);

            switch (resultType)
            {
                case RedirectionTerminal.TerminalClosedResultType.User:
                    logger.LogResult("The user had closed the console window");
                    return true;
                case RedirectionTerminal.TerminalClosedResultType.ConnectionDropped:
                    logger.LogResult("Redirection connection was dropped. Closing Putty");
                    return false;
                case RedirectionTerminal.TerminalClosedResultType.PauseOrAbort:
                    logger.LogResult("The action was aborted by the user");
                    return true;
                case RedirectionTerminal.TerminalClosedResultType.AlreadyClosed:
                    logger.LogResult("The Terminal is already closed");
                    return false;
                default:
                    throw new Exception("Missing implementation for RedirectionTerminal enum: " + resultType.ToString());
            }
        }
		
    }// >>end of the test-block.
}

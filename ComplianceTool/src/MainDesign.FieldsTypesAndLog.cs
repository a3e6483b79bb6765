/*
 * Holds shared declarations for the main form: static loggers, a container for the systems chosen
 * for a test run, enums for worker outcomes and grid columns, a dialog callback delegate, and a
 * message path that sends text both to the log and to the on-screen log window. InformUser
 * forwards its text through AddMessage.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;
using ComplianceTool.Properties;
using ConfigCore.DataStructure;
using ConfigCore.DataStructure.Entiteis;
using log4net;
using log4net.Config;
using System.Data.SqlClient;
using Utils;
using Intel.PeTS.TDK;
using AMT_SW_GUI;
using ConfigMe;
using System.Security.Principal;
using System.Collections.Concurrent;

namespace ComplianceTool
{
    public partial class MainDesign : Form
    {
        private static bool flag = true;
        private static ILog _loggerr = LogManager.GetLogger(typeof(MainDesign));
        private static ILog _logger = LogManager.GetLogger(typeof(MainDesign));
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(MainDesign));
        private static bool _closeForm = false;

        #region Trigger Timers Options 

        public class TestWork
        {
            public List<SystemEntity> SelectedSuts;

            /// <summary>
            /// numSut only sets the initial capacity; the list starts empty, and a negative value
            /// makes the List constructor throw.
            /// </summary>
            public TestWork(int numSut)
            {
                SelectedSuts = new List<SystemEntity>(numSut);
            }
        }

        #endregion
        #region Enums

        private enum BackgroundWorkerTestingResult
        {
            Completed,
            Canceled,
            ConnecteionFailed,
            RemoteInterfaceMismatch,
            GeneralError
        };
        /// <summary>
        /// Members take implicit values from zero in declaration order, ID = 0 up to SubTestName =
        /// 7, so reordering changes later values.
        /// </summary>
        public enum DgvBlocksColumns
        {
            ID,
            Run,
            Name,
            Description,
            Delay,
            FailureBahavior,
            Status,
            SubTestName
        }
        #endregion

        #region Delegate

        private delegate DialogResponse RefreshFormCallback(object obj, UserDialogEventArgs args);

        #endregion
        #region displayEventInLogMethods

        /// <summary>
        /// Writes the message at Info level first, then appends it to rtbLogWindow through
        /// UiAppendTextBoxMessage, so each message appears in both places.
        /// </summary>
        private void AddMessage(string message)
        {
            _logger.Info(message);
            UiAppendTextBoxMessage(rtbLogWindow, message);
        }
        public enum contextMenuSelection
        {
            TestRun,
            TestBlockRun,
        }



        #endregion displayEventInLogMethods


        public void InformUser(string informMessage)
        {
            AddMessage(informMessage);
        }
    }
}

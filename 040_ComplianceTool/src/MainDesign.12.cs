using System;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;
using AccessToolbox.Common;
using ComplianceTool.ExecutionCore;
using ComplianceTool.Properties;
using ComplianceTool.TestCases;
using ConfigCore.DataStructure;
using ConfigCore.DataStructure.Configration;
using ConfigCore.DataStructure.ConfigurationEntities;
using ConfigCore.DataStructure.Deployment;
using ConfigCore.DataStructure.Deployment.Resources;
using ConfigCore.DataStructure.Deployment.Resources.IotgMobile;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataProcessors;
using ConfigCore.DataStructure.Prerequisites.Resources;
using ConfigCore.DataStructure.Prerequisites.Resources.Filters;
using ConfigCore.DataStructure.ResourceManagment.Resources.Reports;
using ConfigCore.IOInfra;
using log4net;
using log4net.Config;
using PeTS.Core.Common.VersionReader.DataEntities.Enums;
using System.Data.SqlClient;
using Utils;
using Extensions;
using AccessToolbox.Common;
using Reports.Reports_Classes;
using Intel.PeTS.TDK;
using SysMan;
using Intel.PeTS.PTAS;
using AMT_SW_GUI;
using ConfigMe;
using ConfigCore.DataStructure.ConfigSystemEntities;
using ConfigCore.DAL.EF;
using ComplianceTool.ConfigSubFormLib.TestBlocksTab;
using System.Security.Principal;
using Intel.PeTS.ResourceUsers.TDK.FileReader;
using System.Collections.Concurrent;
using AutomatedGuiLib.RemoteUsage;
using AutomatedGuiLib;
using System.Management.Automation;
using PeTS.Core.Common.DB;
using vProSystemAccase;
using PeTS.Core.Common.VersionReader;

namespace ComplianceTool
{
    public partial class MainDesign : Form
    {
        /// <summary>
        /// Set to true when the class loads; nothing else shown here reads or writes it.
        /// </summary>
        private static bool flag = true;
        private static ILog _loggerr = LogManager.GetLogger(typeof(MainDesign));
        private static ILog _logger = LogManager.GetLogger(typeof(MainDesign));
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(MainDesign));
        private static bool _closeForm = false;

        #region Trigger Timers Options 

        /// <summary>
        /// Carries the systems under test chosen for one test run.
        /// </summary>
        public class TestWork
        {
            public List<SystemEntity> SelectedSuts;

            public TestWork(int numSut)
            {
                // numSut only sets the starting capacity, so the list starts empty whatever number
                // is passed.
                SelectedSuts = new List<SystemEntity>(numSut);
            }
        }

        #endregion
        #region Enums

        /// <summary>
        /// Possible outcomes of a background test run: finished, cancelled by the user, a
        /// connection failure, a remote interface mismatch, or any other error.
        /// </summary>
        private enum BackgroundWorkerTestingResult
        {
            Completed,
            Canceled,
            ConnecteionFailed,
            RemoteInterfaceMismatch,
            GeneralError
        };
        /// <summary>
        /// Names for the columns of the test block grid.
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

        /// <summary>
        /// Signature for a user dialog callback that takes the dialog arguments and returns the
        /// user's response.
        /// </summary>
        private delegate DialogResponse RefreshFormCallback(object obj, UserDialogEventArgs args);

        #endregion
        #region displayEventInLogMethods

        /// <summary>
        /// Writes the message to the log file first and then appends it to the on-screen log
        /// window, so both hold the same text.
        /// </summary>
        private void AddMessage(string message)
        {
            _logger.Info(message);
            UiAppendTextBoxMessage(rtbLogWindow, message);
        }
        /// <summary>
        /// Says whether a context menu action runs the whole test or a single test block.
        /// </summary>
        public enum contextMenuSelection
        {
            TestRun,
            TestBlockRun,
        }



        #endregion displayEventInLogMethods


        /// <summary>
        /// Public entry point that lets other components show a message in the log window and log
        /// file.
        /// </summary>
        public void InformUser(string informMessage)
        {
            AddMessage(informMessage);
        }
    }
}

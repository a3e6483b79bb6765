/*
 * Checks that PET progress alerts arrive when AMT forces progress events on the next boot. Exec
 * subscribes the SUT for alerts, starts the listener, sets the ForceProgressEvents boot flag and
 * resets. It then waits a fixed delay and polls until the system is in S0 and ME answers on the
 * network. At least one received alert must match a definition loaded from the CSV file; the
 * alerts are then shown for the user to confirm and saved to a timestamped RTF file. The user's
 * answer is the result, exceptions are logged and become false, and the listener is stopped on
 * every exit.
 */
using System;
using Amt.PETEvents;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Info;
using ConfigMe.DataStructure.Entiteis;
using HLAPI.Services;
using Intel.Manageability;
using Intel.Manageability.BootControl;
using Intel.PeTS.TDK;
using log4net;
using PIPower;

using Utils;
using Utils.Configuration;
using Utils.Exceptions;
using Utils.ResultsLog;
using Amt;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using Power;
namespace PIBootOptions
{

    /// <summary>
    /// Boot options PETS events suppport test block.
    /// </summary>
    [TestBlock(Name = "TBBootOptionsPetEventsSupport", Description = "Boot options PETS events suppport test block.", Manual = true)]
    public class TBBootOptionsPetEventsSupport:StoppableTB, ITestBlock 
    {
        /// <summary>
        /// Starting value, 250, for both PollingInterval and Timeout in the constructor.
        /// </summary>
        private const double DEFAULT_POLLING_INTERVAL = 250;

        /// <summary>
        /// Default AfterRcpOpDelay of 5000; Exec logs it divided by 1000, which shows as 5 sec.
        /// </summary>
        private const double REMOTE_CONTROL_POWER_DELAY = 5000;

        private const string testBlockTitle = "Boot Options PET Events Support Test";        
                
        PETListener _petListener = new PETListener();
        private string _tmsTestCaseLocalPath;
        private string _petDefinitionsCsvFileName;

        /// <summary>
        /// PET Alerts Rich Text File Format name
        /// </summary>
        public string PetAlertsRtfFileName { get; set; }
        
        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        
        [ConfigMember]
        public ConfigCore.DataStructure.Blocks.SystemBlock ConfigSystemBlock { get; set; }
        
        /// <summary>
        /// Passed, together with PollingInterval, to both polling blocks in PollingBaseState.
        /// </summary>
        [StoppableTimeout]
        /// <summary>
        /// Timeout
        /// </summary>
        public double Timeout { get; set; }

        /// <summary>
        /// Polling interval
        /// </summary>
        public double PollingInterval { get; set; }
        /// <summary>
        /// The delay after remote operation
        /// </summary>
        public double AfterRcpOpDelay { get; set; }

        /// <summary>
        /// Tms test case local path
        /// </summary>
        public string TmsTestCaseLocalPath
        {
            get
            {
                return _tmsTestCaseLocalPath;
            }

            set
            {
                _tmsTestCaseLocalPath = AppConfig.GetAbsolutePath(".") + "\\" + value;
            }
        }

        /// <summary>
        /// Pet Definitions csv file name
        /// </summary>
        public string PetDefinitionsCsvFileName
        {
            get
            {
                return _petDefinitionsCsvFileName;
            }

            set
            {
                _petDefinitionsCsvFileName = AppConfig.GetAbsolutePath(".") + "\\" + value;
            }
        }
    
        /// <summary>
        /// Defaults: PollingInterval and Timeout are 250 each, and AfterRcpOpDelay is 5000.
        /// </summary>
        public TBBootOptionsPetEventsSupport()
        {
            Timeout = DEFAULT_POLLING_INTERVAL;
            PollingInterval = DEFAULT_POLLING_INTERVAL;
            AfterRcpOpDelay = REMOTE_CONTROL_POWER_DELAY;
        }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                /******** Setup ************************************/
                if (!PETUtils.SubscribeForPetAlerts(ref logger, ConfigMeEntity.MeBlock.GetConnectionEx()))
                {
                    return false;
                }

                logger.LogActionAndResult("Start listening for Platform Event Trap (PET) Alerts ", "Done");
                _petListener.StartListening();

                using (var amt = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx()))
                {
                    // Set boot to force progress events.
                    logger.LogAction("Set Next Boot with ForceProgressEvents");
                    // The flag is set before Reset so that it applies to the boot Reset starts;
                    // the AMT instance is disposed once both calls are done.
                    amt.BootControl.SetNextBoot(BootOptionsFlags.ForceProgressEvents);
                    logger.LogResult("Done");
                    logger.LogAction("Perform RCO Reset");
                    amt.Power.Reset();
                    logger.LogResult("Done");
                }

                // Wait before continuing
                logger.LogAction(string.Format("Wait {0} sec after remote control power reset operation ", (AfterRcpOpDelay / 1000)));
                // The double delay is cast to int for Wait, so 5000 is passed as 5000.
                Wait((int)AfterRcpOpDelay);
                logger.LogResult("Done");

                // Wait till get S0 Base State
                if (!PollingBaseState(ref logger))
                {
                    return false;
                }
                
                // This is a workaround for Cougar Point lan PHY calibration issue which take 30 seconds
                if (ConfigMeEntity.SystemBlock.NetworkSkuData.SupportedNetworkInterface == SupportedNetworkInterfaces.WIRED_ONLY)
                {
                    Wait(30 * 1000);
                }

                // Get Pet messages
                logger.LogAction("Get PET messages from listener buffer ");
                // Collected only after the SUT reached S0 and ME answered, plus the extra 30 s on
                // wired-only systems.
                List<PETEventArgs> petAlerts = _petListener.GetAlerts();
                // An empty buffer fails before the CSV file is read.
                if (petAlerts.Count == 0)
                {
                    logger.LogResult(String.Format("Fail; no PET messages were found in the listener buffer.  Ensure no other applications or services are listening on the same PET network UDP port #{0} as the Platform Enablement Test Suite package (e.g., Intel(R) Manageability Commander Tool), monitoring traffic (e.g., Wireshark), or blocking traffic (.e.g., security/virus software). Exit, disable or uninstall the other applications and rerun test. In addition, if Windows Component - Management and Monitoring Tools are installed (i.e., Simple Network Management Protocol and WMI SNMP Provider) make sure to uninstall them before rerunning test.", PETEventArgs.DefaultPort));
                    return false;
                }

                logger.LogResult("Success");

                // Definitions are loaded only once alerts exist; the path is the absolute one
                // built by the PetDefinitionsCsvFileName setter.
                PetDefinition[] petDefinitions = PETUtils.LoadPetDefinitions(this.PetDefinitionsCsvFileName);

                // At least one alert must match a loaded definition before the user is asked
                // anything.
                if (!CheckAlertsExistence(petAlerts, ref logger, petDefinitions))
                {
                    return false;
                }

                // Display alerts to the USER
                logger.LogAction("Display PET messages to GUI ");

                // Example: folder "<local>\Logs" and base name "Alerts" give
                // "<local>\Logs\Alerts_<timestamp>.rtf".
                var petAlertsRtfFileName = TmsTestCaseLocalPath + "\\" + PetAlertsRtfFileName + "_" + DateTimeUtils.GetTimestamp() + ".rtf";

                if (!Directory.Exists(TmsTestCaseLocalPath))
                {
                    Directory.CreateDirectory(TmsTestCaseLocalPath);
                }

                bool result = false;

                // The dialog is built and shown inside a lambda run through
                // ThreadContextManager.RunFromMainThread; result is set inside it and read after
                // the call returns.
                ThreadContextManager.RunFromMainThread(() =>
                {
                    var petAlertsUI = new PetAlertsUI
                                                 (testBlockTitle, "Confirm that the PET alerts were received as expected", "PET Alerts");
                    petAlertsUI.DisplayPetAlerts(petAlerts);
                    // ShowDialog returns once the user closes the window, so Result then holds the
                    // user's answer; the alerts are saved to RTF after that.
                    petAlertsUI.ShowDialog();
                    result = petAlertsUI.Result;
                    petAlertsUI.SaveData(petAlertsRtfFileName);
                }
                    );

                logger.LogResult("Done");
                logger.LogActionAndResult("Location of PET Alerts Rich Text Format File ", petAlertsRtfFileName);

                logger.LogActionAndResult("User was requested to confirm that the defined PET alerts are being sent by the BIOS when the appropriate error conditions occur. ",
                                         (result == true) ? ("User clicked Yes (Pass)") : ("User clicked No (Fail)"));

                return result;
            }
            catch (Exception ex)
            {
                // Errors go to the debug log and are reported to the user and the result log, and
                // the block returns false instead of throwing.
                _debugLog.Error(ex);
                ex.ReportUserAndDebugLog(_debugLog, logger, ex.Message);
                return false;
            }
            finally
            {
                _petListener.StopListening();
            }
        }

        /// <summary>
        /// Waits for the SUT to reach S0 and then for ME to answer over the network. It runs the
        /// PollingS0 block and then TBPollingMeOnByNetwork, both with this block's interval and
        /// timeout. It returns false if S0 is not reached, and otherwise the ME polling result.
        /// </summary>
        private bool PollingBaseState(ref IResultLogger logger)
        {
            logger.LogActionAndResult("Polling S0",
                             "Start");
            // ME checks are skipped in the S0 poll, and the second block polls ME on its own; both
            // blocks are disposed when the using statements end.
            using (var tb = new PIPower.PollingS0
            {
                PollingInterval = PollingInterval,
                Timeout = Timeout,
                SkipMeChecks = true,
                ConfigSystemEntity = ConfigMeEntity
            })
            {
                var isS0Reached = tb.Exec(ref logger);
                logger.LogActionAndResult("Polling S0",
               "End");
                if (!isS0Reached)
                {
                    return false;
                }
                
                logger.LogActionAndResult("Polling ME on by network",
                               "Start");
                // The ME poll is told the SUT runs on the AC power package.
                using (var meTb = new PIPower.TBPollingMeOnByNetwork
                                    {
                                        PollingInterval = PollingInterval,
                                        Timeout = Timeout,
                                        CurrentPowerPackage = PetsPowerDataStructure.PowerPackage.AC,
                                        ConfigSystemBlock = ConfigSystemBlock,
                                        ConfigMeEntity = ConfigMeEntity
                                    })
                {
                    var isSucceeded = meTb.Exec(ref logger);
                    logger.LogActionAndResult("Polling ME on by network",
                    "End");

                    return isSucceeded;
                }
            }

        }

        /// <summary>
        /// Returns true at the first alert for which FindPetDefinition gives an index above -1,
        /// that is, an alert matching any loaded definition. It returns false when none match or
        /// the list is empty.
        /// </summary>
        private bool CheckAlertsExistence(List<PETEventArgs> petAlerts,ref IResultLogger logger, PetDefinition[] petDefinitions)
        {
			         logger.LogAction("Checking for at least one of the manadatory events.");
			         foreach (var petAlert in petAlerts)            
			         {         
			             // verify the alerts does not already exist (Sanity) 
			             int index = PETUtils.FindPetDefinition(petDefinitions, petAlert);                
			             if (index > -1)                
			             {
			                 logger.LogResult("Found a at least one mandatory PET Alert" + "\nPET Details: \n" + petAlert.ToString());
			                 return true;                    
			             }            
			         }
			
			         logger.LogResult("None of the expected pet alerts has been recieved");
			         return false;            
			     }
        /// <summary>
        /// Static logger for this class, written by the catch in Exec.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBBootOptionsPetEventsSupport));
    }
}

/*
 * Runs a manual test that restarts the system under test and checks that a Boot Audit Entry PET
 * alert arrives, either after a plain reset or after a boot forced onto another device. Exec picks
 * a path from BAEMode. None runs a user setup step and the PET subscription, then a reset checked
 * only by the user. Normal does the same reset while listening for alerts. NewOrRemovable forces a
 * CD/DVD or hard drive boot, or a second-disk power-up. The listener, the BAE definition filled
 * from the BaePet properties and the confirmation text chosen by BootMode are shared by these
 * paths, and each path that checks alerts saves them to a timestamped RTF file before matching.
 */
using System;
using System.Collections.Generic;
using Amt.PETEvents;
using ConfigCore.DataStructure.Entiteis;
using ConfigMe.DataStructure.Blocks;
using HLAPI.Services;
using Intel.Manageability;
using Intel.Manageability.BootControl;
using Intel.PeTS.TDK;
using log4net;
using PIPower;
using Power;
using Utils;
using Utils.Configuration;
using Utils.Exceptions;
using Utils.ResultsLog;
using ConfigMe.DataStructure.Entiteis;
using Amt;
using System.Threading;
using System.IO;
using System.Linq;

namespace PIBootOptions
{

    /// <summary>
    /// BIOS Boot Specification (BBS) Override and PET Event test blocks.
    /// </summary>
    [TestBlock(Name = "TBBbsOverrideAndPetEvent", Description = "BIOS Boot Specification (BBS) Override and PET Event test blocks.", Manual = true)]
    public class TBBbsOverrideAndPetEvent : StoppableTB, ITestBlock
    {
        const string testBlockTitle = "BIOS Boot Specification (BBS) Override and PET Event Test";
        /// <summary>
        /// Delay passed to Wait after each reset or power-up, 65 * 1000, so the SUT can finish
        /// booting before the user is asked where it booted from.
        /// </summary>
        const int SLEPP_TIMEOT = 65 * 1000;
        const string BOOT_HD_MSG = "Did the SUT boot from the Hard Drive? (Please wait after the boot ends)";
        const string BOOT_CD_MSG = "Did the SUT boot from the CD/DVD? (Please wait after the boot ends)";

        /// <summary>
        /// Selects the path in Exec: None and Normal both reset without a forced boot source, but
        /// only Normal inspects PET alerts, and only None runs EnsureSetup first.
        /// </summary>
        public enum BAEModeType { Normal, NewOrRemovable, None };

        /// <summary>
        /// Chooses how BAEForNewOrRemovableDevice starts the SUT: HD and CD set that device as the
        /// next boot source and reset, while ANOTHER_HDD powers down, lets the user swap disks and
        /// presses the power button.
        /// </summary>
        public enum BootModeType { HD, CD, ANOTHER_HDD };
        /// <summary>
        /// One listener shared by both boot paths; each path starts it when it needs alerts and
        /// stops it in its finally block.
        /// </summary>
        PETListener _petListener = new PETListener();
        private string _tmsTestCaseLocalPath;
        private string _petDefinitionsCsvFileName;
        /// <summary>
        /// Expected Boot Audit Entry alert: created in the constructor, filled field by field by
        /// the BaePet setters, and compared against each received alert with Matches.
        /// </summary>
        private PetDefinition baePetDefinition;
        /// <summary>
        /// Question shown after a forced boot; it stays empty until BootMode is assigned, after
        /// which the setter keeps it in step with the mode.
        /// </summary>
        private string _bootConfirmMsg = "";
        private BootModeType _bootMode;


        [ConfigMember]
        public ConfigMe.DataStructure.Blocks.MeBlock ConfigMeBlock { get; set; }

        /// <summary>
        /// test step
        /// </summary>
        public int TestStep { get; set; }

        /// <summary>
        /// BAE Mode
        /// </summary>
        public BAEModeType BAEMode { get; set; }

        /// <summary>
        /// BAE Boot Mode
        /// </summary>
        public BootModeType BootMode
        {
            get
            {
                return _bootMode;
            }
            set
            {
                
                // Each recognized mode stores itself together with its question, and ANOTHER_HDD
                // reuses the hard drive question. A value outside the three members matches no
                // branch and leaves both fields as they were.
                if (value == BootModeType.HD)
                {
                    _bootMode = BootModeType.HD;
                    _bootConfirmMsg = BOOT_HD_MSG;
                    return;
                }
                if (value == BootModeType.CD)
                {
                    _bootMode = BootModeType.CD;
                    _bootConfirmMsg = BOOT_CD_MSG;
                    return;
                }
                if (value == BootModeType.ANOTHER_HDD)
                {
                    _bootMode = BootModeType.ANOTHER_HDD;
                    _bootConfirmMsg = BOOT_HD_MSG;
                    return;
                }
                
            }
        }
       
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
                // Stores an absolute path: the path AppConfig resolves for ".", a backslash, then
                // the given text, so "Logs" becomes "<resolved>\Logs"; the RTF files are written
                // beneath this folder.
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
                // Built the same way as TmsTestCaseLocalPath: the resolved "." path, a backslash,
                // then the given name.
                _petDefinitionsCsvFileName = AppConfig.GetAbsolutePath(".") + "\\" + value;
            }
        }
        
        /// <summary>
        /// Pet Alerts Rich Text File Format name
        /// </summary>
        public string PetAlertsRtfFileName { get; set; }

        public TBBbsOverrideAndPetEvent()
        {
            TestStep = 0;

            // The definition must exist before any BaePet setter runs, since every setter writes
            // into it; only its name is set here.
            baePetDefinition = new PetDefinition() { Name = "Boot Audit Entry" };
        }

       #region BAE_Def
        /// <summary>
        /// Each BaePet property maps to one field of baePetDefinition. The setter parses the text
        /// with PetDefinition.Parse, stores the value and receives the matching Ignore flag through
        /// Parse's out parameter. The getter formats the stored value back to text.
        /// </summary>
        public string BaePetSensorType
        {
            get { return baePetDefinition.EventSensorType.ToString(); }
            set { baePetDefinition.EventSensorType = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventSensorType); }
        }
        
        public string BaePetEventType
        {
            get { return baePetDefinition.EventType.ToString(); }
            set { baePetDefinition.EventType = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventType); }
        }
        
        public string BaePetEventOffset
        {
            get { return baePetDefinition.EventOffset.ToString(); }
            set { baePetDefinition.EventOffset = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventOffset); }
        }
        
        public string BaePetEventSourceType
        {
            get { return baePetDefinition.EventSourceType; }
            // EventSourceType is held as a string, so the parsed value is turned back into text
            // before it is stored.
            set { baePetDefinition.EventSourceType = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventSourceType).ToString(); }
        }
        
        public string BaePetEventSeverity
        {
            get { return baePetDefinition.EventSeverity.ToString(); }
            set { baePetDefinition.EventSeverity = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventSeverity); }
        }

        public string BaePetSensorDevice
        {
            get { return baePetDefinition.DeviceAddress.ToString(); }
            set { baePetDefinition.DeviceAddress = PetDefinition.Parse(value, out baePetDefinition.IgnoreDeviceAddress); }
        }
        
        public string BaePetSensorNumber
        {
            get { return baePetDefinition.SensorNumber.ToString(); }
            set { baePetDefinition.SensorNumber = PetDefinition.Parse(value, out baePetDefinition.IgnoreSensorNumber); }
        }
        
        public string BaePetEntity
        {
            get { return baePetDefinition.Entity.ToString(); }
            set { baePetDefinition.Entity = PetDefinition.Parse(value, out baePetDefinition.IgnoreEntity); }
        }
        
        public string BaePetEntityInstance
        {
            get { return baePetDefinition.EntityInstance.ToString(); }
            set { baePetDefinition.EntityInstance = PetDefinition.Parse(value, out baePetDefinition.IgnoreEntityInstance); }
        }

        /// <summary>
        /// BaePetEventData1 to BaePetEventData5 map to EventData indices 0 to 4.
        /// </summary>
        public string BaePetEventData1
        {
            get { return baePetDefinition.EventData[0].ToString(); }
            set { baePetDefinition.EventData[0] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData1); }
        }
        
        public string BaePetEventData2
        {
            get { return baePetDefinition.EventData[1].ToString(); }
            set { baePetDefinition.EventData[1] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData2); }
        }
        
        public string BaePetEventData3
        {
            get { return baePetDefinition.EventData[2].ToString(); }
            set { baePetDefinition.EventData[2] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData3); }
        }
        
        public string BaePetEventData4
        {
            get { return baePetDefinition.EventData[3].ToString(); }
            set { baePetDefinition.EventData[3] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData4); }
        }
        
        public string BaePetEventData5
        {
            get { return baePetDefinition.EventData[4].ToString(); }
            set { baePetDefinition.EventData[4] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData5); }
        }
        #endregion

        [StoppableTimeout]
        /// <summary>
        /// Timeout for polling
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Polling interval
        /// </summary>
        public int PollingInterval { get; set; }

        /// <summary>
        /// Exec the steps of the test block.
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            bool ret;

            // Values outside the three modes reach the default branch and throw instead of
            // returning false.
            switch (BAEMode)

            {
                case BAEModeType.None:
                    // Because && short-circuits, no reset happens unless the user confirmed the
                    // boot order and the PET subscription succeeded; with petCheck false the reset
                    // is judged only by the user's answer.
                    ret = (EnsureSetup(ref logger) && BAEForNormalBoot(ref logger, false));
                    break;

                case BAEModeType.Normal:
                    ret = BAEForNormalBoot(ref logger, true);
                    break;

                case BAEModeType.NewOrRemovable:
                    ret = BAEForNewOrRemovableDevice(ref logger);
                    break;

                default:
                    throw new Exception(String.Format("Unable to select a BBS Override and PET Event test step to run since the BAEMode parameter value, {0}, not Valid", BAEMode));
            }
           
            return ret;
        }

        /// <summary>
        /// Asks the user to set the boot order to hard drive first and CD second, then subscribes
        /// the SUT for PET alerts. Returns false at the first step that does not succeed, and true
        /// only when both do.
        /// </summary>
        bool EnsureSetup(ref IResultLogger logger)
        {
            logger.LogAction("Ensure that the BIOS boot order is hard drive first, CD drive second. DVD/CD drive must contain a bootable CD/DVD.");
            
            // show dialog for user to set boot order
            if (UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.OKButton,
                "Ensure that the BIOS boot order is hard drive first, CD drive second. DVD/CD drive must contain a bootable CD/DVD.", TBBbsOverrideAndPetEvent.testBlockTitle) == DialogResponse.OK)
            {
                logger.LogResult("User performed procedure and proceeded to the next step.");
            }
            else
            {
                logger.LogResult("User didnt press OK.");
                return false;
            }
            // The subscription uses the connection from ConfigMeBlock; a false result ends setup
            // before the step is logged as done.
            if (!PETUtils.SubscribeForPetAlerts(ref logger, ConfigMeBlock.GetConnectionEx()))
            {
                logger.LogActionAndResult("subscribing for PET events", "failed to subscribe to PET events");
                return false;
            }
            else
            {
                logger.LogActionAndResult("subscribing for PET events", "Done");
            }

            return true;
        }

        /// <summary>
        /// Resets the SUT with no forced boot source and asks whether it booted from the hard
        /// drive. When petCheck is true it also starts the listener first and requires at least one
        /// received alert matching baePetDefinition. It returns false on a "no" answer, an empty
        /// buffer or no match.
        /// </summary>
        bool BAEForNormalBoot(ref IResultLogger logger, bool petCheck)
        {
            try
            {
                if (petCheck)
                {
                    logger.LogActionAndResult("Started listening for Platform Event Trap (PET) Alerts ", "Done");
                    // Listening starts before the reset so that alerts sent during that boot are
                    // captured.
                    _petListener.StartListening();
                }

                // Perform a remote control power restart operation with no boot force option
                // Power restart the SUT with no boot force operation
                logger.LogAction("Boot the SUT using a remote control power reset operation with no force boot option set ");

                // The AMT instance lives only for the reset call and is disposed before the wait.
                using (var amt = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    amt.Power.Reset();
                }
                logger.LogResult("Done");
                Wait(SLEPP_TIMEOT);

                logger.LogAction("Question was displayed to the user: " + BOOT_HD_MSG);
                if (UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNoButtons, BOOT_HD_MSG,
                    testBlockTitle) != DialogResponse.YES)
                {
                    logger.LogResult("Failed, user clicked no");
                    return false;
                }
                
                logger.LogResult("Success, user clicked yes");

                // Without the PET check, the user's yes is the whole result.
                if (!petCheck)
                {
                    return true;
                }
                else
                {
                    logger.LogAction("Get PET messages from listener buffer ");

                    List<PETEventArgs> petAlerts = _petListener.GetAlerts();

                    // An empty buffer fails at once, and the logged message names the PET UDP
                    // port.
                    if (petAlerts.Count == 0)
                    {
                        logger.LogResult(String.Format("Fail; no PET messages were found in the listener buffer.  Ensure no other applications or services listening on the same PET network UDP port #{0} as the Platform Enablement Test Suite package (e.g., Intel(R) Manageability Commander Tool), monitoring traffic (e.g., Wireshark), or blocking traffic (.e.g., security/virus software). Exit, disable or uninstall the other applications and rerun test. In addition, if Windows Component - Management and Monitoring Tools installed (i.e., Simple Network Management Protocol and WMI SNMP Provider) make sure to uninstall them before rerunning test.", PETEventArgs.DefaultPort));
                        return false;
                    }

                    logger.LogResult("Success");

                    // Example: TmsTestCaseLocalPath "C:\Run\Logs" and PetAlertsRtfFileName "Bae"
                    // give "C:\Run\Logs\Bae_<timestamp>.rtf"; the timestamp keeps separate runs
                    // from sharing a file name.
                    string petAlertsRtfFileName = TmsTestCaseLocalPath + "\\" + PetAlertsRtfFileName + "_" + DateTimeUtils.GetTimestamp() + ".rtf";

                    logger.LogAction("Copy PET alerts generated on normal boot with no boot order change to rich text format file ");

                    // The folder is created when missing so that SaveData has a place to write.
                    if (!Directory.Exists(TmsTestCaseLocalPath))
                    {
                        Directory.CreateDirectory(TmsTestCaseLocalPath);
                    }

                    // The alert list is loaded into the UI object only so that it can be saved as
                    // RTF; the object is disposed afterwards.
                    using (PetAlertsUI petAlertsUI = new PetAlertsUI())
                    {
                        petAlertsUI.DisplayPetAlerts(petAlerts);
                        petAlertsUI.SaveData(petAlertsRtfFileName);
                    }
                    logger.LogResult(petAlertsRtfFileName + " has been saved");

                    logger.LogActionAndResult("BAE PET definition (will be used to search buffer)", baePetDefinition.ToString());

                    logger.LogAction("Verify that BAE PET indicating normal bool was sent by SUT ");

                    // Passes when at least one alert matches the definition; the other alerts do
                    // not affect the result.
                    if (petAlerts.Any(petAlert => baePetDefinition.Matches(petAlert)))
                    {
                        logger.LogResult("Pass; Boot Audit Entry (BAE) PET message for normal boot found in the listener buffer.");
                    }
                    else
                    {
                        logger.LogResult("Fail; Boot Audit Entry (BAE) PET for normal boot NOT found in the listener buffer.");
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // The catch throws what AddMessage returns, prefixed with this check's
                // description, so failures reach the caller as exceptions rather than as false.
                throw ex.AddMessage("Failure to confirm no boot order PET alert is generated on normal boot due to the following:\n" + ex.Message);
            }
            finally
            {
                // Runs on every exit, including the petCheck false path, where listening was never
                // started.
                _petListener.StopListening();
            }
        }

        /// <summary>
        /// Boots the SUT from the device chosen by BootMode while listening for PET alerts, then
        /// asks the user to confirm the boot with _bootConfirmMsg. It saves the alerts to RTF and
        /// passes only when one of them matches baePetDefinition.
        /// </summary>
        bool BAEForNewOrRemovableDevice(ref IResultLogger logger)
        {
            try
            {
                if (BootMode == BootModeType.ANOTHER_HDD)
                {
                    // For ANOTHER_HDD the SUT is first powered down while the user swaps disks;
                    // that method returns nothing, so the test continues whatever the user
                    // answered.
                    ConfirmSecondHDDSetup(ref logger);
                }
                using (var amt = AMTInstanceFactory.CreateEX(ConfigMeBlock.GetConnectionEx()))
                {
                    logger.LogAction("Start listening for Platform Event Trap (PET) Alerts ");
                    // Listening begins before the SUT is powered up or reset so that the boot's
                    // alerts land in the buffer.
                    _petListener.StartListening();
                    logger.LogResult("Done");

                    if (BootMode == BootModeType.ANOTHER_HDD)
                    {
                        logger.LogAction("Power Up Sut");
                        // The SUT was powered down in ConfirmSecondHDDSetup, so a short press of
                        // the power button starts it instead of an AMT reset.
                        PetsPowerProvider.CurrentProvider.ShortPowerButton();
                    }
                    else
                    {
                        var setBootTo = GetSpeciaCommand();
                        logger.LogAction("Boot the SUT using a remote control power reset operation ");
                        // The next boot source is set before Reset so that the boot Reset starts
                        // uses it; for example, CD gives BootSourceEnum.CDVD.
                        amt.BootControl.SetNextBoot(new BootSource(setBootTo));
                        amt.Power.Reset();
                    }
                    logger.LogResult("Done");
                }
                Wait(SLEPP_TIMEOT);

                logger.LogAction("Question was displayed to the user: " + _bootConfirmMsg);
                // For CD the question asks about the CD/DVD; HD and ANOTHER_HDD ask about the hard
                // drive.
                if (UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.YesNoButtons, _bootConfirmMsg,
                    testBlockTitle) != DialogResponse.YES)
                {
                    logger.LogResult("Failed, user clicked no");
                    return false;
                }
                logger.LogResult("Success, user clicked yes");

                logger.LogAction("Get PET messages from listener buffer ");

                List<PETEventArgs> petAlerts = _petListener.GetAlerts();

                if (petAlerts.Count == 0)
                {
                    logger.LogResult(String.Format("Fail; no PET messages were found in the listener buffer.  Ensure no other applications or services listening on the same PET network UDP port #{0} as the Platform Enablement Test Suite package (e.g., Intel(R) Manageability Commander Tool), monitoring traffic (e.g., Wireshark), or blocking traffic (.e.g., security/virus software). Exit, disable or uninstall the other applications and rerun test. In addition, if Windows Component - Management and Monitoring Tools installed (i.e., Simple Network Management Protocol and WMI SNMP Provider) make sure to uninstall them before rerunning test.", PETEventArgs.DefaultPort));
                    return false;
                }

                logger.LogResult("Success");

                logger.LogAction("Copy PET alerts generated on a boot with Force CD/DVD boot option set to rich text format file ");

                // Named the same way as in BAEForNormalBoot: folder, base name, timestamp and the
                // .rtf extension.
                string petAlertsRtfFileName = TmsTestCaseLocalPath + "\\" + PetAlertsRtfFileName + "_" + DateTimeUtils.GetTimestamp() + ".rtf";
                
                if (!Directory.Exists(TmsTestCaseLocalPath))
                {
                    Directory.CreateDirectory(TmsTestCaseLocalPath);
                }

                using (PetAlertsUI petAlertsUI = new PetAlertsUI())
                {
                    petAlertsUI.DisplayPetAlerts(petAlerts);
                    petAlertsUI.SaveData(petAlertsRtfFileName);
                }

                logger.LogResult(petAlertsRtfFileName);

                logger.LogActionAndResult("BAE PET definition (will be used to search buffer)", baePetDefinition.ToString());

                logger.LogAction("Test ensures that boot order changes PET messages were generated ");

                // As in the normal-boot path, a single matching alert is enough to pass.
                if (petAlerts.Any(petAlert => baePetDefinition.Matches(petAlert)))
                {
                    logger.LogResult("Success; Boot Audit Entry (BAE) PET message found in the listener buffer.");
                }
                else 
                {
                    logger.LogResult("Failure; Boot Audit Entry (BAE) PET message was NOT found in the listener buffer. "); 
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Like the normal-boot catch, this rethrows through AddMessage with a prefix,
                // rather than returning false.
                throw ex.AddMessage("Failure to confirm boot order change PET alert is generated on a boot with Force CD/DVD boot option set is due to the following:\n" + ex.Message);
            }
            finally
            {
                _petListener.StopListening();
            }
        }

        /// <summary>
        /// Powers the SUT down unconditionally, then asks the user to change the disk, or the BIOS
        /// boot order on a two-disk system, and press OK. The answer is only logged.
        /// </summary>
        private static void ConfirmSecondHDDSetup(ref IResultLogger logger)
        {
            logger.LogAction("Power down the SUT");
            
            PetsPowerProvider.CurrentProvider.UnconditionalPowerDown();
            
            logger.LogResult("Done");

            string mesggae = "Please change the local HDD (if using system with 2 HDDs, change the BIOS option to boot from the second HDD).\nPress OK when finish";
            logger.LogAction("Question was displayed to the user: " + mesggae);
            if (UserDialogManager.Me.NotifyOpenUserDialog(UserDialogTypes.OKButton, mesggae,
                                                          testBlockTitle) != DialogResponse.OK)
            {
                logger.LogResult("Failed, user didnt click OK");
                return;
            }
            logger.LogResult("Success, user clicked yes");
            return;
        }

        /// <summary>
        /// Maps BootMode to an AMT boot source: CD to CDVD, HD to HardDrive, and ANOTHER_HDD or any
        /// other value to Default. Its caller skips it when BootMode is ANOTHER_HDD.
        /// </summary>
        private BootSourceEnum GetSpeciaCommand()
        {
             switch (BootMode)
            {
                case BootModeType.CD:
	                return BootSourceEnum.CDVD;
                case BootModeType.HD:
	                return BootSourceEnum.HardDrive;
                case BootModeType.ANOTHER_HDD:
                    return Intel.Manageability.BootControl.BootSourceEnum.Default;
                default: 
		            return Intel.Manageability.BootControl.BootSourceEnum.Default;
            }

        }
        
    }

}

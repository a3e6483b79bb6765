/*
 * Decides whether expected PET events were logged, using an event-log text file that is first
 * copied from the system under test into the local results folder. ReadEventsFromFile turns that
 * file into PetDefinition records in listOfEvents. When PetDefinitionsCsvFileName is set, the
 * events are filtered against the CSV reference definitions, and a person confirms the result in a
 * dialog. Otherwise the events are matched against one expected definition built from the BaePet*
 * properties. Exec drives the whole sequence and turns any exception into a logged failure.
 */
using ConfigCore.DataStructure.Blocks;
using Intel.Manageability;
using Intel.PeTS.TDK;
using OSUtils;
using System;
using System.IO;
using System.Linq;
using Utils.Configuration;
using Utils.ResultsLog;


using Amt.PETEvents;
using System.Collections.Generic;
using Utils;
using System.Windows.Forms;
using Amt;



namespace PIBootOptions
{
    [TestBlock(
     Name = "VerifyEvents",
     Description = "Verify event logs")
 ]

    internal class TBVerifyEvents: StoppableTB, ITestBlock, IManualOrAutomatedTeststep
    {

        #region Config members
        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        /// <summary>
        /// Supplies TestLogDirectory, which names the per-test folder under the results location.
        /// </summary>
        public TestContext TestContext { get; set; }

        public string FolderPath { get; set; }

        public string EventsShareName { get; set; }

        /// <summary>
        /// Holds the remote file name from configuration until the first copy, then the full local
        /// path of the copied file.
        /// </summary>
        public string FileName { get; set; }

        private string _petDefinitionsCsvFileName;
        /// <summary>
        /// _remoteFileName keeps the original share-relative name after FileName has been replaced
        /// by the local path.
        /// </summary>
        private string _remoteFileName;
        /// <summary>
        /// _localFileName lets a later Exec tell that FileName still holds the previous local path
        /// rather than a newly configured remote name.
        /// </summary>
        private string _localFileName;
        /// <summary>
        /// Rebuilt on every Exec and filled only by ReadEventsFromFile.
        /// </summary>
        private List<PetDefinition> listOfEvents;
        private const string testBlockTitle = "Boot Options PET Events Support Test"; // This is the parent test name

        public string PetDefinitionsCsvFileName
        {
            get => _petDefinitionsCsvFileName;
            // A non-empty value is prefixed with the working path; an empty name is kept empty.
            set => _petDefinitionsCsvFileName = string.IsNullOrEmpty(value) ? value : AppConfig.GetAbsolutePath(".") + "\\" + value;
        }

        /// <summary>
        /// Written by CheckForPetAlerts and read by DisplayPetAlerts, so it must be filled before
        /// the dialog is shown.
        /// </summary>
        private List<PetDefinition> petAlerts;
        /// <summary>
        /// Expected event for the automated path; the constructor creates it so that any BaePet*
        /// setter can run before BaePetEventName.
        /// </summary>
        private PetDefinition baePetDefinition;

        public string BaePetEventName
        {
            get => baePetDefinition.Name;
            set
            {
                if (baePetDefinition == null)
                    baePetDefinition = new PetDefinition();
                baePetDefinition.Name = value;
            }
        }
        public string BaePetSensorType
        {
            get => baePetDefinition.EventSensorType.ToString();
            // Parse also writes the matching Ignore flag through its out argument, so each setter
            // updates a value and its flag together.
            set => baePetDefinition.EventSensorType = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventSensorType);
        }
        public string BaePetEventType
        {
            get => baePetDefinition.EventType.ToString();
            set => baePetDefinition.EventType = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventType);
        }
        public string BaePetEventOffset
        {
            get => baePetDefinition.EventOffset.ToString();
            set => baePetDefinition.EventOffset = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventOffset);
        }
        public string BaePetEventSourceType
        {
            get => baePetDefinition.EventSourceType;
            // Unlike the other fields, the source type is stored as the text of the parsed value.
            set => baePetDefinition.EventSourceType = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventSourceType).ToString();
        }
        public string BaePetEventSeverity
        {
            get => baePetDefinition.EventSeverity.ToString();
            set => baePetDefinition.EventSeverity = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventSeverity);
        }
        public string BaePetSensorDevice
        {
            get => baePetDefinition.DeviceAddress.ToString();
            set => baePetDefinition.DeviceAddress = PetDefinition.Parse(value, out baePetDefinition.IgnoreDeviceAddress);
        }
        public string BaePetSensorNumber
        {
            get => baePetDefinition.SensorNumber.ToString();
            set => baePetDefinition.SensorNumber = PetDefinition.Parse(value, out baePetDefinition.IgnoreSensorNumber);
        }
        public string BaePetEntity
        {
            get => baePetDefinition.Entity.ToString();
            set => baePetDefinition.Entity = PetDefinition.Parse(value, out baePetDefinition.IgnoreEntity);
        }
        public string BaePetEntityInstance
        {
            get => baePetDefinition.EntityInstance.ToString();
            set => baePetDefinition.EntityInstance = PetDefinition.Parse(value, out baePetDefinition.IgnoreEntityInstance);
        }
        public string BaePetEventData1
        {
            // EventData indices 0 to 4 back BaePetEventData1 to BaePetEventData5.
            get => baePetDefinition.EventData[0].ToString();
            set => baePetDefinition.EventData[0] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData1);
        }

        public string BaePetEventData2
        {
            get => baePetDefinition.EventData[1].ToString();
            set => baePetDefinition.EventData[1] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData2);
        }
        public string BaePetEventData3
        {
            get => baePetDefinition.EventData[2].ToString();
            set => baePetDefinition.EventData[2] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData3);
        }
        public string BaePetEventData4
        {
            get => baePetDefinition.EventData[3].ToString();
            set => baePetDefinition.EventData[3] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData4);
        }

        public string BaePetEventData5
        {
            get => baePetDefinition.EventData[4].ToString();
            set => baePetDefinition.EventData[4] = PetDefinition.Parse(value, out baePetDefinition.IgnoreEventData5);
        }
        #endregion



        public TBVerifyEvents()
        {
            if (baePetDefinition == null)
                baePetDefinition = new PetDefinition();
        }

        #region Exec

        /// <summary>
        /// Runs copy, parse, then one of two checks; the copy must come first because it replaces
        /// FileName with the local path that ReadEventsFromFile opens.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            var blockResult = false;
            try
            {
                CopyLogFileFromSutToConsole();
                logger.LogActionAndResult("Copying the log file", "The log file was successfully Copied to {0}", FileName);

                // A fresh list, so events from an earlier run are never matched again.
                listOfEvents = new List<PetDefinition>();
                ReadEventsFromFile(FileName);
                logger.LogActionAndResult("Reading events from log file {0}", "Succeeded", FileName);

                // A CSV name selects the manual path, which is also what IsManual reports.
                if (!string.IsNullOrEmpty(PetDefinitionsCsvFileName))
                {
                    if (CheckForPetAlerts(ref logger))
                    {
                        logger.LogActionAndResult("Checking for at least one PET alert", "Found at least one PET alert");
                        // The result comes from the user's answer in the dialog, not from the
                        // count of matches.
                        blockResult = DisplayPetAlerts();
                        logger.LogActionAndResult("User was requested to confirm that the defined PET alerts are logged correctly",
                            blockResult == true ? "User clicked Yes (Pass)" : "User clicked No (Fail)");
                    }
                    else
                    {
                        logger.LogActionAndResult("Checking for at least one PET alert",
                           "None of the expected PET alerts has been logged");
                        blockResult = false;
                    }
                }
                else
                {
                    var baePetAlertName = baePetDefinition.Name;
                    // Passes if any single logged event matches the configured definition.
                    if (listOfEvents.Any(petAlert => baePetDefinition.Matches(petAlert)))
                    {
                        logger.LogActionAndResult("Verify that BAE PET alert indicating {0}", "Succeeded. BAE PET for {0} was sent from BIOS and logged in AMT Event Logs", baePetAlertName);
                        blockResult = true;
                    }
                    else
                    {
                        logger.LogActionAndResult("Verify that BAE PET alert indicating {0}", "Failed. BAE PET for {0} was not sent from BIOS", baePetAlertName);
                        blockResult = false;
                    }
                }

                return blockResult;
            }
            catch (Exception ex)
            {
                // Any failure from the copy, a short or malformed file, or loading the CSV ends
                // here as a failed block.
                logger.LogActionAndResult("Failed", "error details: {0}", ex.Message);
                return false;
            }
        }
    

        /// <summary>
        /// Shows the matched alerts in a modal dialog and returns the user's Yes/No choice.
        /// </summary>
        private bool DisplayPetAlerts()
        {
            bool result = false;
            // The dialog is created and shown inside this delegate; result stays false unless the
            // delegate assigns it.
            ThreadContextManager.RunFromMainThread(() =>
            {
                PetAlertsUI petAlertsUI = new PetAlertsUI(testBlockTitle,
                    "Confirm that the PET alerts were received as expected",
                    "PET Alerts");

                petAlertsUI.DisplayPetAlerts(petAlerts);
                petAlertsUI.ShowDialog();
                result = petAlertsUI.Result;
            });

            return result;
        }

        /// <summary>
        /// Builds ResultsLogsLocation\TestLogDirectory\EventsShareName, creating each level if
        /// needed, and copies the remote log into it.
        /// </summary>
        private void CopyLogFileFromSutToConsole()
        {
            FolderPath = Path.Combine(AppConfig.ResultsLogsLocation, TestContext.TestLogDirectory);
            if (!Directory.Exists(FolderPath))
            {
                Directory.CreateDirectory(FolderPath);
            }

            FolderPath = Path.Combine(FolderPath, EventsShareName);
            if (!Directory.Exists(FolderPath))
            {
                Directory.CreateDirectory(FolderPath);
            }
            // On a repeated Exec, FileName equals the earlier local path, so the stored remote
            // name is kept instead of copying from the local path.
            if (FileName != _localFileName)
                _remoteFileName = FileName;
            var remoteFileName = _remoteFileName;
            // Example: remote name "events.txt" with share "Events" gives FileName =
            // ...\TestLogDirectory\Events\events.txt.
            FileName = Path.Combine(FolderPath, remoteFileName);
            _localFileName = FileName;
            // The file is fetched from EventsShareName on the default host network address using
            // the default OS user's credentials.
            FileManagement.CopyRemoteFileToLocalFile(remoteFileName, FileName, EventsShareName,
                        ConfigSystemBlock?.OsData?.HostNetworks?.Default?.Address,
                        ConfigSystemBlock.OsData.Users.DefaultUser.UserName,
                        ConfigSystemBlock.OsData.Users.DefaultUser.Password);
        }

        /// <summary>
        /// Keeps each logged event for which FindPetDefinition returns an index other than -1 in
        /// the CSV reference list.
        /// </summary>
        private bool CheckForPetAlerts(ref IResultLogger logger)
        {
            var indexOfPetAlert = -1;
            // The CSV is reloaded on every call.
            var petDefinitionsReference = PETUtils.LoadPetDefinitions(PetDefinitionsCsvFileName);
            petAlerts = new List<PetDefinition>();
            foreach (var event_ in listOfEvents)
            {
                indexOfPetAlert = PETUtils.FindPetDefinition(petDefinitionsReference, event_);
                if (indexOfPetAlert != -1)
                {
                    petAlerts.Add(event_);
                }
            }

            // Succeeds when at least one logged event has a reference definition; duplicate events
            // are kept as separate entries.
            if (petAlerts.Count > 0)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Reads records of 16 lines each: one leading line that is skipped, then 15 "label:value"
        /// lines in fixed field order.
        /// </summary>
        private void ReadEventsFromFile(string fileName)
        {
            string[] lines = File.ReadAllLines(fileName);

            List<string> eventLines = new List<string>();

            eventLines = lines.ToList();

            // A file with fewer than 3 lines yields no events, and Exec then reports no match.
            if (eventLines.Count < 3)
            {
                return;
            }
            // Example: 33 lines give two records (33 → 17 → 1); the single leftover line stops the
            // loop. A partial record throws when a missing line is indexed.
            while (eventLines.Count > 1)
            {
                PetDefinition pet = new PetDefinition();
                // Drops the leading line of the record so that index 0 is the name line.
                eventLines.RemoveAt(0);
                // Only the text between the first and second colon is used, so a value that itself
                // contains a colon is cut short.
                pet.Name = eventLines[0].Split(':')[1]; // name
                pet.EventSensorType = PetDefinition.Parse(eventLines[1].Split(':')[1]);
                // Each field read from the file gets its Ignore flag cleared.
                pet.IgnoreEventSensorType = false;

                pet.EventType = PetDefinition.Parse(eventLines[2].Split(':')[1]);
                pet.IgnoreEventType = false;

                pet.EventOffset = PetDefinition.Parse(eventLines[3].Split(':')[1]);
                pet.IgnoreEventOffset = false;

                pet.EventSourceType = PetDefinition.Parse(eventLines[4].Split(':')[1]).ToString();
                pet.IgnoreEventSourceType = false;

                pet.EventSeverity = PetDefinition.Parse(eventLines[5].Split(':')[1]);
                pet.IgnoreEventSeverity = false;

                pet.DeviceAddress = PetDefinition.Parse(eventLines[6].Split(':')[1]);
                pet.IgnoreDeviceAddress = false;

                pet.SensorNumber = PetDefinition.Parse(eventLines[7].Split(':')[1]);
                pet.IgnoreSensorNumber = false;

                pet.Entity = PetDefinition.Parse(eventLines[8].Split(':')[1]);
                pet.IgnoreEntity = false;

                pet.EntityInstance = PetDefinition.Parse(eventLines[9].Split(':')[1]);
                pet.IgnoreEntityInstance = false;

                pet.EventData[0] = PetDefinition.Parse(eventLines[10].Split(':')[1]);
                pet.IgnoreEventData1 = false;

                pet.EventData[1] = PetDefinition.Parse(eventLines[11].Split(':')[1]);
                pet.IgnoreEventData2 = false;

                pet.EventData[2] = PetDefinition.Parse(eventLines[12].Split(':')[1]);
                pet.IgnoreEventData3 = false;

                pet.EventData[3] = PetDefinition.Parse(eventLines[13].Split(':')[1]);
                pet.IgnoreEventData4 = false;

                pet.EventData[4] = PetDefinition.Parse(eventLines[14].Split(':')[1]);
                pet.IgnoreEventData5 = false;
                // Removes the 15 field lines; together with the RemoveAt above, each record
                // consumes 16 lines.
                eventLines.RemoveRange(0, 15);
                listOfEvents.Add(pet);
            }
        }

        #endregion
        /// <summary>
        /// The block needs a person only when a CSV file is configured, because only that path
        /// shows the confirmation dialog.
        /// </summary>
        public bool IsManual => (!string.IsNullOrWhiteSpace(PetDefinitionsCsvFileName));
    }
}

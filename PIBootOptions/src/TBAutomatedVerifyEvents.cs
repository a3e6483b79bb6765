/*
 * Runs an automated event-log check by handing all of its settings to a TBVerifyEvents block and
 * returning that block's result unchanged. Exec copies the configuration blocks, the three
 * location strings and each PET field string across, turning each null PET string into an empty
 * string, then calls the inner Exec with the same logger reference. The inner block lives only for
 * this call and is disposed when Exec returns or throws.
 */
using Intel.PeTS.TDK; 
using Intel.Manageability;
using Utils;
using Utils.ResultsLog;
using Amt;
using Amt.PETEvents;
using Intel.Manageability.Exceptions;
using Utils.Exceptions;
using ConfigCore.DataStructure.Blocks;

namespace PIBootOptions
{
    [TestBlock(Name = "AutomatedVerifyEvents", Description = "Verify event logs", Manual = false)]
    class TBAutomatedVerifyEvents : Intel.PeTS.TDK.StoppableTB, ITestBlock
    {
        PetDefinition baePetDefinition;

        [ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }

        public TestContext TestContext { get; set; }

        /// <summary>
        /// Passed to the verifier as is, so a null here reaches it as null, unlike the PET fields
        /// below.
        /// </summary>
        public string FolderPath { get; set; }
        public string EventsShareName { get; set; }
        public string FileName { get; set; }
        public string PetDefinitionsCsvFileName { get; set; }

        /// <summary>
        /// PET match criteria kept as raw strings; this block does not parse them, only forwards
        /// them with null replaced by an empty string.
        /// </summary>
        public string BaePetEventName { get; set; }
        public string BaePetSensorType { get; set; }
        public string BaePetEventType { get; set; }
        public string BaePetEventOffset { get; set; }
        public string BaePetEventSourceType { get; set; }
        public string BaePetEventSeverity { get; set; }
        public string BaePetSensorDevice { get; set; }
        public string BaePetSensorNumber { get; set; }
        public string BaePetEntity { get; set; }
        public string BaePetEntityInstance { get; set; }
        public string BaePetEventData1 { get; set; }
        public string BaePetEventData2 { get; set; }
        public string BaePetEventData3 { get; set; }
        public string BaePetEventData4 { get; set; }
        public string BaePetEventData5 { get; set; }
        public TBAutomatedVerifyEvents()
        {
            baePetDefinition = new PetDefinition();

        }


        /// <summary>
        /// The verifier is disposed by the using block after its Exec result has been taken, and
        /// also when Exec throws.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
                
            // AutomatedVerifyEvents configuration
            using (TBVerifyEvents test_block_verify_evetns = new TBVerifyEvents())
            {
                // Configuration blocks are shared by reference, so the verifier reads the same
                // system settings and test context as this block.
                test_block_verify_evetns.ConfigSystemBlock = this.ConfigSystemBlock;
                test_block_verify_evetns.TestContext = this.TestContext;
                // The null check keeps the verifier from ever receiving a null PET field; an unset
                // property arrives as an empty string.
                test_block_verify_evetns.BaePetEntity = this.BaePetEntity == null? "": this.BaePetEntity;
                test_block_verify_evetns.BaePetEntityInstance = this.BaePetEntityInstance == null ? "" : this.BaePetEntityInstance;
                test_block_verify_evetns.BaePetEventData1 = this.BaePetEventData1 == null ? "" : this.BaePetEventData1;
                test_block_verify_evetns.BaePetEventData2 = this.BaePetEventData2 == null ? "" : this.BaePetEventData2;
                test_block_verify_evetns.BaePetEventData3 = this.BaePetEventData3 == null ? "" : this.BaePetEventData3;
                test_block_verify_evetns.BaePetEventData4 = this.BaePetEventData4 == null ? "" : this.BaePetEventData4;
                test_block_verify_evetns.BaePetEventData5 = this.BaePetEventData5 == null ? "" : this.BaePetEventData5;
                test_block_verify_evetns.BaePetEventName = this.BaePetEventName == null ? "" : this.BaePetEventName;
                test_block_verify_evetns.BaePetEventOffset = this.BaePetEventOffset == null ? "" : this.BaePetEventOffset;
                test_block_verify_evetns.BaePetEventSeverity = this.BaePetEventSeverity == null ? "" : this.BaePetEventSeverity;
                test_block_verify_evetns.BaePetEventSourceType = this.BaePetEventSourceType == null ? "" : this.BaePetEventSourceType;
                test_block_verify_evetns.BaePetEventType = this.BaePetEventType == null ? "" : this.BaePetEventType;
                test_block_verify_evetns.BaePetSensorDevice = this.BaePetSensorDevice == null ? "" : this.BaePetSensorDevice;
                test_block_verify_evetns.BaePetSensorNumber = this.BaePetSensorNumber == null ? "" : this.BaePetSensorNumber;
                test_block_verify_evetns.BaePetSensorType = this.BaePetSensorType == null ? "" : this.BaePetSensorType;
                test_block_verify_evetns.EventsShareName = this.EventsShareName;
                test_block_verify_evetns.FileName = this.FileName;
                test_block_verify_evetns.FolderPath = this.FolderPath;
                // The logger is passed by reference, so if the verifier replaces it, this block's
                // caller sees the replacement too.
                return test_block_verify_evetns.Exec(ref logger);

            }   
        }
    }
}

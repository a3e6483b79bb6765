/*
 * Reads a fixed set of automation configuration entries, each by a hard-coded section and name,
 * into output properties. Five entries are parsed into the COMPort or APSConnector enums; a value
 * that fails to parse is logged as a notice and leaves that property unchanged. The four string
 * entries are copied as they are. Exec returns true whatever the lookups yield and has no catch.
 */
using System;
using APSCommon.General;
using Intel.PeTS.TDK;
using KeyboardEmulatorUtils.Config;
using Utils;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "GetParametersFromConfiguration", Description = "Get parameters from Automation Configuration Window")]
    class TBGetParametersFromConfiguration : ITestBlock
    {
        #region Parameters
        /// <summary>
        /// Filled from section "KeyboardEmulator", name "KeyBoardEmmulatorComPort".
        /// </summary>
        public COMPort KeyBoardEmmulatorComPort { get; set; }

        /// <summary>
        /// Filled from section "LANSwitch".
        /// </summary>
        public APSConnector LANSwitchAPSExtension { get; set; }

        /// <summary>
        /// Copied unparsed from section "FIT".
        /// </summary>
        public string FITPath { get; set; }

        /// <summary>
        /// Copied unparsed from section "DediProg".
        /// </summary>
        public string GetImagePath { get; set; }
             
        /// <summary>
        /// Filled from section "SPI/PSS Automation".
        /// </summary>
        public APSConnector APSJumperExtension { get; set; }
        
        /// <summary>
        /// This property and APSCDOrDVDExtension both come from section "APS".
        /// </summary>
        public APSConnector APSPCIExtension { get; set; }
         
        public APSConnector APSCDOrDVDExtension { get; set; }
     
        /// <summary>
        /// This property and BiosMenuPatterns both come from section "Redirection".
        /// </summary>
        public string KeysForLoadingOs { get; set; }

        public string BiosMenuPatterns { get; set; }
        #endregion

        #region Test block logic
        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Get Value of KeyBoardEmmulatorComPort");
            COMPort KeyBoardEmmulatorComPortOutput;
            // TryParse matches member names case-sensitively and also accepts numbers, so a number
            // with no defined member still succeeds. Null or empty input returns false.
            if (Enum.TryParse<COMPort>(AutomationParameters.Instance.GetValuesBySectionAndName("KeyboardEmulator", "KeyBoardEmmulatorComPort"), out KeyBoardEmmulatorComPortOutput))
            {
                KeyBoardEmmulatorComPort = KeyBoardEmmulatorComPortOutput;
                logger.LogResult("Succeded: Value of KeyBoardEmmulatorComPort is " + KeyBoardEmmulatorComPort.ToString());
            }
            else
            {
                logger.LogResult("Notice: Invalid value for 'KeyBoardEmmulatorComPort' in the appication confgiuration");
            }

            logger.LogAction("Get Value of LANSwitchAPSExtension");
            // This out variable is reused for all four APSConnector reads. Each property is
            // assigned only inside its own success branch, so a failed parse never copies a value
            // left over from an earlier read.
            APSConnector LANSwitchAPSExtensionerOutput;
            if (Enum.TryParse<APSConnector>(AutomationParameters.Instance.GetValuesBySectionAndName("LANSwitch", "LANSwitchAPSExtension"), out LANSwitchAPSExtensionerOutput))
            {
                LANSwitchAPSExtension = LANSwitchAPSExtensionerOutput;
                logger.LogResult("Succeded: Value of LANSwitchAPSExtension is " + LANSwitchAPSExtension.ToString());
            }
            else
            {
                logger.LogResult("Notice: Invalid value for 'LANSwitchAPSExtension' in the appication confgiuration");
            }

            // String entries are not validated; an empty or missing entry is stored and logged as
            // returned.
            FITPath = AutomationParameters.Instance.GetValuesBySectionAndName("FIT", "FITPath");
            logger.LogActionAndResult("Get FITPath ", FITPath);

            GetImagePath = AutomationParameters.Instance.GetValuesBySectionAndName("DediProg", "GetImagePath");
            logger.LogActionAndResult("Get GetImagePath ", GetImagePath);

            logger.LogAction("Get Value of APSJumperExtension"); 
            // The section name, including its slash and spaces, must match the configuration text
            // exactly.
            if (Enum.TryParse<APSConnector>(AutomationParameters.Instance.GetValuesBySectionAndName("SPI/PSS Automation", "APSJumperExtension"), out LANSwitchAPSExtensionerOutput))
            {
                APSJumperExtension = LANSwitchAPSExtensionerOutput;
                logger.LogResult("Succeded: Value of APSJumperExtension is " + APSJumperExtension.ToString());
            }
            else
            {
                logger.LogResult("Notice: Invalid value for 'APSJumperExtension' in the appication confgiuration");
            }

            logger.LogAction("Get Value of APSPCIExtension");
            if (Enum.TryParse<APSConnector>(AutomationParameters.Instance.GetValuesBySectionAndName("APS", "APSPCIExtension"), out LANSwitchAPSExtensionerOutput))
            {
                APSPCIExtension = LANSwitchAPSExtensionerOutput;
                logger.LogResult("Succeded: Value of APSPCIExtension is " + APSPCIExtension.ToString());
            }
            else
            {
                logger.LogResult("Notice: Invalid value for 'APSPCIExtension' in the appication confgiuration");
            }

            logger.LogAction("Get Value of APSCDOrDVDExtension");
            if (Enum.TryParse<APSConnector>(AutomationParameters.Instance.GetValuesBySectionAndName("APS", "APSCDOrDVDExtension"), out LANSwitchAPSExtensionerOutput))
            {
                APSCDOrDVDExtension = LANSwitchAPSExtensionerOutput;
                logger.LogResult("Succeded: Value of APSCDOrDVDExtension is " + APSCDOrDVDExtension.ToString());
            }
            else
            {
                logger.LogResult("Notice: Invalid value for 'APSCDOrDVDExtension' in the appication confgiuration");
            }



            // These two strings are stored without any parsing or splitting.
            KeysForLoadingOs = AutomationParameters.Instance.GetValuesBySectionAndName("Redirection", "KeysForLoadingOs");
            logger.LogActionAndResult("Get KeysForLoadingOs ", KeysForLoadingOs);

            BiosMenuPatterns = AutomationParameters.Instance.GetValuesBySectionAndName("Redirection", "BiosMenuPatterns");
            logger.LogActionAndResult("Get BiosMenuPatterns ", BiosMenuPatterns);

            // Parse notices do not fail the step; it succeeds even when every enum read fails.
            return true;
        }
        #endregion
    }
}

/*
 * Locates and reads an answer sheet that supplies recorded replies to the test questions.
 * FillAnswerSheetProperties scans a results XML file for a result element named after
 * SpiAnswersSheetPath and, on a non-empty match, replaces the path given to the constructor.
 * LoadAnswersFromFile then deserializes the file at the current path into a PSSAnswerSheet and
 * returns the answers of one step. Calling FillAnswerSheetProperties first matters only when the
 * path should come from a results file; otherwise the constructor's path is used as given.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Utils;
using PIPSS.UserConfig;
using log4net;

namespace PIPSS
{
    public class AnswerSheet
    {
        /// <summary>
        /// Names are compared with the result element's name attribute through ToString(), so
        /// renaming a member changes which elements match. FillAnswerSheetProperties compares only
        /// SpiAnswersSheetPath.
        /// </summary>
        private enum ResultID
        {
            SpiAnswersSheetPath,
            SoftstrapStep,
            SoftstrapStepOut,
        }

        /// <summary>
        /// Shared by all instances; LoadAnswersFromFile writes each exception here before wrapping
        /// it.
        /// </summary>
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(AnswerSheet));

        /// <summary>
        /// True only after FillAnswerSheetProperties found a non-empty path; no match or any
        /// failure leaves it false.
        /// </summary>
        private bool LoadAnswerSheetEnabled { get; set; }
        /// <summary>
        /// Starts as the constructor argument and is read by every LoadAnswersFromFile call, so it
        /// must point at the answer sheet before that call.
        /// </summary>
        private string AnswerSheetPath { get; set; }

        public AnswerSheet(string sheetPath)
        { 
            this.AnswerSheetPath = sheetPath;
        }

        /// <summary>
        /// inputResults is a file path opened with StreamReader. Elements are visited in document
        /// order, and the first result named SpiAnswersSheetPath with non-empty text is taken. For
        /// example, if the first such element is empty and the second holds a path, the second path
        /// is used. Any exception, including a missing file or malformed XML, is swallowed and only
        /// clears the flag.
        /// </summary>
        public void FillAnswerSheetProperties(string inputResults)
        {
            try
            {
                // A null XmlResolver on both the document and the reader keeps the load from
                // fetching external resources that the document refers to.
                XmlDocument xmlDoc = new XmlDocument() { XmlResolver = null };

                using (StreamReader streamReader = new StreamReader(inputResults))
                using (XmlReader xReader = XmlReader.Create(streamReader, new XmlReaderSettings { XmlResolver = null }))
                {
                    xmlDoc.Load(xReader);
                }

                // Matches result elements at any depth, not only direct children of the root.
                XmlNodeList resultNodeList = xmlDoc.GetElementsByTagName("result");

                foreach (XmlNode resultNode in resultNodeList)
                {
                    if (resultNode.Attributes != null)
                    {
                        // For a result element without a name attribute this indexer returns null
                        // and .Value throws. That ends the scan in the catch with the flag false,
                        // even if a later element would have matched.
                        if (resultNode.Attributes["name"].Value == ResultID.SpiAnswersSheetPath.ToString())
                        {
                            if (!string.IsNullOrEmpty(resultNode.InnerText))
                            {
                                LoadAnswerSheetEnabled = true;
                                AnswerSheetPath = resultNode.InnerText;

                                // Returning here leaves later matching elements unread.
                                return;
                            }
                        }
                    }
                }
                // No match: AnswerSheetPath keeps its earlier value.
                LoadAnswerSheetEnabled = false;
            }
            catch
            {
                LoadAnswerSheetEnabled = false;
            }
        }
        /// <summary>
        /// Rereads and deserializes the whole file on every call. Find yields the first step whose
        /// StepName equals stepName, or null when none does. A null step fails on AnswersList and,
        /// like a missing or malformed file, surfaces as the wrapped exception below. The answers
        /// are copied into a new ArrayList; callers convert its element 0 to a choice index.
        /// </summary>
        public ArrayList LoadAnswersFromFile(SKLStepNames stepName)
        {
            try
            {
                PSSAnswerSheet answerSheet = XmlUtils.Deserialize<PSSAnswerSheet>(this.AnswerSheetPath, null);
                Step step1 = answerSheet.Steps.Find(step => (step.StepName.Equals(stepName)));

                return new ArrayList(step1.AnswersList);
            }
            catch (Exception e)
            {
                _debugLog.Error(e);
                throw new Exception("Unable to load answers sheet", e);
            }
        }

        #region USER STEPS NAME
        //-------------------------------------------------------------------------------------
        // UI steps NAME - should be same as in method : Controller.PrepareUiPIPSSSname
        //-------------------------------------------------------------------------------------
        public enum SKLStepNames
        {
            /// <summary>
            /// Members after this one number upward from 1 by position, so BiosBlockSize is 22 and
            /// PCIeMultiVCController1 is 53. Inserting a member in the middle renumbers every
            /// member after it.
            /// </summary>
            IntelIntegratedLan = 1,
            WakeOnWirelessLAN,
            FlexibleIOTestPCIeController1,
            FlexibleIOTestPCIeController2,
            FlexibleIOTestPCIeController3,
            FlexibleIOTestPCIeController4,
            FlexibleIOTestPCIeController5,
            UsePCHPCIePort1AsUSB3Port7,
            UsePCHPCIePort2AsUSB3Port8,
            UsePCHPCIePort3AsUSB3Port9,
            UsePCHPCIePort3AsUSB3Port10,
            UsePCHPCIePort1AsUSB3Port5,
            UsePCHPCIePort2AsUSB3Port6,
            SATAPCIeComboPort0,
            SATAPCIeComboPort1,
            SATAPCIeComboPort2,
            SATAPCIeComboPort3,
            SATAPCIeComboPort4,
            SATAPCIeComboPort5,
            SATAPCIeComboPort6,
            SATAPCIeComboPort7,
            BiosBlockSize,
            SMBusASDAddress,
            MultipleProcessorSocket,
            PowerStateDeepSx,
            TPMOnSPI,
            TPMClockFrequency,
            sSATAPCIeComboPort0,
            sSATAPCIeComboPort1,
            sSATAPCIeComboPort2,
            sSATAPCIeComboPort3,
            sSATAPCIeComboPort4,
            sSATAPCIeComboPort5,
            USBPCIeComboPort0,
            USBPCIeComboPort1,
            USBPCIeComboPort2,
            USBPCIeComboPort3,
            USBPCIeComboPort4,
            USBPCIeComboPort5,
            FlexibleIOTestPCIeController6,
            PCHPCIePort1AsUSB3Port1,
            PCHPCIePort2AsUSB3Port2,
            PCHPCIePort3AsUSB3Port3,
            PCHPCIePort4AsUSB3Port4,
            PCHPCIePort5AsUSB3Port5,
            PCHPCIePort6AsUSB3Port6,
            USB3PCIeComboPort0,
            USB3PCIeComboPort1,
            USB3PCIeComboPort2,
            USB3PCIeComboPort3,
            USB3PCIeComboPort4,
            USB3PCIeComboPort5,            
            PCIeMultiVCController1,
            PCIeMultiVCController2,
            PCIeMultiVCController3,
            SATAPCIeComboPort8,
            SATAPCIeComboPort9,
        }
        #endregion USER STEPS NAME
    }
}

/*
 * Holds the path of an XML answer sheet and reads per-step answer lists from it.
 * FillAnswerSheetProperties parses a results XML string and looks for a "result" element named
 * "SpiAnswersSheetPath". If that element has text, the text replaces the stored path and the
 * enable flag is set; otherwise the flag is cleared. LoadAnswersFromFile deserializes whatever
 * path is currently stored and returns the answers of one step.
 */
using log4net;
using System;
using System.Xml;
using System.IO;
using System.Collections;
using Utils;
using PINewSpiFlash.UserConfig;

namespace PINewSpiFlash
{
    public class AnswerSheet
    {
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(AnswerSheet));

        private bool LoadAnswerSheetEnabled { get; set; }
        private string AnswerSheetPath { get; set; }

        // Steps that have an answers sheet
        public enum SKLStepNames
        {
            SingleInputDualQuadOutput = 1,
            FlashPartsSupportSingleInputDualQuadOutput = 2,
            SoftstrapsSupportSingleInputDualQuadOutput = 3,
            DualQuadIOFastRead = 4,
            FlashPartsSupportDualQuadIOFastRead = 5
        }

        /// <summary>
        /// Values of the "name" attribute are compared with these member names as text, so renaming
        /// a member changes what is matched.
        /// </summary>
        private enum ResultID
        {
            SpiAnswersSheetPath = 0,
            SoftstrapStep = 1,
            SoftstrapStepOut = 2
        }

        public AnswerSheet(string sheetPath)
        {
            AnswerSheetPath = sheetPath;
        }

        public void FillAnswerSheetProperties(string inputResults)
        {
            try
            {
                // Resolvers are null on both the document and the reader, so DTDs and external
                // references in the input are not fetched.
                XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };
                using (StringReader stringReader = new StringReader(inputResults))
                {
                    XmlReaderSettings settings = new XmlReaderSettings { XmlResolver = null };
                    using (XmlReader sreader = XmlReader.Create(stringReader, settings))
                    {
                        xmlDoc.Load(sreader);
                    }
                }

                foreach (XmlNode node in xmlDoc.GetElementsByTagName("result"))
                {
                    // Any exception here, including from an element without a "name" attribute or
                    // from malformed XML, ends in the catch below and leaves the flag false.
                    if (node.Attributes != null && node.Attributes["name"].Value == ResultID.SpiAnswersSheetPath.ToString())
                    {
                        // An empty match is skipped and the search goes on; the first non-empty
                        // match wins and keeps the path unchanged otherwise.
                        if (!string.IsNullOrEmpty(node.InnerText))
                        {
                            LoadAnswerSheetEnabled = true;
                            AnswerSheetPath = node.InnerText;
                            return;
                        }
                    }
                }
                LoadAnswerSheetEnabled = false;
            }
            catch
            {
                LoadAnswerSheetEnabled = false;
            }
        }

        public ArrayList LoadAnswersFromFile(SKLStepNames stepName)
        {
            try
            {
                SPIAnswerSheetSKL answerSheetSkl = XmlUtils.Deserialize<SPIAnswerSheetSKL>(AnswerSheetPath, null);
                // Find returns null when no step has this StepName, and the resulting exception is
                // wrapped below like any load or parse failure.
                return new ArrayList(answerSheetSkl.Steps.Find(step => step.StepName.Equals(stepName)).AnswersList);
            }
            catch (Exception ex)
            {
                _debugLog.Error(ex);
                // The original exception is kept as the inner exception after being logged.
                throw new Exception("Unable to load answers sheet", ex);
            }
        }
    }
}

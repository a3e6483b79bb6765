/*
 * Validates an answer sheet. It deserializes the XML at AnswerSheetPath into a PSSAnswerSheet,
 * resolves AnswerSheetValidationPath to an absolute path, and passes both to
 * PSSAnswerSheetValidator. Success logs "Success" and returns true. Any exception from these steps
 * logs a single formatting message and returns false.
 */
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using Utils.Configuration;
using Utils;
using System.IO;
using System.Xml.Schema;
using PIPSS.UserConfig;

namespace PIPSS
{
    [Intel.PeTS.TDK.TestBlock(Name = "ValidateAnswerSheet", Description = "Validate if the given Answersheet written correctly. The path for the answersheet file and validation file should be added in the package parameters.")]
    public class TBValidateAnswerSheet : ITestBlock
    {
        [Intel.PeTS.TDK.TestBlockCommand(Name = "AnswerSheetValidationPath", Description = "Optional input. Path to SPI answer sheet validation file.")]
        public string AnswerSheetValidationPath { get; set; }

        // The path for the FIT or SPI answers sheet files, depanding on which tool is used.
        [Intel.PeTS.TDK.TestBlockCommand(Name = "AnswerSheetPath", Description = "Required input. Path to answer sheet.")]
        public string AnswerSheetPath { get; set; }

        // The path for the XML file to validate the answersheet of SPI
        [Intel.PeTS.TDK.TestBlockCommand(Name = "SpiAnswersSheetPath", Description = "Required input. Path to answer sheet validation file.")]
        public string SpiAnswersSheetPath { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            logger.LogAction("Validate answer sheet");

            try
            {
                PSSAnswerSheet pssAnswerSheet = XmlUtils.Deserialize<PSSAnswerSheet>(AnswerSheetPath, null);
                // A relative validation path is resolved through AppConfig before it is handed to
                // the validator.
                string validationPath = AppConfig.GetAbsolutePath(AnswerSheetValidationPath);
                PSSAnswerSheetValidator.ValidateSpiAnswerSheet(pssAnswerSheet, validationPath);
                logger.LogResult("Success");
                return true;
                
                
            }
            catch
            {
                // The same message covers deserialization, path and validation failures, because
                // the exception itself is not logged.
                logger.LogResult("The given PSSAnswerSheet is badly formatted.");
                return false;
            }

            
        }
    }
}

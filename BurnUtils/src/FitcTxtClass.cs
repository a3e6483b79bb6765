/*
 * Drives the fitc.exe command-line tool to turn a default image into a customized one through an
 * editable text configuration. FitcTemplate fixes the sequence: CreateDefaultConfigurationFile
 * runs the tool to dump the image's settings and loads them, SetImageFields edits that loaded text
 * in memory and writes it to New_Configuration.txt, and CreateCustomizedImage runs the tool again
 * with that file. FitcText supplies the command arguments, the in-place text edits and the mapping
 * of tool output to exceptions. The edited text lives in one instance field, so the three calls
 * must be made on the same object, in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Utils;

namespace BurnUtils
{
    public abstract class FitcTemplate
    {
        /// <summary>
        /// Text the tool's output must contain for a run to count as successful; VerifyOutput
        /// throws when it is absent.
        /// </summary>
        private const string FITC_SUCCESS_TXT = "-- done --";
        private const string FITC_FILE_NAME = "fitc.exe";
        private readonly string _toolPath;
        /// <summary>
        /// Where WriteConfigurationFile puts the edited configuration, and the file the tool is
        /// pointed at when building the customized image.
        /// </summary>
        protected string _newConfigurationFullPath;

        protected FitcTemplate(string toolPath)
        {
            // Stripping the executable name lets callers pass either the tool folder or the full
            // path to fitc.exe; both end up as the folder.
            _toolPath = toolPath?.Replace(@"\fitc.exe", string.Empty);
            _newConfigurationFullPath = Path.Combine(_toolPath, "New_Configuration.txt");
        }

        public void CreateCustomizedImage(string defaultImageFullPath, string customizedImageFullPath)
        {
            string args = GetArgsForCreatingCustomizedImage(defaultImageFullPath, customizedImageFullPath);
            RunFitc(args, FITC_SUCCESS_TXT);
        }

        public void CreateDefaultConfigurationFile(string defaultImageFullPath)
        {
            // Removing any earlier edited file first means a stale New_Configuration.txt cannot
            // survive into this run.
            if (File.Exists(_newConfigurationFullPath))
            {
                File.Delete(_newConfigurationFullPath);
            }
            string args = GetArgsForCreatingConfigurationFile(defaultImageFullPath);
            RunFitc(args, FITC_SUCCESS_TXT);
            // Loads the file the tool just generated; if the tool did not produce it,
            // ReadConfigurationFile throws.
            ReadConfigurationFile();
        }

        /// <summary>
        /// Parses entries separated by '|', each split on ';' into name and value, so "A;1|B;2"
        /// yields (A,1) and (B,2); text after a second ';' in an entry is ignored.
        /// </summary>
        public static List<FitcParameter> ConvertStringToFitcParameterList(string input)
        {
            try
            {
                List<FitcParameter> output = new List<FitcParameter>();

                foreach (string line in input?.Split('|'))
                {
                    string[] fitcParameter = line.Split(';');
                    output.Add(new FitcParameter(fitcParameter[0], fitcParameter[1]));
                }
                return output;
            }
            catch (Exception e)
            {
                // A null input or an entry without ';' fails inside the loop and is rethrown here,
                // keeping only the inner message.
                throw new Exception("Unable to convert Fitc Parameter list from it string value in the given xml package.\n Exception found: " + e.Message);
            }
        }

        public void SetImageFields(List<FitcParameter> newFieldsValues)
        {
            // A null list does nothing and writes no file; otherwise every field is applied to the
            // in-memory text and the file is written once after all edits.
            if (newFieldsValues != null)
            {
                foreach (FitcParameter item in newFieldsValues)
                {
                    GenericSet(item.FieldName.Trim(), item.Value);
                }
                WriteConfigurationFile();
            }
        }
        internal abstract void GenericSet(string fieldName, string newValue);
        internal abstract void ReadConfigurationFile();
        internal abstract string GetArgsForCreatingCustomizedImage(string defaultImageFullPath, string configurationFullPath);
        internal abstract string GetArgsForCreatingConfigurationFile(string defaultImageFullPath);
        internal abstract void VerifyOutput(string output, string verificationString);
        internal abstract void WriteConfigurationFile();

        private void RunFitc(string args, string verificationString)
        {
            // The process-wide current directory is switched to the tool folder for the run and
            // restored before the output is checked.
            string tempPath = Environment.CurrentDirectory;
            Environment.CurrentDirectory = _toolPath;
            using (CMD process = new CMD())
            {
                process.RunCommandLine(_toolPath, FITC_FILE_NAME, args, 300000, out string output, out _);
                Environment.CurrentDirectory = tempPath;

                // The captured output is judged by the subclass's VerifyOutput, which throws
                // unless it finds the success text.
                VerifyOutput(output, verificationString);
            }
        }
    }

    public class FitcText : FitcTemplate
    {
        private const int INTEL_COPY_RIGHT_CHAR_IN_HEX = 174;
        private const int SQURE_SIGN_IN_INT = 65533;
        private readonly string _imageConfigurationFileFullPath;
        /// <summary>
        /// Whole text of the configuration, loaded by ReadConfigurationFile and rewritten field by
        /// field by GenericSet; empty until loaded.
        /// </summary>
        private string _txtFileContent = string.Empty;

        public FitcText(string toolPath) : base(toolPath)
        {
            _imageConfigurationFileFullPath = Path.Combine(toolPath?.Replace(@"\fitc.exe", string.Empty), "ConfigParams.txt");// file path is hard coded because this the file path that the fitc tool generate with him
        }

        /// <summary>
        /// Returns the first case-insensitive match of the field followed by the rest of its line;
        /// '.' stops before '\n', so a trailing '\r' is included. A '?' in the name becomes the
        /// regex wildcard and matches any single character. Indexing [0] throws when nothing
        /// matches.
        /// </summary>
        private string GetLine(string field)
        {
            field = field.Replace("?", ".");
            Regex rg = new Regex(field + ".*", RegexOptions.IgnoreCase);
            return rg.Matches(_txtFileContent)[0].ToString();
        }

        /// <summary>
        /// Swaps U+FFFD, which UTF-8 decoding produces for bytes it cannot decode, for U+00AE (code
        /// 174), so field names and file text compare equal after the same fix.
        /// </summary>
        private static void FixCopyRightChar(ref string txt)
        {
            txt = txt.Replace(Convert.ToChar(SQURE_SIGN_IN_INT), Convert.ToChar(INTEL_COPY_RIGHT_CHAR_IN_HEX));
        }

        internal override void ReadConfigurationFile()
        {
            if (!File.Exists(_imageConfigurationFileFullPath))
            {
                throw new Exception("Configuration File is missing.\nExpected Location: " + _imageConfigurationFileFullPath);
            }
            _txtFileContent = File.ReadAllText(_imageConfigurationFileFullPath, Encoding.UTF8);
            FixCopyRightChar(ref _txtFileContent);
        }

        internal override string GetArgsForCreatingCustomizedImage(string defaultImageFullPath, string customizedImageFullPath)
        {
            return string.Format(" /b  \"{0}\" /configparams \"{1}\" -o \"{2}\" ", defaultImageFullPath, _newConfigurationFullPath, customizedImageFullPath);
        }

        internal override string GetArgsForCreatingConfigurationFile(string defaultImageFullPath)
        {
            return string.Format(" /b  \"{0}\"  ", defaultImageFullPath);
        }

        /// <summary>
        /// Replaces the value after "name = " up to the end of the field's line, assuming exactly "
        /// = " separates them. Example: text "Foo = 1\r\nBar = 2" and field Foo give startFrom
        /// 0+3+3=6; GetLine returns "Foo = 1\r", so endLine is 8; removing 2 characters and
        /// inserting "5\r" gives "Foo = 5\r\nBar = 2". Both lookups take the first occurrence in
        /// the text.
        /// </summary>
        internal override void GenericSet(string fieldName, string newValue)
        {
            FixCopyRightChar(ref fieldName);
            if (!_txtFileContent.Contains(fieldName))
            {
                throw new Exception("The field parameter - " + fieldName + " doesn't exist in fitc txt configuration file \r\n");
            }
            int startFrom = _txtFileContent.IndexOf(fieldName);
            startFrom += fieldName.Length + " = ".Length;

            string item = GetLine(fieldName);
            int endLine = _txtFileContent.IndexOf(item) + item.Length;

            _txtFileContent = _txtFileContent.Remove(startFrom, endLine - startFrom);
            _txtFileContent = _txtFileContent.Insert(startFrom, newValue + "\r");
        }

        /// <summary>
        /// Output containing the success text passes; otherwise the known messages are checked in
        /// this order and the first one found decides the exception, with the full output included
        /// only in the unknown case.
        /// </summary>
        internal override void VerifyOutput(string output, string verificationString)
        {
            if (!output.Contains(verificationString))
            {
                if (output.Contains("Usage:"))
                {
                    throw new Exception("Fitc  - invalid arguments \r\n");
                }
                if (output.Contains("File Open Error:"))
                {
                    throw new Exception("Fitc - File Open Error \r\n");
                }
                if (output.Contains("parameter is missing"))
                {
                    throw new Exception("Fitc - parameter is missing. \r\n");
                }
                if (output.Contains("Would you like to overwrite the existing file"))
                {
                    throw new Exception("Fitc - file is already exist \r\n");
                }
                if (output.Contains("Invalid Parameter Value Error"))
                {
                    throw new Exception("Fitc - Invalid Value Error in parse text file \r\n");
                }
                throw new Exception("Fitc - unknown error occur while creating files \r\nOutput received: " + output);
            }
        }

        internal override void WriteConfigurationFile()
        {
            // Writes the edited text with File.WriteAllText's default UTF-8 encoding; this is the
            // file the customized-image run reads through /configparams.
            File.WriteAllText(_newConfigurationFullPath, _txtFileContent);
        }
    }
}

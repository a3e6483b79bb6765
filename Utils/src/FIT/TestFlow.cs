using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Utils.ResultsLog;

namespace Utils.FIT
{
    /// <summary>
    /// Checks a test step against the image instead of the user's answers. The flow sheet (XML)
    /// lists per step the checks: the step property, the image setting it must match, and
    /// optionally how setting texts map to the expected value:
    ///   &lt;TestFlow&gt;&lt;Step Name="BIOSBootBlocksizeTest"&gt;
    ///     &lt;Check Parameter="BIOSBootBlocksize" Setting="Top Swap Block Size"&gt;&lt;Value Image="64KB" Expected="0" /&gt;&lt;/Check&gt;
    ///   &lt;/Step&gt;&lt;/TestFlow&gt;
    /// The image's settings are read with the flash image tool named by the automation parameter
    /// "FIT" / "FITPath" (fitc /b writes them to ConfigParams.txt as "name = value" lines); the tool
    /// runs in its folder, so a relative image path is taken from the working folder first.
    /// </summary>
    public class TestFlow
    {
        private readonly string _sheetPath;
        private readonly FitStepsName.StepsName _step;
        private readonly string _imagePath;
        private readonly object _testStep;

        public TestFlow(string testFlowSheetPath, FitStepsName.StepsName step, string imagePath, object testStep)
        {
            _sheetPath = testFlowSheetPath;
            _step = step;
            _imagePath = imagePath;
            _testStep = testStep;
        }

        /// <summary>True when every check of the step matches the image; errors fail the step.</summary>
        public bool Exec(ref IResultLogger logger)
        {
            bool pass = true;
            try
            {
                XElement step = XDocument.Load(_sheetPath).Root.Elements("Step").FirstOrDefault(s => (string)s.Attribute("Name") == _step.ToString());
                if (step == null)
                    throw new Exception("The test flow sheet has no step " + _step);
                logger.LogAction("Read the settings of image {0}", _imagePath);
                Dictionary<string, string> settings = ReadImageSettings();
                logger.LogResult("{0} settings", settings.Count);
                foreach (XElement check in step.Elements("Check"))
                {
                    string parameter = (string)check.Attribute("Parameter"), setting = (string)check.Attribute("Setting");
                    logger.LogAction("Verify {0} against the image setting '{1}'", parameter, setting);
                    string imageValue;
                    if (!settings.TryGetValue(setting, out imageValue))
                        throw new Exception("The image has no setting " + setting);
                    XElement map = check.Elements("Value").FirstOrDefault(v => string.Equals((string)v.Attribute("Image"), imageValue, StringComparison.OrdinalIgnoreCase));
                    string expected = map != null ? (string)map.Attribute("Expected") : imageValue;
                    object actual = _testStep.GetType().GetProperty(parameter).GetValue(_testStep, null);
                    bool same = SameValue(Convert.ToString(actual, CultureInfo.InvariantCulture), expected);
                    logger.LogResult("{0}, {1} is {2}, the image's '{3}' expects {4}", same ? "Pass" : "Fail", parameter, actual, imageValue, expected);
                    pass &= same;
                }
            }
            catch (Exception e)
            {
                string result = string.Format("Test Step Failed [{0}]", e.Message.Replace('{', '(').Replace('}', ')'));
                if (logger.WaitingAction)
                    logger.LogResult(result);
                else
                    logger.LogActionAndResult("Error has been found while running the test flow", result);
                return false;
            }
            return pass;
        }

        private Dictionary<string, string> ReadImageSettings()
        {
            string tool = AutomationParameters.Instance.GetValuesBySectionAndName("FIT", "FITPath");
            if (string.IsNullOrEmpty(tool))
                throw new Exception("No flash image tool: set the automation parameter FIT/FITPath");
            if (tool.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                tool = Path.GetDirectoryName(tool);
            string configParams = Path.Combine(tool, "ConfigParams.txt");
            File.Delete(configParams);
            string output, error;
            using (CMD fitc = new CMD())
                fitc.RunCommandLine(tool, "fitc.exe", string.Format(" /b \"{0}\" ", Path.GetFullPath(_imagePath)), 300000, out output, out error);
            if (!File.Exists(configParams))
                throw new Exception("Fitc did not read the image: " + output);
            return File.ReadAllLines(configParams).Where(l => l.Contains(" = "))
                .GroupBy(l => l.Substring(0, l.IndexOf(" = ")).Trim())
                .ToDictionary(g => g.Key, g => g.First().Substring(g.First().IndexOf(" = ") + 3).Trim());
        }

        /// <summary>Numbers compare by value (0x for hex), anything else as text without case.</summary>
        private static bool SameValue(string actual, string expected)
        {
            long actualNumber, expectedNumber;
            if (TryNumber(actual, out actualNumber) && TryNumber(expected, out expectedNumber))
                return actualNumber == expectedNumber;
            return string.Equals(actual, expected, StringComparison.OrdinalIgnoreCase);
        }

        private static bool TryNumber(string text, out long value)
        {
            text = (text ?? string.Empty).Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return long.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
            return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }
    }
}

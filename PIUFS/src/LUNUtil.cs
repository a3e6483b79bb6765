/*
 * Turns two text sources into lists of LUN records. GetLunsInfo parses a line-based card info dump
 * whose sections start with '---- LUN n ----'. GetLunsConfig reads the lun elements of an XML
 * config file, and SetLunConfigParamValue edits one value in that same XML and saves it back. Both
 * readers pass every raw value through GetInt, which accepts decimal, hex containing an x, or
 * true/false, so both lists hold comparable integers. The *_Info constants are substrings searched
 * for in card info lines, and the *_Config constants are child element names under each lun
 * element.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace PIUFS
{
    /// <summary>
    /// Util functions for Logic Unit
    /// </summary>
    public static class LUNUtil
    {
        #region Constants & Variables

        /// <summary>
        /// logger object
        /// </summary>
        private static ILog _logger = LogManager.GetLogger(typeof(LUNUtil));

        /// <summary>
        /// LUEnable
        /// </summary>
        public const string Enable_Info = "LUEnable";

        /// <summary>
        /// BootLunID
        /// </summary>
        public const string BootId_Info = "BootLunID";

        /// <summary>
        /// NumAllocUnits
        /// </summary>
        public const string AllocUnits_Info = "NumAllocUnits";

        /// <summary>
        /// LogicalBlockSize
        /// </summary>
        public const string LogicalBlockSize_Info = "LogicalBlockSize";

        /// <summary>
        /// enable
        /// </summary>
        public const string Enable_Config = "enable";

        /// <summary>
        /// boot-lun-id
        /// </summary>
        public const string BootId_Config = "boot-lun-id";

        /// <summary>
        /// alloc-units
        /// </summary>
        public const string AllocUnits_Config = "alloc-units";

        /// <summary>
        /// logical-block-size
        /// </summary>
        public const string LogicalBlockSize_Config = "logical-block-size";
        #endregion

        #region Methods

        /// <summary>
        /// Get list Lun Info
        /// </summary>
        /// <param name="cardInfo">Card Info</param>
        /// <returns>List Lun Info</returns>
        public static List<LUN> GetLunsInfo(string cardInfo)
        {
            # region Check input
            // Null or empty input is the only case that returns null; input with no LUN sections
            // returns an empty list instead, so callers must handle both.
            if (string.IsNullOrEmpty(cardInfo))
            {
                _logger.Error("Card info empty");
                return null;
            }
            #endregion
            // The text is split on Environment.NewLine only and empty entries are dropped, so
            // blank lines do not count toward the nine-line window below.
            var infoContents = cardInfo.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            var lunsInfo = new List<LUN>();
            int i = 0;
            // lunId is the next header expected. Sections are matched strictly in order 0, 1, 2
            // and so on; if the header for LUN 1 is absent, a later '---- LUN 2 ----' never
            // matches and nothing more is parsed.
            int lunId = 0;          
            while (i < infoContents.Length)
            {
                // The whole line must equal this text, ignoring case; e.g. '---- lun 0 ----'
                // matches, but the same header with a trailing space does not.
                string lunIdToFind = string.Format("---- LUN {0} ----", lunId);
                if (infoContents[i].Equals(lunIdToFind, StringComparison.CurrentCultureIgnoreCase))
                {
                    LUN tempLunObject = new LUN();
                    tempLunObject.LunId = lunId;
                    // Only the nine lines after the header are searched, by substring, for the
                    // four parameter names. A parameter not found there keeps its default of 0.
                    // Because of the continue statements, each line sets at most one field, tested
                    // in the order Enable, BootLunId, AllocUnits, LogicalBlockSize.
                    for (int index = i + 1; index < i + 10; index++)
                    {
                        if (infoContents[index].Contains(Enable_Info))
                        {
                            tempLunObject.Enable = GetLunParamInfoValue(infoContents[index]);
                            continue;
                        }
                        if (infoContents[index].Contains(BootId_Info))
                        {
                            tempLunObject.BootLunId = GetLunParamInfoValue(infoContents[index]);
                            continue;
                        }
                        if (infoContents[index].Contains(AllocUnits_Info))
                        {
                            tempLunObject.AllocUnits = GetLunParamInfoValue(infoContents[index]);
                            continue;
                        }
                        if (infoContents[index].Contains(LogicalBlockSize_Info))
                        {
                            tempLunObject.LogicalBlockSize = GetLunParamInfoValue(infoContents[index]);
                            continue;
                        }                        
                    }
                    lunsInfo.Add(tempLunObject);
                    lunId++;
                    // Skips the header and its nine-line window in one step, so the next header is
                    // only searched for from the tenth line after this one.
                    i += 10;
                }
                else
                {
                    i++;
                }
            }
            // An empty result is logged together with the full input for diagnosis, but it is
            // still returned and the caller decides whether it is a failure.
            if (lunsInfo.Count == 0)
            {
                _logger.ErrorFormat("Input card info does not contain info of LUNs");
                _logger.InfoFormat("Input card Info: {0}", cardInfo);
            }
            return lunsInfo;
        }

        /// <summary>
        /// Get Lun Info Parameter Value
        /// </summary>
        /// <param name="inputInfoParam">Input String " [Lun Param Name] [Param Value]"</param>
        /// <returns>Return info Param Value</returns>
        private static int GetLunParamInfoValue(string inputInfoParam)
        {
            int value = 0;
            // The value is whatever follows the first colon, with square brackets removed and the
            // text trimmed; e.g. 'LUEnable : [0x01]' gives '0x01', which GetInt turns into 1. Text
            // after a second colon is ignored.
            var info = inputInfoParam.Split(':');
            if (info.Length > 1)
            {
                value = GetInt(info[1].Replace("[", "").Replace("]", "").Trim());
            }
            else
            {
                // A matching line with no colon aborts the whole parse by throwing, rather than
                // leaving the field at 0.
                _logger.ErrorFormat("LUN paramter in card info {0} missing value", inputInfoParam);
                throw new Exception(string.Format("LUN paramter in card info {0} missing value", inputInfoParam));
            }
            return value;
        }

        /// <summary>
        /// Read and get Prameter values from config file
        /// </summary>
        /// <param name="configFile">Xml config File</param>
        /// <returns></returns>
        public static List<LUN> GetLunsConfig(string configFile)
        {
            // The whole file is read into memory before parsing, and neither the document nor the
            // reader has a resolver, so external resources referenced in the XML are not fetched.
            XmlDocument xmlDoc = new XmlDocument() { XmlResolver = null };
            using (var stringReader = new StringReader(File.ReadAllText(configFile)))
            using (var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings() { XmlResolver = null }))
            {
                xmlDoc.Load(xmlReader);
            }            
            // The path is relative to the document, so the root element must be named config. Each
            // lun element under config/device becomes one LUN, in document order.
            XmlNodeList nodeList = xmlDoc.SelectNodes("config/device/lun");
            List<LUN> lunsInfo = new List<LUN>();            
            foreach (XmlNode node in nodeList)
            {
                // A lun element without attributes ends the loop. Any lun elements after it are
                // dropped without a message, and those before it are kept.
                if (node.Attributes.Count == 0)
                {
                    break;
                }                
                LUN tempLunInfo = new LUN();
                // The id comes from the element's first attribute, whatever its name, and goes
                // through GetInt, so both '3' and '0x3' give 3.
                tempLunInfo.LunId = GetInt(node.Attributes.Item(0).Value);
                // All four child elements are required; a missing or empty one throws, and no list
                // is returned.
                tempLunInfo.Enable = GetLunConfigParamValue(node, Enable_Config);
                tempLunInfo.BootLunId = GetLunConfigParamValue(node, BootId_Config);
                tempLunInfo.AllocUnits = GetLunConfigParamValue(node, AllocUnits_Config);
                tempLunInfo.LogicalBlockSize = GetLunConfigParamValue(node, LogicalBlockSize_Config);
                lunsInfo.Add(tempLunInfo);
            }            
            return lunsInfo;
        }       

        /// <summary>
        /// Reads the text of the child element named configParam and converts it with GetInt; e.g.
        /// &lt;alloc-units&gt;0x400&lt;/alloc-units&gt; gives 1024. A null node yields 0, while a
        /// missing child element or empty text is logged and thrown.
        /// </summary>
        private static int GetLunConfigParamValue(XmlNode node, string configParam)
        {
            if (node == null)
            {
                return 0;
            }    
            XmlNode nodeParam = node.SelectSingleNode(configParam);
            if (nodeParam == null)
            {
                _logger.ErrorFormat("{0} not exists under LUN configuration xml", configParam);
                throw new Exception(string.Format("{0} not exists under LUN configuration xml", configParam));
            }
            string value = nodeParam.FirstChild.Value;
            if (string.IsNullOrEmpty(value))
            {
                _logger.ErrorFormat("{0} not exists under LUN configuration xml", configParam);
                throw new Exception(string.Format("{0} not exists under LUN configuration xml", configParam));
            }
            return GetInt(value);           
        }
        /// <summary>
        /// Change Xml configuration
        /// </summary>
        /// <param name="inputLunId">Id Of LUN</param>
        /// <param name="paramName">Param Name</param>
        /// <param name="paramValue">Param Value</param>
        /// <param name="configFile">Xml Config File</param>        
        public static void SetLunConfigParamValue(int inputLunId, string paramName, string paramValue, string configFile)
        {       
            // The file is read fully and its reader closed before the document is saved back to
            // the same path.
            XmlDocument xmlDoc = new XmlDocument() { XmlResolver = null };
            using (var stringReader = new StringReader(File.ReadAllText(configFile)))
            using (var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings() { XmlResolver = null }))
            {
                xmlDoc.Load(xmlReader);
            }
            XmlNodeList nodeList = xmlDoc.SelectNodes("config/device/lun");
            foreach (XmlNode node in nodeList)
            {
                if (node.Attributes.Count == 0)
                {
                    break;
                }
                // Matching compares the first attribute's raw text with inputLunId written in
                // decimal; e.g. 2 matches only the text '2'.
                if (node.Attributes.Item(0).Value.Equals(inputLunId.ToString()))
                {
                    // paramName is an XPath relative to the lun element, such as a *_Config name
                    // like alloc-units, not a LUN property name.
                    XmlNode nodeToChange = node.SelectSingleNode(paramName);
                    if (nodeToChange == null)
                    {
                        _logger.ErrorFormat("{0} not exists under LUN configuration xml", paramName);
                        throw new Exception(string.Format("{0} not exists under LUN configuration xml", paramName));
                    }
                    // The new text is stored exactly as given, with no conversion. Only the first
                    // LUN with the matching id is changed.
                    nodeToChange.FirstChild.Value = paramValue;
                    break;
                }
            }
            // The document is saved even when no LUN matched; in that case the file is rewritten
            // with the content that was loaded.
            xmlDoc.Save(configFile);
        }

        /// <summary>
        /// Get Int Number
        /// </summary>
        /// <param name="input">String value</param>
        /// <returns>Return Integer Value</returns>
        public static int GetInt(string input)
        {
            // Null or empty text throws ArgumentNullException instead of returning 0.
            if (string.IsNullOrEmpty(input))
            {
                throw new ArgumentNullException("input");
            }

            int number;
            // Decimal is tried first, so '10' always means ten. The hex path is only reached for
            // text that is not a valid decimal int.
            if (int.TryParse(input, out number))
            {
                return number;
            }
            // Any lowercase x leads to the hex path, not only a leading 0x. Text with an uppercase
            // X, such as '0X10', falls through to the bool parse and then throws.
            if (input.Contains("x"))
            {
                // HexToInt throws instead of returning false, so number is always set when this
                // line returns.
                HexToInt(input, out number);
                return number;
            }
            bool flag;
            // bool.TryParse ignores case, so 'true' and 'TRUE' both give 1 and 'false' gives 0.
            if (bool.TryParse(input, out flag))
            {
                if (flag)
                {
                    number = 1;
                }
                else
                {
                    number = 0;
                }
                return number;
            }

            _logger.ErrorFormat("Fail to parse {0} to integer", input);
            throw new Exception(string.Format("Fail to parse {0} to integer", input));
        }

        /// <summary>
        /// Hex to integer
        /// </summary>
        /// <param name="hexNum">Hexinumber string</param>
        /// <param name="decNum">integer Number</param>
        /// <returns>True if success</returns>
        private static bool HexToInt(string hexNum, out int decNum)
        {
            // Every x is removed; e.g. '0x1A' becomes '01A' and parses as 26, and the leading zero
            // does not change the value.
            hexNum = hexNum.Replace("x", "");
            // HexNumber allows no sign or prefix, which is why the x is removed first. Eight
            // digits with the top bit set, such as FFFFFFFF, parse as a negative int (-1).
            var result = int.TryParse(hexNum, System.Globalization.NumberStyles.HexNumber, null, out decNum);
            if (!result)
            {
                _logger.ErrorFormat("Fail to parse {0} to Decimal Number", hexNum);
                throw new Exception(string.Format("Fail to parse {0} to Decimal Number", hexNum));
            }
            return result;
        }


        /// <summary>
        /// Convert a string to hex format string
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string GetHex(string input)
        {           
            int temp;
            // Only decimal int text is accepted; e.g. '255' gives '0xff', with lowercase digits
            // and no padding, '-1' gives '0xffffffff', and '0x10' throws.
            if (int.TryParse(input, out temp))
            {
                return string.Format("0x{0}", temp.ToString("x"));
            }
            _logger.ErrorFormat("Fail to parse {0} to Hex Number", input);
            throw new Exception(string.Format("Fail to parse {0} to Hex Number", input));
        }

        /// <summary>
        /// Get bool value
        /// </summary>
        /// <param name="input">Input string value</param>
        /// <returns>Return boolean value</returns>
        public static bool GetBool(string input)
        {            
            bool temp;
            // Only the words true or false, in any case, are accepted; unlike GetInt, '1' and '0'
            // throw here.
            if (bool.TryParse(input, out temp))
            {
                return temp;
            }

            _logger.ErrorFormat("Fail to parse {0} to bool", input);
            throw new Exception(string.Format("Fail to parse {0} to bool", input));
        }
        #endregion
    }
}

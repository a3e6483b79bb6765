using System;
using System.Collections.Generic;
using System.Xml;

namespace XML.XMLmanager.RegXMLDBHandler
{
    /// <summary>
    /// The object of this class handles the access to keep the XML DB full of board specific configuration data
    /// </summary>
    public class RegXMLDBHandler
    {
        #region Data Members

        private static string xmlPath = null;
        private static bool isValueInHex = true;

        #endregion

        /// <summary>
        /// Returns the string of the first value of the specified register (because more than 1 instance are allowed of each register)
        /// </summary>
        /// <param name="RegName"></param>
        /// <returns></returns>
        public static String GetSingleValueString(string RegName)
        {
            int value = RegXMLDBHandler.GetSingleValueInt32(RegName);
            if (value != -1)
                return value.ToString();
            else return string.Empty;

        }

        /// <summary>
        /// Returns the string of the first value of the specified register (because more than 1 instance are allowed of each register)
        /// This string is guaranteed to be in hex
        /// </summary>
        /// <param name="RegName"></param>
        /// <returns></returns>
        public static String GetSingleValueStringHex(string RegName)
        {
            int value = RegXMLDBHandler.GetSingleValueInt32(RegName);
            if (value != -1)
                return "0x" + value.ToString("X");
            else return string.Empty;

        }

        /// <summary>
        /// Returns the first value of the specified register (because more than 1 instance are allowed of each register)
        /// </summary>
        /// <param name="RegName"></param>
        /// <returns></returns>
        public static int GetSingleValueInt32(string RegName)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            if (RegName == String.Empty)
                throw new Exception("Invalid register name");

            try
            {
                doc.Load(xmlPath);
            }
            catch
            {
                throw new Exception("Failed to open XML file");
            }
            XmlElement root = doc.DocumentElement;

            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                    continue;
                if (node.Attributes["name"].Value.ToLower() == RegName.ToLower())
                {
                    if (node.Attributes["value"].Value.ToLower().StartsWith("0x"))
                        return Int32.Parse(node.Attributes["value"].Value.Substring(2), System.Globalization.NumberStyles.HexNumber);
                    else
                    {
                        if (isValueInHex == true)
                            return Int32.Parse(node.Attributes["value"].Value, System.Globalization.NumberStyles.HexNumber);
                        else
                            return Int32.Parse(node.Attributes["value"].Value);
                    }
                }
            }
            return -1;

        }

        /// <summary>
        /// Sets a specific value for a specific register
        /// </summary>
        /// <param name="RegName"></param>
        /// <param name="value"></param>
        public static void SetSingleValue(string RegName, string value)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            if (RegName == String.Empty)
                throw new Exception("Invalid register name");
            if (value.ToLower() == "0xffffffff" || value.ToLower() == "ffffffff" || value.ToLower() == "-1")
                throw new Exception("Invalid value");
            try
            {
                doc.Load(xmlPath);
            }
            catch
            {
                throw new Exception("Failed to open XML file");
            }
            XmlElement root = doc.DocumentElement;

            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                    continue;
                if (node.Attributes["name"].Value.ToLower() == RegName.ToLower())
                {
                    // In hex mode the value gets a 0x prefix so it parses as hex on read. Example:
                    // "1A" is stored as "0x1A".
                    if (value.ToLower().StartsWith("0x") || (isValueInHex == false))
                        node.Attributes["value"].Value = value;
                    else
                        node.Attributes["value"].Value = "0x" + value;
                    doc.Save(xmlPath);
                    return;
                }
            }
            //If got this far, means that the specified register doesn't exist
            XmlElement newNode = doc.CreateElement("Register");
            XmlAttribute attribute = doc.CreateAttribute("name");
            newNode.Attributes.Append(attribute);
            newNode.Attributes["name"].Value = RegName;
            attribute = doc.CreateAttribute("value");
            newNode.Attributes.Append(attribute);
            if (value.ToLower().StartsWith("0x") || (isValueInHex == false))
                newNode.Attributes["value"].Value = value;
            else
                newNode.Attributes["value"].Value = "0x" + value;

            root.AppendChild(newNode);
            doc.Save(xmlPath);
        }

        /// <summary>
        /// Sets a specific value for a specific register
        /// </summary>
        /// <param name="RegName"></param>
        /// <param name="value"></param>
        public static void SetSingleValue(string RegName, int value)
        {
            SetSingleValue(RegName, isValueInHex ? "0x" + value.ToString("X") : value.ToString());

        }

        /// <summary>
        /// Returns all the string values of the specified register (because more than 1 instance are allowed of each register)
        /// </summary>
        /// <param name="RegName"></param>
        /// <returns></returns>
        public static List<string> GetValuesString(string RegName)
        {
            List<int> intList = RegXMLDBHandler.GetValuesInt32(RegName);
            List<string> stringList = new List<string>();
            foreach (int i in intList)
            {
                stringList.Add(i.ToString());
            }
            return stringList;
        }

        /// <summary>
        /// Returns all the string values of the specified register (because more than 1 instance are allowed of each register)
        /// The values returned are guaranteed to be in hex
        /// </summary>
        /// <param name="RegName"></param>
        /// <returns></returns>
        public static List<string> GetValuesStringHex(string RegName)
        {
            List<int> intList = RegXMLDBHandler.GetValuesInt32(RegName);
            List<string> stringList = new List<string>();
            foreach (int i in intList)
            {
                stringList.Add("0x" + i.ToString("X"));
            }
            return stringList;
        }

        /// <summary>
        /// Returns all the values of the specified register (because more than 1 instance are allowed of each register)
        /// </summary>
        /// <param name="RegName"></param>
        /// <returns></returns>
        public static List<int> GetValuesInt32(string RegName)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            List<int> returnedList = new List<int>();
            if (RegName == String.Empty)
                throw new Exception("Invalid register name");
            try
            {
                doc.Load(xmlPath);
            }
            catch
            {
                throw new Exception("Failed to open XML file");
            }
            XmlElement root = doc.DocumentElement;

            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                    continue;
                if (node.Attributes["name"].Value.ToLower() == RegName.ToLower())
                {
                    if (node.Attributes["value"].Value.ToLower().StartsWith("0x"))
                        returnedList.Add(Int32.Parse(node.Attributes["value"].Value.Substring(2), System.Globalization.NumberStyles.HexNumber));
                    else
                    {
                        if (isValueInHex == true)
                            returnedList.Add(Int32.Parse(node.Attributes["value"].Value, System.Globalization.NumberStyles.HexNumber));
                        else
                            returnedList.Add(Int32.Parse(node.Attributes["value"].Value));
                    }
                }
            }
            return returnedList;
        }

        /// <summary>
        /// Sets a specific value for a specific register
        /// If the register doesn't exists yet, creates a new one
        /// If it already exists, sets the value on every instance of it
        /// </summary>
        /// <param name="RegName"></param>
        /// <param name="value"></param>
        public static void SetValues(string RegName, string value)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            if (RegName == String.Empty)
                throw new Exception("Invalid register name");
            if (value.ToLower() == "0xffffffff" || value.ToLower() == "ffffffff" || value.ToLower() == "-1")
                throw new Exception("Invalid value");

            try
            {
                doc.Load(xmlPath);
            }
            catch
            {
                throw new Exception("Failed to open XML file");
            }
            XmlElement root = doc.DocumentElement;
            bool foundFlag = false;
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                    continue;
                if (node.Attributes["name"].Value.ToLower() == RegName.ToLower())
                {
                    if (value.ToLower().StartsWith("0x") || (isValueInHex == false))
                        node.Attributes["value"].Value = value;
                    else
                        node.Attributes["value"].Value = "0x" + value;
                    foundFlag = true;
                }
            }
            if (foundFlag == true)
            {
                doc.Save(xmlPath);
                return;
            }
            //If got this far, means that the specified register doesn't exist
            XmlElement newNode = doc.CreateElement("Register");
            XmlAttribute attribute = doc.CreateAttribute("name");
            newNode.Attributes.Append(attribute);
            newNode.Attributes["name"].Value = RegName;
            attribute = doc.CreateAttribute("value");
            newNode.Attributes.Append(attribute);
            if (value.ToLower().StartsWith("0x") || (isValueInHex == false))
                newNode.Attributes["value"].Value = value;
            else
                newNode.Attributes["value"].Value = "0x" + value;

            root.AppendChild(newNode);
            doc.Save(xmlPath);
        }

        /// <summary>
        /// Sets a specific value for a specific register
        /// </summary>
        /// <param name="RegName"></param>
        /// <param name="value"></param>
        public static void SetValues(string RegName, int value)
        {
            SetValues(RegName, isValueInHex ? "0x" + value.ToString("X") : value.ToString());
        }

        /// <summary>
        /// Gets / Sets the XML path 
        /// </summary>
        public static string XMLPath
        {
            get { return xmlPath; }
            // Loads the file once to check it, and keeps the old path when loading fails.
            set
            {
                // Checks that the given file can be opened
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                try
                {
                    doc.Load(value);
                }
                catch
                {
                    throw new Exception("Failed to open XML file");
                }
                xmlPath = value;
            }
        }

        /// <summary>
        /// Gets / Sets whether values without a 0x prefix are read and written as hex
        /// </summary>
        public static bool IsValueInHex
        {
            get { return isValueInHex; }
            set { isValueInHex = value; }
        }
    }
}

/*
 * Loads the ASF answer sheet XML once, on first use, and maps it onto ASFTableInfo and its child
 * classes through XmlSerializer attributes. AnswerSheet keeps the parsed result in a static field
 * that the whole process shares. Reading ASFAnswerSheet validates and deserializes the file only
 * while that field is null, so calling Clear or assigning null makes the next read load the file
 * again. The classes in the region mirror the XML element tree: each ElementName is the exact tag
 * that is read, so renaming a property is harmless but changing an ElementName changes which tag
 * is matched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Utils.ResultsLog;
using Utils;

namespace PIBiosTables
{
    public static class AnswerSheet
    {

        #region Properties
        /// <summary>
        /// The path is relative, so it resolves against the process's current working directory and
        /// not the executable's folder. A different working directory leads to the
        /// FileNotFoundException thrown by LoadAnswerSheet.
        /// </summary>
        internal static string AnswerSheetPath = @".\Configuration\UserConfigurations\ASFAnswerSheet.xml";

        static ASFTableInfo _answerSheet = null;
        
        public static ASFTableInfo ASFAnswerSheet
        {
            get
            {
                // The cache can be null after first use, after Clear or after the setter assigns
                // null. In each case this read reloads from disk, so any exception from loading
                // surfaces at this getter.
                if (_answerSheet == null)
                {
                    LoadAnswerSheet();
                }
                return _answerSheet;
            }
            set { _answerSheet = value; }
        }

        private static void LoadAnswerSheet()
        {
            if (File.Exists(AnswerSheetPath))
            {
                // Validation is called before deserializing, and _answerSheet is assigned only if
                // both calls return without throwing.
                XmlUtils.Validate(AnswerSheetPath);
                _answerSheet = XmlUtils.Deserialize<ASFTableInfo>(AnswerSheetPath, null);
            }
            else
                throw new FileNotFoundException("Unable to find answer sheet");
        }

        /// <summary>
        /// Clear the Unified Answer sheet data field
        /// </summary>
        public static void Clear()
        {
            if (_answerSheet != null)
            {
                _answerSheet = null;
            }
        }
        #endregion

    }
    
    #region Answer_Sheet_Class_Map

    

    [XmlRoot(ElementName = "WatchDogTimerSupport")]
    public class WatchDogTimerSupport
    {
        [XmlElement(ElementName = "value")]
        public string Value { get; set; }
    }

    [XmlRoot(ElementName = "SystemId")]
    public class SystemId
    {
        [XmlElement(ElementName = "value")]
        public string Value { get; set; }
    }

    [XmlRoot(ElementName = "IANAManufacturerID")]
    public class IANAManufacturerID
    {
        [XmlElement(ElementName = "value")]
        public string Value { get; set; }
    }

    [XmlRoot(ElementName = "SensorsSupport")]
    public class SensorsSupport
    {
        [XmlElement(ElementName = "value")]
        public string Value { get; set; }
        [XmlElement(ElementName = "type")]
        public string Type { get; set; }
    }
    
    [XmlRoot(ElementName = "ADDRTable")]
    public class ADDRTable
    {
        [XmlElement(ElementName = "SMBusDevicesExist")]
        public string SMBusDevicesExist { get; set; }
        [XmlElement(ElementName = "type")]
        public string Type { get; set; }
    }

     [XmlRoot(ElementName = "BootOption")]
    public class BootOption
    {
        [XmlElement(ElementName = "value")]
        public string Value { get; set; }
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
    }

    [XmlRoot(ElementName = "BootOptions")]
    public class BootOptions 
    {
        /// <summary>
        /// Because XmlElement is placed on a list, each BootOption element sits directly under
        /// BootOptions with no wrapper element, and repeated elements are all collected into this
        /// list.
        /// </summary>
        [XmlElement(ElementName = "BootOption")]
        public List<BootOption> BootOption { get; set; }
    }

    [XmlRoot(ElementName = "Command")]
    public class Command
    {
        [XmlElement(ElementName = "value")]
        public string Value { get; set; }
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
    }

    [XmlRoot(ElementName = "RMCPSpecialCommands")]
    public class RMCPSpecialCommands
    {
        [XmlElement(ElementName = "Command")]
        public List<Command> Command { get; set; }
    }

    /// <summary>
    /// This is the root type of the answer sheet. An element absent from the file leaves the
    /// matching property null, so readers need to check each one before using its Value.
    /// </summary>
    [XmlRoot(ElementName = "ASFTableInfo")]
    public class ASFTableInfo
    {
        [XmlElement(ElementName = "WatchDogTimerSupport")]
        public WatchDogTimerSupport WatchDogTimerSupport { get; set; }
        [XmlElement(ElementName = "SystemId")]
        public SystemId SystemId { get; set; }
        [XmlElement(ElementName = "IANAManufacturerID")]
        public IANAManufacturerID IANAManufacturerID { get; set; }
        [XmlElement(ElementName = "SensorsSupport")]
        public SensorsSupport SensorsSupport { get; set; }
        [XmlElement(ElementName = "ADDRTable")]
        public ADDRTable ADDRTable { get; set; }
        [XmlElement(ElementName = "BootOptions")]
        public BootOptions BootOptions { get; set; }
        [XmlElement(ElementName = "RMCPSpecialCommands")]
        public RMCPSpecialCommands RMCPSpecialCommands { get; set; }
    }
    #endregion

}

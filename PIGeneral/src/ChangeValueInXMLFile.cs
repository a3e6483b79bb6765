/*
 * Loads an XML file, finds the one descendant named by Root, takes its child named by Element,
 * sets that child's "value" attribute to Value, and saves the document back over the same file.
 * Loading and editing are wrapped in separate try blocks. Each failure logs its own message and
 * returns false. The file is written only when every step before the save succeeds. When IsPath is
 * set, Value is first turned into an absolute path; if that conversion throws, the raw Value is
 * still written.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "ChangeValueInXMLFile", Description = "Changes Argument value in xml file")]
    public class ChangeValueInXMLFile : ITestBlock
    {
        [PrepareDataAtRuntimeAttribute, ImportantAttribute]
        public string FilePath { get; set; }

        [ImportantAttribute]
        public string Root { get; set; }

        [ImportantAttribute]
        public string Element { get; set; }

        [ImportantAttribute]
        public string Value { get; set; }
        /// <summary>
        /// When true, Exec overwrites the Value property with its full-path form, so the property
        /// keeps the converted text after the step runs.
        /// </summary>
        public bool IsPath { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            XDocument xdocument = new XDocument();
            //read
            try 
            {             
                xdocument = XDocument.Load(FilePath);
                logger.LogActionAndResult("Load Xml " + FilePath, "Succeeded to load");
            }
            catch (Exception)
            {
                logger.LogActionAndResult("Load Xml " + FilePath, "Failed to load");
                return false;
            }

            //text
            string xmlRoot = Root;
            string xmlElement = Element;

            //manipulate
            try
            {
                // Single throws when Root matches no element or more than one anywhere in the
                // tree. Element returns null when the child is missing, and SetAttributeValue
                // below then throws into the catch, so the file is not saved.
                XElement valueElement = xdocument.Descendants(xmlRoot).Single().Element(xmlElement);
                if (IsPath)
                {
                    try
                    {
                        // A relative value such as "tools\a.exe" is resolved against the process's
                        // current directory. A value with invalid path characters throws here; the
                        // failure is logged and the original Value is kept and written.
                        Value = Path.GetFullPath(Value);
                        logger.LogActionAndResult("Checking if the value is a valid path", "Value is a valid path.");
                    }
                    catch(Exception)
                    {
                        logger.LogActionAndResult("Checking if the value is a valid path", "Value is not a valid path.");
                    }
                }
                logger.LogAction(string.Format("Change value in xml element. Root: {0} Element: {1} Value: {2}", Root, Element, Value));
                // SetAttributeValue adds the "value" attribute when it is absent and replaces it
                // when present.
                valueElement.SetAttributeValue("value", Value);
                
                //write
                xdocument.Save(FilePath);

                logger.LogResult("Succeeded: Change value in xml element");
                return true;
            }
            catch (Exception e)
            {
                logger.LogResult("Failed: Change value in xml element " + e.Message);
                return false;
            }
        }
    }
}

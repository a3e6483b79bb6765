/*
 * Reads the "value" attribute of the child Element under the one descendant named Root in an XML
 * file, and stores it in Value. It uses the same lookup as ChangeValueInXMLFile but does not
 * modify the file. A load failure and a lookup failure are logged separately, and both return
 * false.
 */
using System;
using System.Linq;
using Intel.PeTS.TDK;
using System.Xml.Linq;
using Utils.PlatfromDefinitions;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "GetValueFromXMLFile", Description = "Read Value of an Argument From XML file")]
    public class GetValueFromXMLFile : ITestBlock
    {
        /// <summary>
        /// Sets only FilePath; Root and Element must still be set before Exec runs.
        /// </summary>
        public GetValueFromXMLFile(string filePath)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// Leaves every property null, so Exec fails at the load step unless FilePath is set first.
        /// </summary>
        public GetValueFromXMLFile() 
        {
        
        }

        [ImportantAttribute]
        public string FilePath { get; set; }

        [ImportantAttribute]
        public string Root { get; set; }

        [ImportantAttribute]
        public string Element { get; set; }

        [ImportantAttribute]
        [PrepareDataAtRuntimeAttribute]
        public string Value { get; set; }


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

            //manipulate
            try
            {
                logger.LogAction(string.Format("Taking value from xml file Root: {0}  Element: {1}", Root, Element));
                // Single throws on zero or several Root matches. A missing child gives null, and
                // the next line then throws, as it does for a child without a "value" attribute.
                XElement valueElement = xdocument.Descendants(Root).Single().Element(Element);
                Value = valueElement.Attribute("value").Value;

                logger.LogResult("Succeeded: Taking value from xml file. The value: " + Value);
                return true;
            }
            catch (Exception)
            {
                // Unlike ChangeValueInXMLFile, the exception message is not included in the log
                // here.
                logger.LogResult("Failed: Taking value from xml file.");
                return false;
            }
        }
    }
}

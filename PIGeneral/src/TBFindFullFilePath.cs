/*
 * Searches a directory for the first file whose name matches Name.Extension and whose size lies
 * between MinSize and MaxSize, and writes its full path to FullFilePath. Each public property is a
 * thin wrapper over a private field, and Exec reads those fields. SearchOption chooses between the
 * top directory only and a recursive search. A missing path, no match or any exception returns
 * false.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIGeneral
{
    [TestBlock(Name = "FindFullFilePath", Description = "Find full path of a file in specific path with specific properties")]
    public class TBFindFullFilePath : StoppableTB, ITestBlock
    {

        private string _path;
        private string _fullFilePath;
        /// <summary>
        /// Holds the default enum value, TopDirectoryOnly, until the SearchOption property is set.
        /// </summary>
        private SearchOption _searchOption;
        /// <summary>
        /// With these defaults any file size passes the filter.
        /// </summary>
        private double _minSize = double.MinValue;
        private double _maxSize = double.MaxValue;
        /// <summary>
        /// With both defaults left as "*", the search pattern is "*.*", which matches any file.
        /// </summary>
        private string _name = "*";
        private string _extension = "*";

        #region Properties

        [Important]
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }
        [Important]
        [DefaultValue(double.MinValue)]
        public double MinSize
        {
            get { return _minSize; }
            set { _minSize = value; }
        }
        [Important]
        [DefaultValue(double.MaxValue)]
        public double MaxSize
        {
            get { return _maxSize; }
            set { _maxSize = value; }
        }
        [Important]
        [DefaultValue("*")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        [Important]
        [DefaultValue("*")]
        public string Extension
        {
            get { return _extension; }
            set { _extension = value; }
        }
        [Important]
        public string SearchOption
        {
            get { return _searchOption.ToString(); }

            // Enum.Parse is case-sensitive and also accepts numeric text. An unknown name or null
            // throws from this setter, outside Exec's try block.
            set { _searchOption = (System.IO.SearchOption)Enum.Parse(typeof(System.IO.SearchOption), value); }
        }
        [PrepareDataAtRuntimeAttribute]
        public string FullFilePath
        {
            get { return _fullFilePath; }
            set { _fullFilePath = value; }
        }

        #endregion


        #region ITestBlock Members 

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                if (String.IsNullOrEmpty(_path))
                {
                    logger.LogActionAndResult("Failed", "Path could not be null or empty");
                    return false;
                }

                // For example, Name "log" and Extension "txt" give "log.txt", and Name "*" with
                // Extension "xml" gives "*.xml".
                string fileStringSearch = string.Format("{0}.{1}", _name, Extension);

                System.IO.DirectoryInfo Dir = new DirectoryInfo(Path);

                // Both size bounds are inclusive and compare against the length in bytes. When
                // several files match, the one returned depends on the order GetFiles yields. A
                // missing directory throws and is caught below.
                FileInfo File = Dir.GetFiles(fileStringSearch, _searchOption).Where(f => f.Length <= _maxSize && f.Length >= _minSize).FirstOrDefault();

                if (File != null)
                {
                    _fullFilePath = File.FullName;

                    logger.LogActionAndResult("Looking for specfied file in '{0}'",
                        "Success. File path was found, full file path is '{1}'", _path, _fullFilePath);
                    return true;
                }

                logger.LogActionAndResult("Looking for specfied file in '{0}'", "Failed, Unable to find specified file in '{0}'", _path);
                return false;                

            }
            catch(Exception Ex)
            {
                logger.LogActionAndResult("Failed", "error details: {0}", Ex.Message);
                return false;
            }
        }

        #endregion


    }

}

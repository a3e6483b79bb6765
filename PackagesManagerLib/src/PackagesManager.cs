/*
 * Reads, writes and checks test packages stored as XML, and works out which packages folder
 * belongs to a selected system. Package is the serialized root; its ShouldSerialize methods keep
 * empty lists and a default failure behavior out of the written XML. PackagesManager is a
 * process-wide singleton that holds one current Package: Load, CreatePackage, Clear and Dispose
 * replace it, and Save writes it with the same XmlSerializer setup used for loading. The Check
 * methods either reload a package file or serialize an in-memory package into an XmlDocument, then
 * walk its parameter nodes and resolve "$(" references through TestStepCommunicator.Me.
 * GetSelectSUTPackagesFolderPath builds a folder path one segment at a time from a platform's
 * configured directory format, calling the Calculate helpers for the OS, SKU, platform type and
 * network segments.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using log4net;
using PackagesManagerLib;
using ConfigCore.DataStructure.Info;
using PetsPowerDataStructure;
using Utils;
using Utils.PlatfromDefinitions;
using APSCommon.General;

namespace PackagesManagerLib
{
    /// <summary>
    /// Root element of a package file, handled by XmlSerializer. The public properties below are
    /// the XML members, and the private fields behind them are not written directly.
    /// </summary>
    [XmlRoot("Package")]
    public class Package
    {
        /// <summary>
        /// Test cases, package parameters and global parameters begin as empty lists, so callers
        /// can add to them at once. Notes start as null and stay null until NotesToUser is
        /// assigned.
        /// </summary>
        public Package()
        {
            _testCases = new List<TestCase>();
            _parameters = new List<Parameter>();
            _macros = new List<Parameter>();
            _failureBehavior = _defaultPackageFailureBehaviour; //default value.
        }

        [XmlIgnore]
        private List<TestCase> _testCases;
        [XmlIgnore]
        private List<Parameter> _parameters;
        /// <summary>
        /// Not set in the constructor, so NotesToUser returns null for a new Package until a list
        /// is assigned.
        /// </summary>
        [XmlIgnore]
        private List<Note> _notes;
        [XmlIgnore]
        private List<Parameter> _macros;
        [XmlIgnore]
        private TestItemFailureBehavior _failureBehavior;
        /// <summary>
        /// Reference value for ShouldSerializeFailureBehavior. Because the constructor starts
        /// _failureBehavior from this value, a file without a failureBehavior attribute loads as
        /// NextTest.
        /// </summary>
        private TestItemFailureBehavior _defaultPackageFailureBehaviour = TestItemFailureBehavior.NextTest; //default value.


        #region ShouldSerialize
        /// <summary>
        /// XmlSerializer calls ShouldSerialize&lt;Property&gt; methods by name. Each one below
        /// returning false leaves its element out of the output, so a new, empty Package is written
        /// as a bare Package element.
        /// </summary>
        public bool ShouldSerializePackageParameters()
        {
            return _parameters != null && _parameters.Count > 0;
        }

        public bool ShouldSerializeMacros()
        {
            return _macros != null && _macros.Count > 0;
        }

        /// <summary>
        /// Writes the failureBehavior attribute only when it differs from NextTest. Renaming either
        /// this method or the property it pairs with would make the attribute always be written.
        /// </summary>
        public bool ShouldSerializeFailureBehavior()
        {
            return !_failureBehavior.Equals(_defaultPackageFailureBehaviour);
        }

        public bool ShouldSerializeTestCases()
        {
            return _testCases != null && _testCases.Count > 0;
        }

        #endregion

        #region Serialize

        /// <summary>
        /// Written under the GlobalParameters element even though the property is named Macros. The
        /// Check methods query the XML path /Package/GlobalParameters/GlobalParameter, so the two
        /// names must stay in step.
        /// </summary>
        [XmlArray("GlobalParameters")]
        [XmlArrayItem("GlobalParameter")]
        public List<Parameter> Macros
        {
            get { return _macros; }
            // The setter copies the incoming list, so later changes to the caller's list are not
            // seen here. Assigning null throws ArgumentNullException from the List constructor.
            set { _macros = new List<Parameter>(value); }
        }

        [XmlArray("PackageParameters")]
        [XmlArrayItem("Parameter")]
        public List<Parameter> PackageParameters
        {
            get { return _parameters; }
            set { _parameters = new List<Parameter>(value); }
        }

        [XmlArray("NotesToUser")]
        [XmlArrayItem("Note")]
        public List<Note> NotesToUser
        {
            get { return _notes; }
            set { _notes = new List<Note>(value); }
        }


        /// <summary>
        /// Stored as an XML attribute on the Package element rather than as a child element.
        /// </summary>
        [XmlAttribute("failureBehavior")]
        public TestItemFailureBehavior FailureBehavior
        {
            get { return _failureBehavior; }
            set { _failureBehavior = value; }
        }

        [XmlArray("Testcases")]
        [XmlArrayItem("Testcase")]
        public List<TestCase> TestCases
        {
            get { return _testCases; }
            set { _testCases = new List<TestCase>(value); }
        }
        #endregion
    }

    /// <summary>
    /// One note shown to the user, stored as value and description attributes of a Note element
    /// under NotesToUser.
    /// </summary>
    public class Note
    {
        [XmlAttribute("value")]
        public string Value { get; set; }

        [XmlAttribute("description")]
        public string Description { get; set; }
    }

    /// <summary>
    /// Owns the current in-memory Package and offers file, validation and folder-lookup operations.
    /// The static helpers LoadPackage and SavePackage work on any Package, not only the one held
    /// here.
    /// </summary>
    public class PackagesManager
    {
        #region Fields
        private static PackagesManager _singleton;
        Package _package;

        private static object _lock = new object();
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(PackagesManager));

        #endregion

        #region Singleton
        /// <summary>
        /// Double-checked locking. The outer null test skips the lock once the instance exists, and
        /// the inner test stops two threads that both saw null from each creating an instance.
        /// </summary>
        public static PackagesManager Instance
        {
            get
            {

                if (_singleton == null)
                {
                    lock (_lock)
                    {
                        if (_singleton == null)
                            _singleton = new PackagesManager();
                    }
                }
                return _singleton;
            }
        }

        private PackagesManager()
        {

        }

        #endregion

        /// <summary>
        /// Null until Load, CreatePackage or Clear runs, and null again after Dispose or after a
        /// failed Load.
        /// </summary>
        public Package Package
        {
            get { return _package; }
        }

        /// <summary>
        /// Deserializes fileName into pkg. When Load passes its field as the out argument, every
        /// assignment here writes straight to that field, so a failed load leaves the current
        /// package null instead of keeping the previous one.
        /// </summary>
        private static void LoadPackage(string fileName, out Package pkg)
        {
            if (_debugLog.IsInfoEnabled)
                _debugLog.InfoFormat("Trying to load Package File: {0}", fileName);

            // A missing file is reported as FileNotFoundException before any reader is opened.
            if (!File.Exists(fileName))
            {
                if (_debugLog.IsErrorEnabled)
                    _debugLog.Error("Package file does not exists");
                pkg = null;
                throw new FileNotFoundException("Could not find package file", fileName);
            }
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Package));
                // Placeholder so that pkg is assigned; it is replaced by the deserialized object
                // on success or set to null on failure.
                pkg = new Package();

                using (TextReader reader = new StreamReader(fileName))
                {
                    try
                    {
                        _debugLog.Debug("Trying to Deserialize Package");
                        using (var textReader = reader)
                        {
                            // With no resolver, the reader does not fetch external entities or
                            // DTDs named in the package file.
                            var xmlReaderSettings = new System.Xml.XmlReaderSettings() { XmlResolver = null };
                            using (var xmlReader = System.Xml.XmlReader.Create(textReader, xmlReaderSettings))
                            {
                                pkg = (Package)serializer.Deserialize(xmlReader);
                            }
                        }
                        _debugLog.Debug("Deserialize Package is done successful");
                    }
                    catch (Exception ex)
                    {
                        _debugLog.ErrorFormat("Loading Pacakged Fail: Message={0},Source={1}",ex.Message , ex.Source );
                        throw;
                    }
                }
            }
            catch (Exception)
            {
                // Reached for both deserialization and I/O failures; the exception is rethrown
                // after pkg is cleared, so callers still see the original error.
                pkg = null;
                throw;
            }
        }

        /// <summary>
        /// Serializes pkg to fileName. When the file exists and overwrite is false it throws
        /// FileNotFoundException instead of writing; the assignment to pkg before that throw
        /// changes only the local parameter.
        /// </summary>
        private static void SavePackage(string fileName, bool overwrite, Package pkg)
        {
            if (_debugLog.IsInfoEnabled)
                _debugLog.InfoFormat("Trying to save Package File: {0}", fileName);

            if (File.Exists(fileName) && !overwrite)
            {
                if (_debugLog.IsErrorEnabled)
                    _debugLog.Error("Package file exists");
                pkg = null;
                throw new FileNotFoundException("Could not overwrite package file", fileName);
            }
            XmlSerializer serializer = new XmlSerializer(typeof(Package));


            // StreamWriter creates the file or truncates an existing one before any XML is
            // written, so a serialization failure can leave a partly written file.
            using (TextWriter writer = new StreamWriter(fileName))
            {
                try
                {
                    if (_debugLog.IsDebugEnabled)
                        _debugLog.Debug("Trying to Serialize Package");

                    // A null pkg passed here comes from a Save call made before any package was
                    // created or loaded.
                    serializer.Serialize(writer, pkg);

                    if (_debugLog.IsDebugEnabled)
                        _debugLog.Debug("Serialize Package is done successful");
                }
                catch (Exception ex)
                {
                    if (_debugLog.IsErrorEnabled)
                        _debugLog.ErrorFormat("Saving Pacakged Fail: Message={0},Source={1}", ex.Message, ex.Source);
                    throw;
                }
                finally
                {
                    // Runs even when serialization fails, and applies the file's current access
                    // rules again right after it is written.
                    // The rules are re-applied on Windows only; Mono has no file access rules.
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        File.SetAccessControl(fileName, new System.Security.AccessControl.FileSecurity(fileName, System.Security.AccessControl.AccessControlSections.Access));
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Appends an OS folder name taken from the system's OS type, for example path "C:\Pkgs"
        /// with a Windows system gives "C:\Pkgs\Windows". Any OS type other than Windows or Android
        /// throws.
        /// </summary>
        private string CalculatePlatformOsType(string path, ConfigCore.DataStructure.Entiteis.SystemEntity entity)
        {
            string osType = string.Empty;
            switch (entity.SystemBlock.OsData.OsType)
            {
                case OsInfo.OSType.Windows:
                    osType = "Windows";
                    break;
                case OsInfo.OSType.Android:
                    osType = "Android";
                    break;
                default:
                    throw new Exception("Unknown OS Type " + entity.SystemBlock.OsData.OsType.ToString());
            }
            return System.IO.Path.Combine(path, osType);
        }

        /// <summary>
        /// Picks the SKU of the platform whose ID equals the name of the platformSize enum value,
        /// and throws when no SKU matches.
        /// </summary>
        private SKU CalculatePlatformSku(string folderPath, SupportedPlatform currentPlatform, PlatformSize platformSize)
        {
            // Comparison is exact and case-sensitive, so an SKU ID must be spelled exactly as the
            // enum member.
            SKU sku = currentPlatform.SKUs.FirstOrDefault((s) => s.ID.Equals(platformSize.ToString()));

            if (sku == null)
            {
                throw new Exception("Unknown Sku " + platformSize.ToString());
            }

            return sku;
        }

        /// <summary>
        /// Resolves the platform type first (which resolves the SKU), then picks that type's
        /// network entry whose Type equals the name of the system's supported network interface.
        /// Lookup failures at any level throw.
        /// </summary>
        private NetworkInterfaceDefinition CalculateSupportedNetwrokInterfaces(string path, SupportedPlatform currentPlatform, ConfigCore.DataStructure.Entiteis.SystemEntity SelectedSUT, PlatformSize platformSize)
        {
            NetworkInterfaceDefinition networkInterfaceDefinition = CalculatePlatformType(path, currentPlatform, SelectedSUT, platformSize).Networks.FirstOrDefault((x) => x.Type.Equals(SelectedSUT.SystemBlock.NetworkSkuData.SupportedNetworkInterface.ToString()));

            if (networkInterfaceDefinition == null)
            {
                throw new Exception("Unknown Network Interface");
            }

            return networkInterfaceDefinition;
        }

        /// <summary>
        /// Finds the platform type definition inside the matching SKU for the selected system, and
        /// throws when none matches.
        /// </summary>
        private PlatformTypeDefinition CalculatePlatformType(string folderPath, SupportedPlatform currentPlatform, ConfigCore.DataStructure.Entiteis.SystemEntity SelectedSUT, PlatformSize platformSize)
        {
            // A definition matches when its APSPlatformType equals the system's platform type name
            // and either its Title equals the system's platform type name, or the system has no
            // type name and the Title is the name of PlatformType.Unknown.
            PlatformTypeDefinition platformTypeDefinition = CalculatePlatformSku(folderPath, currentPlatform, platformSize).PlatformTypes.FirstOrDefault((x) => x.APSPlatformType.Equals(SelectedSUT.SystemBlock.PlatformData.PlatformType.ToString())
                && (x.Title.Equals(SelectedSUT.SystemBlock.PlatformData.PlatformTypeName) ||
                (x.Title == PowerDataStructure.PlatformType.Unknown.ToString() && SelectedSUT.SystemBlock.PlatformData.PlatformTypeName == null)));

            if (platformTypeDefinition == null)
            {
                throw new Exception("Unknown PlatForm Type");
            }

            return platformTypeDefinition;
        }

        /// <summary>
        /// Descends from dir/folderName into the first subdirectory reported at each level until a
        /// folder has no subdirectories, and returns that folder. When dir/folderName does not
        /// exist it returns dir unchanged.
        /// </summary>
        private string GetInnerMostDirectory(string dir, string folderName)
        {
            string newDir = Path.Combine(dir, folderName);
            if (Directory.Exists(newDir))
            {
                while (Directory.GetDirectories(newDir).Length != 0)
                {
                    // GetDirectories is called twice per step and its ordering comes from the file
                    // system, so which branch is followed depends on the order it returns entries
                    // in.
                    newDir = Path.Combine(newDir, Directory.GetDirectories(newDir)[0]);
                }
                return newDir;
            }
            else
            {
                return dir;
            }
        }

        /// <summary>
        /// Replaces the current package. On any failure the exception propagates and Package
        /// becomes null.
        /// </summary>
        public void Load(string filename)
        {
            LoadPackage(filename, out _package);
        }

        public void CreatePackage()
        {
            _package = new Package();
        }

        /// <summary>
        /// Returns true only when the file deserializes; a missing or malformed file throws instead
        /// of returning false, so callers must catch to treat it as invalid.
        /// </summary>
        public static bool IsValid(string filename)
        {
            Package pkg;
            LoadPackage(filename, out pkg);
            return true;
        }

        public void Save(string filename, bool overwrite)
        {
            SavePackage(filename, overwrite, _package);
        }

        public void Save(string filename, bool overwrite, Package pkg)
        {
            SavePackage(filename, overwrite, pkg);
        }

        /// <summary>
        /// Same effect as CreatePackage: replaces the current package with an empty one.
        /// </summary>
        public void Clear()
        {
            _package = new Package();
        }

        /// <summary>
        /// Only drops the reference to the current package; it does not reset the singleton, which
        /// stays usable after a later Load or CreatePackage.
        /// </summary>
        public void Dispose()
        {
            _package = null;
        }

        /// <summary>
        /// Re-reads the file at packagePath rather than using the in-memory package. Returns false
        /// at the first test block parameter or package parameter whose "$(" reference does not
        /// name a global parameter; a file with no such references returns true.
        /// </summary>
        public bool CheckPackageParameters(string packagePath)
        {
            bool bRet = true;
            System.Xml.XmlDocument loaded = new System.Xml.XmlDocument() { XmlResolver = null };
            using (var textReader = new System.IO.StreamReader(packagePath))
            {
                var xmlReaderSettings = new System.Xml.XmlReaderSettings() { XmlResolver = null };
                using (var xmlReader = System.Xml.XmlReader.Create(textReader, xmlReaderSettings))
                {
                    loaded.Load(xmlReader);
                }
            }
            // The paths are case-sensitive and must match the element names set by the XmlArray
            // and XmlArrayItem attributes on Package.
            System.Xml.XmlNodeList xnlTestCases = loaded.SelectNodes("/Package/Testcases/Testcase/Testblocks/Testblock/Parameters/Parameter");
            System.Xml.XmlNodeList xnlMacros = loaded.SelectNodes("/Package/GlobalParameters/GlobalParameter");
            System.Xml.XmlNodeList xnlPackageParameters = loaded.SelectNodes("/Package/PackageParameters/Parameter");


            List<string> macroNameList = new List<string>();
            foreach (System.Xml.XmlNode xn in xnlMacros)
            {
                // Names are lowercased here because CheckExistance lowercases the parsed reference
                // before comparing, which makes the match case-insensitive.
                macroNameList.Add(xn.Attributes.GetNamedItem("name").Value.ToLower());
            }

            foreach (System.Xml.XmlNode xn in xnlTestCases)
            {
                // Test block parameters are checked before package parameters, and checking stops
                // at the first failure.
                bRet = CheckExistance(xn, macroNameList);
                if (bRet == false)
                    return bRet;
            }

            foreach (System.Xml.XmlNode xn in xnlPackageParameters)
            {
                bRet = CheckExistance(xn, macroNameList);
                if (bRet == false)
                    return bRet;
            }
            return bRet;
        }

        /// <summary>
        /// Returns true for any value that does not begin with "$(", so literal values always pass.
        /// For a reference, the parsed name is lowercased and must appear in globalParameters,
        /// which the callers fill with lowercased names.
        /// </summary>
        private bool CheckExistance(System.Xml.XmlNode xn, List<string> globalParameters)
        {
            string xmlValue = xn.Attributes.GetNamedItem("value").Value;
            if (xmlValue.StartsWith("$("))
            {
                xmlValue = TestStepCommunicator.Me.ParsePakageParameterValue(xmlValue);
                xmlValue = xmlValue.ToLower();
                if (globalParameters.Contains(xmlValue) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Re-reads the file and returns true as soon as any test block parameter or package
        /// parameter value references parameterName, compared without regard to case. Global
        /// parameters themselves are not scanned.
        /// </summary>
        public bool CheckIfPackageParameterUsed(string packagePath, string parameterName)
        {
            bool bRet = false;
            System.Xml.XmlDocument loaded = new System.Xml.XmlDocument() { XmlResolver = null };
            using (var textReader = new System.IO.StreamReader(packagePath))
            {
                var xmlReaderSettings = new System.Xml.XmlReaderSettings() { XmlResolver = null };
                using (var xmlReader = System.Xml.XmlReader.Create(textReader, xmlReaderSettings))
                {
                    loaded.Load(xmlReader);
                }
            }
            System.Xml.XmlNodeList xnlTestCases = loaded.SelectNodes("/Package/Testcases/Testcase/Testblocks/Testblock/Parameters/Parameter");
            System.Xml.XmlNodeList xnlPackageParameters = loaded.SelectNodes("/Package/PackageParameters/Parameter");


            List<string> parameters = new List<string>();
            // A one-item list is built so the shared CheckIfExist helper can be reused for a
            // single name.
            parameters.Add(parameterName.ToLower());

            foreach (System.Xml.XmlNode xn in xnlTestCases)
            {
                bRet = CheckIfExist(xn, parameters);
                if (bRet == true)
                    return bRet;
            }

            foreach (System.Xml.XmlNode xn in xnlPackageParameters)
            {
                bRet = CheckIfExist(xn, parameters);
                if (bRet == true)
                    return bRet;
            }
            return bRet;
        }

        /// <summary>
        /// Returns an empty string when parameterName is not referenced. Otherwise it returns a
        /// message naming the first use found, looking in test block parameters before package
        /// parameters.
        /// </summary>
        public string CheckWherePkgParamUsed(string packagePath, string parameterName)
        {
            string errorMessage = "";
            System.Xml.XmlDocument loaded = new System.Xml.XmlDocument() { XmlResolver = null };
            using (var textReader = new System.IO.StreamReader(packagePath))
            {
                var xmlReaderSettings = new System.Xml.XmlReaderSettings() { XmlResolver = null };
                using (var xmlReader = System.Xml.XmlReader.Create(textReader, xmlReaderSettings))
                {
                    loaded.Load(xmlReader);
                }
            }
            System.Xml.XmlNodeList xnlTestCases = loaded.SelectNodes("/Package/Testcases/Testcase/Testblocks/Testblock/Parameters/Parameter");
            System.Xml.XmlNodeList xnlPackageParameters = loaded.SelectNodes("/Package/PackageParameters/Parameter");


            List<string> parameters = new List<string>();
            parameters.Add(parameterName.ToLower());

            foreach (System.Xml.XmlNode xn in xnlTestCases)
            {
                if (CheckIfExist(xn, parameters))
                {

                    string paramName = xn.Attributes.GetNamedItem("name").InnerText;
                    // Two ParentNode steps go from Parameter through Parameters to Testblock,
                    // whose name attribute is the test step name.
                    string testStepName = xn.ParentNode.ParentNode.Attributes.GetNamedItem("name").InnerText;
                    // Four steps reach the enclosing Testcase through Parameters, Testblock and
                    // Testblocks, matching the XPath used above.
                    string testName = xn.ParentNode.ParentNode.ParentNode.ParentNode.Attributes.GetNamedItem("name").InnerText;
                    errorMessage = $"You Can't delete this parameter. It's used by Test Name: {testName}, Test Step: {testStepName}, Parameter: {paramName}.";
                    return errorMessage;
                }
            }

            foreach (System.Xml.XmlNode xn in xnlPackageParameters)
            {
                if (CheckIfExist(xn, parameters))
                {
                    errorMessage = $"You Can't delete this parameter. It's used in this package.";
                    return errorMessage;
                }
            }
            return errorMessage;
        }
        /// <summary>
        /// The inverse test of CheckExistance: true only when the value references one of the given
        /// names. The parsed name is lowercased before the comparison, so the names are passed in
        /// lowercased.
        /// </summary>
        private bool CheckIfExist(System.Xml.XmlNode xn, List<string> globalParameters)
        {
            string xmlValue = xn.Attributes.GetNamedItem("value").Value;
            if (xmlValue.StartsWith("$("))
            {
                xmlValue = TestStepCommunicator.Me.ParsePakageParameterValue(xmlValue);
                xmlValue = xmlValue.ToLower();
                if (globalParameters.Contains(xmlValue) == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the same reference check as CheckPackageParameters, but on an in-memory package, so
        /// unsaved edits are checked. Returns an empty string when all references resolve,
        /// otherwise a message about the first bad parameter.
        /// </summary>
        public string CheckIfTestBlockPackageParametersIsValid(Package pkg)
        {
            string errorMessage = String.Empty;
            System.Xml.XmlDocument loaded = new System.Xml.XmlDocument() { XmlResolver = null };
            // Serializing first lets the same XPath queries run against the package in the form it
            // would be saved in.
            System.Xml.XmlDocument pkgXml = PackageToXmlDocument(pkg);
            System.Xml.XmlNodeList xnlTestCases = pkgXml.SelectNodes("/Package/Testcases/Testcase/Testblocks/Testblock/Parameters/Parameter");
            System.Xml.XmlNodeList xnlMacros = pkgXml.SelectNodes("/Package/GlobalParameters/GlobalParameter");
            System.Xml.XmlNodeList xnlPackageParameters = pkgXml.SelectNodes("/Package/PackageParameters/Parameter");


            List<string> macroNameList = new List<string>();
            foreach (System.Xml.XmlNode xn in xnlMacros)
            {
                macroNameList.Add(xn.Attributes.GetNamedItem("name").Value.ToLower());
            }

            foreach (System.Xml.XmlNode xn in xnlTestCases)
            {
                if (CheckExistance(xn, macroNameList) == false)
                {
                    string parameterName = xn.Attributes.GetNamedItem("name").InnerText;
                    string parameterValue = xn.Attributes.GetNamedItem("value").InnerText;
                    string testStepName = xn.ParentNode.ParentNode.Attributes.GetNamedItem("name").InnerText;
                    string testName = xn.ParentNode.ParentNode.ParentNode.ParentNode.Attributes.GetNamedItem("name").InnerText;
                    // Parsed again here only to name the missing global parameter in the message.
                    string testBlockPackageParameter = TestStepCommunicator.Me.ParsePakageParameterValue(parameterValue);

                    errorMessage = "You can't save this package." + Environment.NewLine +
                                    $"The test step {testStepName} in {testName} has an invaild parmeter value ({parameterName}, {parameterValue})" + Environment.NewLine +
                                    $"{testBlockPackageParameter} doesn't exist in package parameters.";
                    return errorMessage;
                }
            }

            // Package parameters are reported with their own name only, since they sit directly
            // under PackageParameters and have no test or step around them.
            foreach (System.Xml.XmlNode xn in xnlPackageParameters)
            {
                if (CheckExistance(xn, macroNameList) == false)
                {
                    string parameterName = xn.Attributes.GetNamedItem("name").InnerText;
                    errorMessage = $"You can't save this package. {parameterName} doesn exist in package parameters.";
                    return errorMessage;
                }
            }
            return errorMessage;
        }

        /// <summary>
        /// Serializes pkg into memory and loads the result into an XmlDocument, without touching
        /// the file system.
        /// </summary>
        public System.Xml.XmlDocument PackageToXmlDocument(Package pkg)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Package));
            System.Xml.XmlDocument doc = null;
            using (var stream = new System.IO.MemoryStream())
            {
                serializer.Serialize(stream, pkg);
                // The serializer leaves the stream positioned at its end, so it must be rewound
                // before the reader can see any content.
                stream.Position = 0;
                // Whitespace is dropped so that the indentation written by the serializer does not
                // become text nodes in the document.
                var xmlReaderSettings = new System.Xml.XmlReaderSettings() { IgnoreWhitespace = true, XmlResolver = null };
                using (var xmlReader = System.Xml.XmlReader.Create(stream, xmlReaderSettings))
                {
                    doc = new System.Xml.XmlDocument() { XmlResolver = null };
                    doc.Load(xmlReader);
                }
            }
            return doc;
        }

        /// <summary>
        /// Checks every test block parameter containing "!GetValue(". Each one must name a test
        /// block that appears earlier in the list, so a reference to the same or a later block
        /// fails. Returns an empty string when all pass, otherwise a message for the first failure;
        /// a null list throws ArgumentNullException.
        /// </summary>
        public string CheckIfTestBlockStepCommunicationIsValid(List<TestBlock> testBlocks, string testName)
        {
            if (testBlocks == null)
            {
                throw new ArgumentNullException("testBlocks");
            }

            const string communicationSymbol = "!GetValue(";
            string errorMessage = string.Empty;

            for (int testBlockIndex = 0; testBlockIndex < testBlocks.Count; testBlockIndex++)
            {
                TestBlock testBlock = testBlocks.ElementAt(testBlockIndex);
                // Contains is used here, so the symbol may appear anywhere in a value, while the
                // Substring below assumes it comes first.
                var currentParameters = testBlock.Parameters.Where((parameter) => parameter.Value.Contains(communicationSymbol));
                if (currentParameters.Any())
                {
                    for (int paramIndex = 0; paramIndex < currentParameters.Count(); paramIndex++)
                    {
                        Parameter parameter = currentParameters.ElementAt(paramIndex);
                        string paramValue = parameter.Value;
                        // Drops the 10-character "!GetValue(" prefix and the last two characters,
                        // then splits the remainder on commas. The first piece is the referenced
                        // test block name, and a third piece, when present, is read as a number.
                        string[] pramValueList = paramValue.Substring(10, paramValue.Length - 12).Split(',');
                        // Counts only blocks before the current index; for the block at index 0
                        // the range is empty, so any reference there fails.
                        int targetTestBlockCount = testBlocks.GetRange(0, testBlockIndex).Where((r) => r.Name.Equals(pramValueList[0])).Count();
                        // With exactly three pieces the third is parsed as an int, and a
                        // non-numeric value throws FormatException. With any other count the
                        // required number is 0.
                        int un_int = pramValueList.Length == 3 ? int.Parse(pramValueList[2]) : 0;
                        // Requires at least one earlier block with that name, and at least un_int
                        // of them. For example, with "2" as the third piece and only one earlier
                        // block of that name, 1 < 2 and the check fails.
                        if (targetTestBlockCount <= 0 || targetTestBlockCount < un_int)
                        {
                            errorMessage = "You can't save this package." + Environment.NewLine +
                                                $"The test step {testBlock.Name} with index {testBlockIndex + 1} in {testName} has an invaild parmeter value ({parameter.Name}, {parameter.Value})" + Environment.NewLine +
                                                $"No Test Step with name {pramValueList[0]} and order {un_int} exists in {testName}.";
                            return errorMessage;
                        }
                    }
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Returns an empty string when rootPackagesFolder does not exist. Otherwise it returns the
        /// root for a null system, root\RealSense for a SimpleEntity, and for any other system the
        /// root extended segment by segment from the matching platform's PackageDirectoryFormat.
        /// The resulting folder is not checked for existence.
        /// </summary>
        public string GetSelectSUTPackagesFolderPath(string rootPackagesFolder, ConfigCore.DataStructure.Entiteis.SystemEntity selectedSUT, PlatformVersion platformVersion, PlatformSize platformSize)
        {
            string selectSUTPakcagesFolders = string.Empty;

            if (Directory.Exists(rootPackagesFolder))
            {
                if (selectedSUT != null && !(selectedSUT is ConfigCore.DataStructure.Entiteis.SimpleEntity))
                {
                    SupportedPlatform currentPlatform;

                    #region Kabylake -Lootus Check
                    // A platform definition matches when its APSPlatformVersion contains the name
                    // of the system's platform value, and no match throws.
                    var platfomrDefs = SupportedPlatformsConfigurations.Instance.SupportedPlatforms
                                         .Where((s) => s.APSPlatformVersion.Contains(selectedSUT.SystemBlock.PlatformData.Platform.ToString()));
                    if (platfomrDefs == null || !platfomrDefs.Any())
                    {
                        throw new Exception("Unknown Platform " + selectedSUT.SystemBlock.PlatformData.Platform.ToString());
                    }

                    currentPlatform = new SupportedPlatform();
                    // When several definitions match, the first one whose Title contains the
                    // system's platform name is chosen; with a single match it is used directly.
                    if (platfomrDefs.Count() > 1)
                    {
                        currentPlatform = platfomrDefs.Where((p) => p.Title.Contains(selectedSUT.SystemBlock.PlatformData.PlatformName))
                                                      .FirstOrDefault();
                    }
                    else
                    {
                        currentPlatform = platfomrDefs.FirstOrDefault();
                    }

                    #endregion

                    selectSUTPakcagesFolders = rootPackagesFolder;

                    // The format is split on the current platform's directory separator, so on
                    // Windows a format such as "PackageDir\SOC\OS" is read as three segments. Each
                    // segment must be the exact name of a PackageDirectoryFormatItems member.
                    string[] paths = currentPlatform.PackageDirectoryFormat.Split(Path.DirectorySeparatorChar);
                    foreach (var path in paths)
                    {
                        // Enum.Parse throws ArgumentException for an unknown segment name.
                        // Segments are applied in order, so with the format above and a Windows
                        // system the result is root\RootPackagesDir\Soc\Windows.
                        switch ((PackageDirectoryFormatItems)Enum.Parse(typeof(PackageDirectoryFormatItems), path))
                        {
                            case PackageDirectoryFormatItems.SOC:
                                string GetSocDir;
                                GetSocDir = currentPlatform.Soc;
                                selectSUTPakcagesFolders = Path.Combine(selectSUTPakcagesFolders, GetSocDir);
                                break;
                            case PackageDirectoryFormatItems.PackageDir:
                                string GetPackageDirectory;
                                GetPackageDirectory = currentPlatform.RootPackagesDir;
                                selectSUTPakcagesFolders = Path.Combine(selectSUTPakcagesFolders, GetPackageDirectory);
                                break;
                            case PackageDirectoryFormatItems.OS:
                                selectSUTPakcagesFolders = CalculatePlatformOsType(selectSUTPakcagesFolders, selectedSUT);
                                break;
                            case PackageDirectoryFormatItems.PlatformSku:
                                var platformSku = CalculatePlatformSku(selectSUTPakcagesFolders, currentPlatform, platformSize);
                                // An SKU, platform type or network entry with an empty
                                // PackageFolder adds no folder level: continue moves on to the
                                // next format segment. The lookup still runs, so a missing
                                // definition throws.
                                if (string.IsNullOrEmpty(platformSku.PackageFolder))
                                    continue;
                                selectSUTPakcagesFolders = Path.Combine(selectSUTPakcagesFolders, platformSku.PackageFolder);
                                break;
                            case PackageDirectoryFormatItems.PlatformType:
                                var platformType = CalculatePlatformType(selectSUTPakcagesFolders, currentPlatform, selectedSUT, platformSize);
                                if (string.IsNullOrEmpty(platformType.PackageFolder))
                                    continue;
                                selectSUTPakcagesFolders = Path.Combine(selectSUTPakcagesFolders, platformType.PackageFolder);
                                break;
                            case PackageDirectoryFormatItems.NetworkInterface:
                                var networkInterface = CalculateSupportedNetwrokInterfaces(selectSUTPakcagesFolders, currentPlatform, selectedSUT, platformSize);
                                if (string.IsNullOrEmpty(networkInterface.PackageFolder))
                                    continue;
                                selectSUTPakcagesFolders = Path.Combine(selectSUTPakcagesFolders, networkInterface.PackageFolder);
                                break;
                        }
                    }
                }
                else if (selectedSUT == null)
                {
                    // Without a selected system the root folder itself is the packages folder.
                    selectSUTPakcagesFolders = rootPackagesFolder;
                }
                else
                {
                    //simple entity
                    selectSUTPakcagesFolders = Path.Combine(rootPackagesFolder, "RealSense");
                }
            }

            // An empty result means only that the root folder was missing; every other lookup
            // failure is thrown as an exception.
            return selectSUTPakcagesFolders;
        }
    }
}

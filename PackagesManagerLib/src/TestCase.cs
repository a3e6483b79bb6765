/*
 * Maps one test case element for XmlSerializer, in the same pattern as TestBlock: fields behind
 * attribute-mapped properties, plus ShouldSerialize* methods that drop values equal to the
 * defaults. A test case holds its own Parameters and an ordered Testblocks array of TestBlock
 * children, each of which serializes itself. Prerequisites is again split from the raw
 * comma-separated attribute. TestType, declared after the class, names the package phases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PackagesManagerLib
{
    public class TestCase
    {
        [XmlIgnore]
        private bool _fullyManual;

        [XmlIgnore]
        private TestItemFailureBehavior _failureBehavior;
        [XmlIgnore]
        private string _description;

        private TestItemFailureBehavior _defaultTestFailureBehaviour = TestItemFailureBehavior.Default;

        /// <summary>
        /// Starts at 0. ShouldSerializeLoop writes it only when it is above 1, so both 0 and 1 are
        /// left out and read back as 0.
        /// </summary>
        [XmlIgnore]
        private uint _loop;

        [XmlIgnore]
        private string _name;

        [XmlIgnore]
        private string _condition;

        [XmlIgnore]
        private List<Parameter> _parameters;

        [XmlIgnore]
        private List<TestBlock> _testBlocks;

        [XmlIgnore]
        private bool _runTest;

        [XmlIgnore]
        private bool _isValid;

        [XmlIgnore]
        private bool _useWirelessAddress;

        #region Property
        [XmlAttribute("name")]
        public string Name { get => _name; set => _name = value; }
        [XmlAttribute("description")]
        public string Description { get => _description; set => _description = value; }
        [XmlAttribute("loops")]
        public uint Loop { get => _loop; set => _loop = value; }
        [XmlAttribute("condition")]
        public string Condition { get => _condition; set => _condition = value; }
        [XmlAttribute("failureBehavior")]
        public TestItemFailureBehavior FailureBehavior { get => _failureBehavior; set => _failureBehavior = value; }
        [XmlAttribute("fullyManual")]
        public bool FullyManual { get => _fullyManual; set => _fullyManual = value; }
        [XmlAttribute("useWirelessAddress")]
        public bool UseWirelessAddress { get => _useWirelessAddress; set => _useWirelessAddress = value; }

        [XmlAttribute("runTest")]
        public bool RunTest { get => _runTest; set => _runTest = value; }

        [XmlArray("Parameters")]
        [XmlArrayItem("Parameter")]
        public List<Parameter> Parameters { get => _parameters; set => _parameters = new List<Parameter>(value); }


        [XmlArray("Testblocks")]
        [XmlArrayItem("Testblock")]
        public List<TestBlock> TestBlocks { get => _testBlocks; set => _testBlocks = new List<TestBlock>(value); }

        /// <summary>
        /// XmlIgnore makes the serializer skip this property, so isValid is never read or written
        /// despite the attribute name.
        /// </summary>
        [XmlIgnore]
        [XmlAttribute("isValid")]
        public bool IsValid { get => _isValid; set => _isValid = value; }

        [XmlAttribute("prerequisites")]
        public string PrerequisitesRaw { get; set; }

        [XmlIgnore]
        public List<string> Prerequisites => !string.IsNullOrWhiteSpace(PrerequisitesRaw) ? PrerequisitesRaw.Split(',').ToList() : new List<string>();

        #endregion
        /// <summary>
        /// Fields left unset here keep their type defaults: name, description and condition are
        /// null, loop is 0, and isValid and useWirelessAddress are false.
        /// </summary>
        public TestCase()
        {
            _parameters = new List<Parameter>();
            _testBlocks = new List<TestBlock>();
            _failureBehavior = _defaultTestFailureBehaviour;
            _runTest = true;
            _fullyManual = false;
        }

        public bool ShouldSerializeLoop() => _loop > 1;

        public bool ShouldSerializeFullyManual() => _fullyManual;

        public bool ShouldSerializeFailureBehavior() => _failureBehavior != _defaultTestFailureBehaviour;

        public bool ShouldSerializeUseWirelessAddress() => _useWirelessAddress;

        public bool ShouldSerializeRunTest() => !_runTest;

        public bool ShouldSerializeParameters() => _parameters != null && _parameters.Count > 0;

        /// <summary>
        /// Checks the property rather than the field; the result is the same because the getter
        /// returns _testBlocks.
        /// </summary>
        public bool ShouldSerializeTestBlocks() => (TestBlocks != null && TestBlocks.Count > 0);

    }

    /// <summary>
    /// Its members take the values 0, 1 and 2 in the order they are declared.
    /// </summary>
    public enum TestType { PackageInit, PackageTest, PackageCleanup };

}

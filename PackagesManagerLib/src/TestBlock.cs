/*
 * Maps one test block to an XML element for XmlSerializer. Private fields hold the state, and
 * public properties map each one to an attribute or to the Parameters array. The ShouldSerialize*
 * methods let the serializer skip any attribute whose value matches what the constructor sets.
 * Because of this, a block read from XML with attributes missing ends up with the same values it
 * was written from. Prerequisites is worked out from the comma-separated prerequisites attribute
 * and is never stored itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace PackagesManagerLib
{
    public class TestBlock
    {
        [XmlIgnore]
        private TestItemFailureBehavior _failureBehavior;

        [XmlIgnore]
        private bool _mandatory;

        [XmlIgnore]
        private string _description;

        [XmlIgnore]
        private bool _inverted;

        [XmlIgnore]
        private string _name;

        [XmlIgnore]
        private string _condition;

        [XmlIgnore]
        private List<Parameter> _parameters;

        [XmlIgnore]
        private string _testSetPlugin;

        [XmlIgnore]
        private bool _useLocalAgent;

        [XmlIgnore]
        private bool _executeInLocalUserSession;

        [XmlIgnore]
        private StepType _stepType;

        /// <summary>
        /// Serves as both the constructor's starting value and the value
        /// ShouldSerializeFailureBehavior compares against, so changing it changes which behavior
        /// gets left out of the XML.
        /// </summary>
        [XmlIgnore]
        private TestItemFailureBehavior _defaultFailureBehaviourForStep = TestItemFailureBehavior.Default;

        [XmlIgnore]
        private bool _runTest;

        [XmlIgnore]
        private string _subTestName;

        [XmlIgnore]
        private bool _saveAllParametersForNextSteps;

        [XmlIgnore]
        private string _conditionSkipBehavior;

        /// <summary>
        /// Serves as the constructor's starting step type and the value ShouldSerializeTestStepType
        /// compares against.
        /// </summary>
        private StepType _defaultStepType = StepType.TestType;

        // Default is ContinueTest
        private string _defaultConditionStepBehaviour = "ContinueTest";

        /// <summary>
        /// XmlSerializer calls this parameterless constructor before it applies the attributes it
        /// finds. So any attribute missing from the XML keeps the value set here: mandatory and
        /// runTest are true, and subTestName is empty.
        /// </summary>
        public TestBlock()
        {
            _parameters = new List<Parameter>();
            _failureBehavior = _defaultFailureBehaviourForStep;
            _stepType = _defaultStepType;
            _runTest = true;
            _subTestName = "";
            _saveAllParametersForNextSteps = false;
            _conditionSkipBehavior = _defaultConditionStepBehaviour;
            _mandatory = true;
        }

        /// <summary>
        /// Writes the attribute only when it is false, since true is the default; a block with
        /// Mandatory = true gets no mandatory attribute.
        /// </summary>
        public bool ShouldSerializeMandatory() => !_mandatory;

        public bool ShouldSerializeUseLocalAgent() => _useLocalAgent;

        public bool ShouldSerializeExecuteInLocalUserSession() => _executeInLocalUserSession;

        public bool ShouldSerializeInverted() => _inverted;

        /// <summary>
        /// A block set to Default writes no failureBehavior attribute; any other member is written
        /// by name.
        /// </summary>
        public bool ShouldSerializeFailureBehavior() => _failureBehavior != _defaultFailureBehaviourForStep;

        /// <summary>
        /// An empty list is left out. On reading, a missing Parameters element leaves the empty
        /// list the constructor made.
        /// </summary>
        public bool ShouldSerializeParameters() => _parameters != null && _parameters.Count > 0;

        /// <summary>
        /// The method name has to match the property TestStepType, not the XML name stepType, for
        /// XmlSerializer to find it.
        /// </summary>
        public bool ShouldSerializeTestStepType() => _stepType != _defaultStepType;

        public bool ShouldSerializeRunTest() => !_runTest;

        public bool ShouldSerializeSaveAllParametersForNextSteps() => _saveAllParametersForNextSteps;

        /// <summary>
        /// Plain string equality, so "continuetest" is not the default and is written out.
        /// </summary>
        public bool ShouldSerializeConditionSkipBehavior() => _conditionSkipBehavior != _defaultConditionStepBehaviour;

        /// <summary>
        /// A null, empty or whitespace-only name is not written, so it reads back as the
        /// constructor's "".
        /// </summary>
        public bool ShouldSerializeSubTestName() => !string.IsNullOrWhiteSpace(_subTestName);

        #region Properties
        [XmlAttribute("mandatory")]
        public bool Mandatory { get => _mandatory; set => _mandatory = value; }

        [XmlAttribute("useLocalAgent")]
        public bool UseLocalAgent { get => _useLocalAgent; set => _useLocalAgent = value; }

        [XmlAttribute("executeInLocalUserSession")]
        public bool ExecuteInLocalUserSession { get => _executeInLocalUserSession; set => _executeInLocalUserSession = value; }

        [XmlAttribute("inverted")]
        public bool Inverted { get => _inverted; set => _inverted = value; }

        [XmlAttribute("name")]
        public string Name { get => _name; set => _name = value; }

        [XmlAttribute("plugin")]
        public string TestSetPlugin { get => _testSetPlugin; set => _testSetPlugin = value; }

        [XmlAttribute("description")]
        public string Description { get => _description; set => _description = value; }

        [XmlAttribute("failureBehavior")]
        public TestItemFailureBehavior FailureBehavior{ get => _failureBehavior; set => _failureBehavior = value; }

        [XmlAttribute("condition")]
        public string Condition { get => _condition; set => _condition = value; }

        [XmlArray("Parameters")]
        [XmlArrayItem("Parameter")]
        public List<Parameter> Parameters { get => _parameters; set => _parameters = new List<Parameter>(value); }

        [XmlAttribute("stepType")]
        public StepType TestStepType { get => _stepType; set => _stepType = value; }

        [XmlAttribute("runTest")]
        public bool RunTest { get => _runTest; set => _runTest = value; }

        [XmlAttribute("subTestName")]
        public string SubTestName { get => _subTestName; set => _subTestName = value; }

        [XmlAttribute("saveAllParametersForNextSteps")]
        public bool SaveAllParametersForNextSteps { get => _saveAllParametersForNextSteps; set => _saveAllParametersForNextSteps = value; }

        [XmlAttribute("conditionSkipBehavior")]
        public string ConditionSkipBehavior { get => _conditionSkipBehavior; set => _conditionSkipBehavior = value; }

        [XmlAttribute("prerequisites")]
        public string PrerequisitesRaw { get; set; }

        [XmlIgnore]
        public List<string> Prerequisites => !string.IsNullOrWhiteSpace(PrerequisitesRaw) ? PrerequisitesRaw.Split(',').ToList() : new List<string>();
        #endregion
    }
}

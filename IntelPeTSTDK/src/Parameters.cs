using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Utils;
using GlobalParameter = Utils.GlobalParameter;

namespace Intel.PeTS.TDK
{
    #region ParameterInfo Class

    [DataContract]
    public class ParameterInfo
    {       
        /// <summary>
        /// Shared by every ParameterInfo and by every thread; nothing in this class sets or reads
        /// it apart from the property below.
        /// </summary>
        private static Dictionary<string, GlobalParameter.ParameterValueTypes> _testBlockParameterType;

        public ParameterInfo()
        {
            // Every new entry starts unchanged; only an overwrite of an existing entry through
            // Parameters.SetParameter flips this to true.
            Changed = false;
        }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string ValueType { get; set; }

        [DataMember]
        public bool Changed { get; set; }

        [DataMember]
        public bool ValueSerialized { get; set; }

        [DataMember]
        public GlobalParameter.ParameterValueTypes ParameterType { get; set; }

        public static Dictionary<string, GlobalParameter.ParameterValueTypes> TestblockParameterType
        {
            get
            {
                return _testBlockParameterType;
            }
            set
            {
                _testBlockParameterType = value;
            }
        }

        /// <summary>
        /// Rebuilds the object from the XML held in Value, using the type named by ValueType.
        /// Type.GetType returns null for an unknown or unloaded type name, and the XmlSerializer
        /// constructor then throws.
        /// </summary>
        public object ToSerializedObject()
        {
            object result = null;

            XmlSerializer ser = new XmlSerializer(Type.GetType(ValueType));

            using (var stringReader = new StringReader(Value))
            {
                // A null XmlResolver stops the reader from fetching external entities or DTDs
                // named inside the stored text.
                using (var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings() { XmlResolver = null }))
                {
                    result = ser.Deserialize(xmlReader);
                }
            }

            return result;
        }

        /// <summary>
        /// Shallow copy. All fields are strings, bools or an enum, so the copy shares no mutable
        /// state with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Takes seconds and returns milliseconds, for example 2.5 gives 2500 if the converter
        /// multiplies by 1000.
        /// </summary>
        public static double GetGeneralParameterTime(double Timeout)
        {
            Timeout = UnitConversion.ConvertSecToMilliSec(Timeout);

            return Timeout;
        }

        public override string ToString()
        {
            // Any implicit string conversion, such as string interpolation or Console.Write,
            // throws instead of printing.
            throw new NotImplementedException("ParameterInfo.ToString not implemented");
        }
    }

    #endregion

    #region Parameters Class

    /// <summary>
    /// The Parameters class is used to pass parameters between test case and test block.
	/// It is a thread-safe collection that contains all parameters from test case and test block.
    /// </summary>
	[Serializable]
    [CollectionDataContract]
    [KnownType(typeof(ParameterInfo))]
    public class Parameters : Dictionary<string, ParameterInfo>, ICloneable
    {
        public const string SUT_PARAMETER_NAME = "SutEntity";
        /// <summary>
        /// Guards the reads and writes made through this class's own methods. The inherited
        /// Dictionary members such as Add, indexer and enumeration bypass it.
        /// </summary>
        private readonly object _parametersLock;

        public Parameters()            
        {
            _parametersLock = new object();
        }

        /// <summary>
        /// Deserialization constructor. Field initializers and the default constructor do not run
        /// on this path, so the lock has to be created here too.
        /// </summary>
        protected Parameters (
            System.Runtime.Serialization.SerializationInfo serializationInfo,
            System.Runtime.Serialization.StreamingContext streamingContext) : base(serializationInfo, streamingContext)
        {
            _parametersLock = new object();
        }

        /// <summary>
        /// Set the value of a property with type, this function is used to set the value of a parameter with type
        /// </summary>
        /// <param name="name">Property name in test block</param>
        /// <param name="value">Property value</param>
        /// <param name="type">Property datatype</param>
        /// <param name="valueSerialized">If we save value with serialized</param>
        /// <returns>true = sucess,otherwise false</returns>
        public bool SetParameter(string name, string value, Type type, bool valueSerialized)
        {
            // The return value is true only when a new entry was added. Updating an existing name
            // returns false even though the update succeeded.
            bool result = false;
            lock (_parametersLock)
            {
                ParameterInfo param;
                if (TryGetValue(name, out param))
                {
                    param.Value = value;
                    // On update a null type keeps the previous ValueType; on insert it stores
                    // null.
                    if (type != null)
                    {
                        param.ValueType = type.AssemblyQualifiedName;
                    }
                    param.ValueSerialized = valueSerialized;
                    param.Changed = true;
                }
                else
                {
                    AddParameter(name, new ParameterInfo { Value = value, ValueType = type != null ? type.AssemblyQualifiedName : null, Changed = false, ValueSerialized = valueSerialized });
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Takes the type as a name string and stores it as given, including null. CopyParameters
        /// uses this overload, so ParameterType travels with the copy.
        /// </summary>
        public bool SetParameter(string name, string value, string type, bool valueSerialized, GlobalParameter.ParameterValueTypes ParameterType)
        {
            bool result = false;
            lock (_parametersLock)
            {
                ParameterInfo param;
                if (TryGetValue(name, out param))
                {
                    param.Value = value;
                    param.ValueType = type;
                    param.ValueSerialized = valueSerialized;
                    param.Changed = true;
                    param.ParameterType = ParameterType;
                }
                else
                {
                    AddParameter(name, new ParameterInfo { Value = value, ValueType = type, Changed = false, ValueSerialized = valueSerialized, ParameterType = ParameterType });
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// This function is used to set the value of a parameter without datatype, default datatype is string
        /// </summary>
        public bool SetParameter(string name, string value)
        {
            bool result = false;
            lock (_parametersLock)
            {
                ParameterInfo param;
                if (TryGetValue(name, out param))
                {
                    param.Value = value;
                    param.Changed = true;
                }
                else
                {
                    // Unlike the other overloads, this one creates no entry for a null or empty
                    // value and returns false. An existing entry can still be overwritten with
                    // null or empty text.
                    if (!String.IsNullOrEmpty(value))
                    {
                        AddParameter(name, new ParameterInfo { Value = value, ValueType = typeof(String).AssemblyQualifiedName, Changed = false, ValueSerialized = false });
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// This function is used to set parameter value with datetype is string
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <param name="value">Parameter value</param>
        /// <param name="valueSerialized">If we save the value with seriralized.</param>
        /// <returns></returns>
        public bool SetParameter(string name, string value, bool valueSerialized)
        {
            bool result = false;
            lock (_parametersLock)
            {
                ParameterInfo param;
                if (TryGetValue(name, out param))
                {
                    param.Value = value;
                    param.ValueSerialized = valueSerialized;
                    param.Changed = true;
                }
                else
                {
                    // ValueType stays null on insert, and on update the existing ValueType is kept
                    // as it is.
                    AddParameter(name, new ParameterInfo { Value = value, Changed = false, ValueSerialized = valueSerialized });
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// This function is used to get parameter with name, only valid for test block
        /// </summary>
        /// <param name="name">Parameter name</param>
        /// <returns>Parameter infor include value and data type</returns>
        public ParameterInfo GetParameter(string name)
        {
            // Null when the name is absent; the parameter is looked up, never created.
            ParameterInfo result;
            lock (_parametersLock)
            {
                // Returns the live entry, not a copy. Changes made to it show up in the collection
                // without going through the lock.
                TryGetValue(name, out result);
            }
            return result;
        }

        public bool RemoveParameter(string name)
        {
            bool result;
            lock (_parametersLock)
            {
                result = Remove(name);
            }
            return result;
        }

        /// <summary>
        /// This function is used to copy a new parameter from parameter 'src'
        /// </summary>
        /// <param name="src">Source parameter</param>
        public void CopyParameters(Parameters src)
        {
            // Entries are merged rather than replaced. Names already present are overwritten and
            // marked Changed, and names found only in this collection stay.
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }

            // Enumerates src without taking src's lock, so src must not be modified by another
            // thread during the copy.
            foreach (KeyValuePair<string, ParameterInfo> pair in src)
            {
                SetParameter(pair.Key, pair.Value.Value, pair.Value.ValueType, pair.Value.ValueSerialized, pair.Value.ParameterType);
            }
        }

        /// <summary>
        /// Hides Dictionary.Clear, so a call made through a Dictionary reference skips the lock.
        /// </summary>
        public new void Clear()
        {
            lock (_parametersLock)
            {
                base.Clear();
            }
        }

        /// <summary>
        /// Callers hold _parametersLock, except Clone, which writes to a new instance no other
        /// thread can see yet. Dictionary.Add throws on a duplicate name.
        /// </summary>
        private void AddParameter(string name, ParameterInfo parameterInfo)
        {
            base.Add(name, parameterInfo);
        }

        #region ICloneable Members

        /// <summary>
        /// This method is cloneable method to new a parameter with same type
        /// </summary>
        /// <returns>The same type with old object</returns>
        public object Clone()
        {
            // The copy gets its own lock. Each entry is cloned, so editing the copy leaves this
            // collection untouched.
            Parameters parameters = new Parameters();
            lock (_parametersLock)
            {
                foreach (KeyValuePair<string, ParameterInfo> pair in this)
                {
                    parameters.AddParameter(pair.Key, (ParameterInfo)pair.Value.Clone());
                }
            }
            return parameters;
        }

        #endregion
    }

    #endregion
}

/*
 * Holds a named parameter that moves to and from XML through IXmlSerializable: name, value, type
 * and description travel as attributes, and a custom object travels as the element's inner XML. On
 * reading, attributes are parsed first, because the custom_type attribute sets
 * SerializedObjectType, which then decides whether the inner XML is deserialized into
 * SerializedObject. On writing, attributes go out first, and the object body follows only when
 * Type is CustomObject, using a serializer built from the object's runtime type and the types of
 * its elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ConfigCore.DataStructure.Blocks;
using ConfigCore.DataStructure.Entiteis;
using Utils;
using GlobalParameter = Utils.GlobalParameter;

namespace PackagesManagerLib
{
    public class Parameter : IXmlSerializable
    {
        [XmlIgnore]
        private string _name;

        [XmlIgnore]
        private string _value;

        [XmlIgnore]
        private GlobalParameter.ParameterValueTypes _type;

        [XmlIgnore]
        private string _description;

        /// <summary>
        /// Fallback type: ReadAttributes assigns it when the type attribute is missing or empty,
        /// and WriteAttributes leaves the attribute out when the type equals it.
        /// </summary>
        private GlobalParameter.ParameterValueTypes _defaultParameterType = GlobalParameter.ParameterValueTypes.String;

        [XmlIgnore]
        public object SerializedObject;

        [XmlIgnore]
        public Type SerializedObjectType;

        [XmlIgnore]
        private string _serializedObjectAsXml;

        #region Generic Parameter properties
        [XmlAttribute("name")]
        public string Name { get => _name; set => _name = value; }

        [XmlAttribute("value")]
        public string Value
        {
            get => _value;
            set
            {
                _value = value;
            }
        }

        [XmlAttribute("type")]
        public GlobalParameter.ParameterValueTypes Type
        {
            get => _type;
            set
            {
                _type = value;
            }
        }

        [XmlAttribute("description")]
        public string Description { get => _description; set => _description = value; }

        [XmlIgnore]
        public string SerializedObjectAsXml => _serializedObjectAsXml;
        #endregion

        public Parameter()
        {
        }

        #region Serialization
        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new System.ArgumentNullException("reader");
            }
            reader.MoveToContent();

            if (reader.HasAttributes)
            {
                ReadAttributes(reader);
            }

            // ReadInnerXml consumes the element's content and moves the reader past it. The
            // declaration is prefixed so the text parses as a standalone document. The text is
            // stored even when no custom type is set, so SerializedObjectAsXml still exposes the
            // raw content.
            _serializedObjectAsXml = "<?xml version=\"1.0\" ?>" + reader.ReadInnerXml();
            if (SerializedObjectType != null)
            {
                var custSer = new XmlSerializer(SerializedObjectType);
                using (var sr = new StringReader(_serializedObjectAsXml))
                {
                    var settings = new XmlReaderSettings();
                    // With no resolver, the reader does not fetch external resources that the
                    // stored text refers to.
                    settings.XmlResolver = null;
                    using (var newReader = XmlReader.Create(sr, settings))
                    {
                        SerializedObject = custSer.Deserialize(newReader);
                    }
                }
            }
        }

        private void ReadAttributes(XmlReader reader)
        {
            _name = reader.GetAttribute("name");
            _value = reader.GetAttribute("value");
            _description = reader.GetAttribute("description");

            string typeValue = reader.GetAttribute("type");
            // Enum.Parse is case-sensitive and throws on a name that is not a member. For example,
            // type="" or a missing attribute yields String.
            _type = String.IsNullOrEmpty(typeValue) ? _defaultParameterType : (GlobalParameter.ParameterValueTypes)Enum.Parse(typeof(GlobalParameter.ParameterValueTypes), typeValue);

            string customValue = reader.GetAttribute("custom_type");
            if (!string.IsNullOrEmpty(customValue))
            {
                // Type.GetType needs an assembly-qualified name for types outside the calling
                // assembly and the core library. WriteAttributes writes AssemblyQualifiedName, so
                // a written file resolves when read back.
                SerializedObjectType = System.Type.GetType(customValue);
                if (SerializedObjectType == null)
                {
                    throw new Exception($"{customValue} type is not found");
                }
                // Object parameters hold the configuration entities and blocks that steps take;
                // the file may name no other type to deserialize.
                if (!typeof(GenericEntity).IsAssignableFrom(SerializedObjectType) && !typeof(IBlock).IsAssignableFrom(SerializedObjectType))
                {
                    throw new Exception($"{customValue} is not a configuration entity or block");
                }
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            WriteAttributes(writer);
            // Only CustomObject parameters get a body. custom_type is still written whenever
            // SerializedObject is set, whatever the Type.
            if (Type != GlobalParameter.ParameterValueTypes.CustomObject)
            {
                return;
            }

            // SerializedObject must be non-null here, because GetSerializer calls GetType on it.
            XmlSerializer custSer = GetSerializer(SerializedObject);
            using (XmlReader reader = MakeReader(custSer, SerializedObject))
            {
                // The reader is already positioned on the serialized root element, so WriteNode
                // copies that element as a child of the parameter element.
                writer.WriteNode(reader, false);
            }
        }

        private XmlReader MakeReader(XmlSerializer custSer, object serializedObject)
        {
            XmlReader result = null;
            var stringBuilder = new StringBuilder();
            using (var temp = new StringWriter(stringBuilder))
            {
                custSer.Serialize(temp, serializedObject);
            }
            var stringReader = new StringReader(stringBuilder.ToString());
            // CloseInput ties the StringReader's lifetime to the returned reader, which the caller
            // disposes.
            result = XmlReader.Create(stringReader, new XmlReaderSettings() { XmlResolver = null, CloseInput = true });
            result.MoveToContent();
            return result;
        }

        private XmlSerializer GetSerializer(object serializedObject)
        {
            List<Type> extraTypes = new List<Type>();
            Type t = serializedObject.GetType();
            // Each element's runtime type is passed as an extra type, so that a collection holding
            // derived instances can be serialized. A type is added once per element, repeats
            // included.
            if (t.IsArray || serializedObject is IEnumerable)
            {
                IEnumerable list = serializedObject as IEnumerable;
                foreach (var i in list)
                {
                    extraTypes.Add(i.GetType());
                }
            }
            if (extraTypes.Count <= 0)
            {
                // A non-collection object, or an empty collection, gets a serializer for its own
                // type alone.
                return new XmlSerializer(t);
            }
            return new XmlSerializer(t, extraTypes.ToArray());
        }

        private void WriteAttributes(XmlWriter writer)
        {
            writer.WriteAttributeString("name", _name);
            writer.WriteAttributeString("value", _value);
            if (!string.IsNullOrWhiteSpace(_description))
            {
                writer.WriteAttributeString("description", _description);
            }

            // Void and the default String type write no type attribute, which keeps the common
            // case compact.
            if (_type != GlobalParameter.ParameterValueTypes.Void && _type != _defaultParameterType)
            {
                writer.WriteAttributeString("type", _type.ToString());
            }
            // Custom type, use the C#  serializer
            if (SerializedObject != null)
            {
                writer.WriteAttributeString("custom_type", SerializedObject.GetType().AssemblyQualifiedName);
            }
        }
        #endregion
    }
}

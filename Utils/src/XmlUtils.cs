using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Utils
{
    /// <summary>
    /// XmlSerializer helpers for files and in-memory strings.
    /// </summary>
    public static class XmlUtils
    {
        public static void Serialize(object obj, string filename, XmlAttributeOverrides overrides = null)
        {
            XmlSerializer serializer = new XmlSerializer(obj.GetType(), overrides);
            using (TextWriter writer = new StreamWriter(filename, false, Encoding.UTF8))
            {
                serializer.Serialize(writer, obj);
            }
        }

        public static T Deserialize<T>(string filename, XmlAttributeOverrides overrides = null)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T), overrides);
            using (XmlReader reader = XmlReader.Create(filename, new XmlReaderSettings { XmlResolver = null }))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Deserializes the file and hands the result to the validator, which throws when it is not valid.
        /// </summary>
        public static T DeserializeAndValidate<T>(string filename, Action<T> validator)
        {
            T result = Deserialize<T>(filename);
            validator?.Invoke(result);
            return result;
        }

        /// <summary>
        /// Throws when the file is not well-formed XML.
        /// </summary>
        public static void Validate(string filename)
        {
            using (XmlReader reader = XmlReader.Create(filename, new XmlReaderSettings { XmlResolver = null }))
            {
                while (reader.Read())
                {
                }
            }
        }

        public static string MemoryStreamSerialize(object obj)
        {
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, obj);
                return writer.ToString();
            }
        }

        public static object MemoryStreamDeserialze(string xml, Type type)
        {
            XmlSerializer serializer = new XmlSerializer(type);
            using (StringReader reader = new StringReader(xml))
            {
                return serializer.Deserialize(reader);
            }
        }
    }
}

/*
 * Writes objects to files and reads them back in two formats: BinaryFormatter for [Serializable]
 * types, and XmlSerializer for a type chosen at run time. Each method opens its own file, makes
 * one serialize or deserialize call, and closes the stream in finally whether or not that call
 * threw. A file written by one pair of methods must be read back by the matching pair, since the
 * two formats differ.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace tutilities.Serialization
{
    /// <summary>
    /// A utility class that helps to create and restore serialization object
    /// </summary>
    public class Serializer
    {
        /// <summary>
        /// A method that allows to serialize a given object 
        /// </summary>
        /// <param name="filename">a filename of new serialized object</param>
        /// <param name="objectToSerialize">an object to serialize</param>
        public static void SerializeObject(String filename, object objectToSerialize)
        {
            Stream stream = null;
            try
            {
                // FileMode.Create replaces an existing file, so a Serialize call that fails after
                // this point can leave a partly written file.
                stream = File.Open(filename, FileMode.Create);
                BinaryFormatter bFormatter = new BinaryFormatter();
                bFormatter.Serialize(stream, objectToSerialize);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if(stream!=null)
                stream.Close();
            }
        }

        /// <summary>
        /// A method for deserializing a given object
        /// </summary>
        /// <param name="filename">a object to deserialize</param>
        /// <returns>a restored object</returns>
        public static object DeSerializeObject(String filename)
        {
            Stream stream = null;

            try
            {
                stream = File.Open(filename, FileMode.Open);
                BinaryFormatter bFormatter = new BinaryFormatter();
                // Returns a plain object that callers cast to the written type; the result is
                // taken before finally closes the stream.
                return bFormatter.Deserialize(stream);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if(stream!=null)
                stream.Close();
            }
        }

        public static object DeserializeDataXml(String file, Type type)
        {
            object output;

            XmlSerializer xmlSerializer = null;
            StreamReader streamReader = null;

            try
            {
                // type must match the root type written by SerializeDataXml; otherwise Deserialize
                // throws InvalidOperationException.
                xmlSerializer = new XmlSerializer(type);
                streamReader = new StreamReader(file);
                output = xmlSerializer.Deserialize(streamReader);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if(streamReader!=null)
                streamReader.Close();
            }
            return output;
        }

        public static void SerializeDataXml(object data, String file)
        {
            XmlSerializer xmlSerializer = null;
            StreamWriter streamWriter = null;

            try
            {
                // Uses the runtime type of data, so null data throws NullReferenceException before
                // any file is opened.
                xmlSerializer = new XmlSerializer(data.GetType());
                // This StreamWriter constructor overwrites an existing file rather than appending
                // to it.
                streamWriter = new StreamWriter(file);
                xmlSerializer.Serialize(streamWriter, data);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if(streamWriter!=null)
                streamWriter.Close();
            }
        }
    }
}

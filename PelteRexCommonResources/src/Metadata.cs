/*
 * A named group of data fields with a units slot for each field; only DataFields carries a
 * DataMember attribute, while Name and units are marked to be ignored.
 */
using System;
using System.Runtime.Serialization;

namespace PelteRex.CommonResources
{
    [Serializable]
    public class Metadata
    {
        public Metadata()
        {
        }

        public Metadata(string name, params string[] dataFields)
        {
            Name = name;
            DataFields = dataFields;
            // Units start as an array of nulls with the same length as DataFields; a null
            // dataFields throws here.
            DataFieldUnits = new string[DataFields.Length];
        }

        [IgnoreDataMember]
        public string Name { get; set; }
        [DataMember]
        public string[] DataFields { get; set; }
        [IgnoreDataMember]
        public string[] DataFieldUnits { get; set; }
    }
}

/*
 * Holds one sensor reading as a flat numeric array (Data), optional string values (DataString) and
 * Metadata groups whose DataFields, joined in order, name those values by position. Lookups
 * flatten the groups with GetFiledsName, find the first case-insensitive trimmed name match, and
 * use that position to index Data or, beyond Data's end, DataString. ToString walks the same order
 * to print name=value pairs per group. Clone copies the metadata and value arrays into new arrays
 * but keeps the same Sensor reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using PelteRex.CommonResources.PNRHelpers;

namespace PelteRex.CommonResources
{
    [Serializable]
    [DataContract]
    public class SensorRecord : ICloneable
    {
        private const string DEFAULT_CSV_SENSOR_NAME = "UnknownSensor";
		/// <summary>
		/// Backing value for CsvSensorName; Clone copies it directly so the getter's fallbacks are
		/// not frozen into the copy.
		/// </summary>
		private string _csvSensorName;

        [DataMember]
        public string CsvSensorName
        {
            // An empty or null stored name falls back to the attached sensor's type name, then to
            // the default constant, so the getter never returns null.
            get
            {
                if (!string.IsNullOrEmpty(_csvSensorName))
                {
                    return _csvSensorName;
                }
                else if (Sensor != null)
                {
                    return Sensor.SensorType.ToString();
                }
                return DEFAULT_CSV_SENSOR_NAME;
            }
            set { _csvSensorName = value; }
        }

        [IgnoreDataMember]
        public GeneralSensor Sensor { get; set; }
        [DataMember]
        public DateTime TimeStamp { get; set; }


        [IgnoreDataMember]
        public DateTime SystemTimeStamp { get; set; }
        

        [IgnoreDataMember]
        public double MilliSeconds { get; set; }

        /// <summary>
        /// Metadata describing the valies in the Data field
        /// </summary>
        [DataMember]
        public Metadata[] Metadata { get; set; }

        [DataMember]
        public double[] Data { get; set; }
        [DataMember]
        public string[] DataString { get; set; }

        public uint GetUniqueIdOfSensor()
        {
            return Sensor.UniqueID;
        }

        public override string ToString()
        {
            return ToString(-1);
        }

        public string ToString(int decimals)
        {
            var sb = new StringBuilder();

            // Metadata must be set: a null Metadata throws at the loop below before any text is
            // produced.
            var valueIndex = 0;
            var stringValueIndex = 0;
            // A negative count gives general "G" formatting; otherwise decimals 2 gives "0.##", so
            // 3.14159 prints as 3.14 and 2.0 prints as 2.
            var decimalFormat = decimals < 0 ? "G" : "0." + new string('#', decimals);

            //Name1: V1, V2, V3, \n Name2:V4, V5, V6 ...
            for (int index = 0; index < Metadata.Length; index++)
            {
                Metadata item = Metadata[index];

                sb.AppendFormat("{0}:", item.Name);

                for (int i = 0; i < item.DataFields.Length; i++)
                {
                    // Fields in one group are space-separated, with no trailing space after the
                    // last.
                    var filedNameSeperator = i == item.DataFields.Length - 1 ? string.Empty : " ";
                    // Data wins while it still has an entry at this position; DataString uses its
                    // own counter and advances only when used, so with Data of length 2 and three
                    // fields the third field shows DataString[0]. If neither array has a value,
                    // the field prints with an empty value.
                    var value = string.Empty;

                    //If useing double data its prefered, else if using string data use it
                    if (Data != null && Data.Length > valueIndex)
                    {
                        value = Data[valueIndex].ToString(decimalFormat);
                    }
                    else if (DataString != null && DataString.Length > stringValueIndex)
                    {
                        value = DataString[stringValueIndex];
                        stringValueIndex++;
                    }

                    sb.AppendFormat("{0}={1}{2}", item.DataFields[i], value, filedNameSeperator);
                    valueIndex++;
                }

                // Groups go on separate lines, with no newline after the last group.
                if (index != Metadata.Length - 1)
                {
                    sb.Append(Environment.NewLine);
                }
            }

            return sb.ToString();
        }

        public object Clone()
        {
            // Data set here is replaced by its own copy further down; Sensor stays the same shared
            // reference.
            var record = new SensorRecord()
            {
                Data = Data,
                MilliSeconds = MilliSeconds,
                SystemTimeStamp = SystemTimeStamp,
                TimeStamp = TimeStamp,
                Sensor = Sensor
            };

            // Every group must have non-null DataFieldUnits and DataFields, and Metadata itself
            // must be set, or Clone throws.
            Metadata[] metadataClone = new Metadata[Metadata.Length];

            for (int index = 0; index < Metadata.Length; index++)
            {
                metadataClone[index] = new Metadata()
                {
                    DataFieldUnits = (string[])Metadata[index].DataFieldUnits.Clone(),
                    DataFields = (string[])Metadata[index].DataFields.Clone(),
                    Name = Metadata[index].Name
                };
            }

            record.Metadata = metadataClone;
            // Copies the field, not the property, so a clone whose name is unset still falls back
            // to its sensor type or the default.
            record._csvSensorName = _csvSensorName;
            // New arrays keep later writes to the clone's values from reaching the original
            // record.
            record.Data = Data == null ? null : (double[])Data.Clone();
            record.DataString = DataString == null ? null : (string[])DataString.Clone();

            return record;
        }

        /// <summary>
        /// Gets the value index by field name.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <returns>The requested field index if exist, otherwise -1.</returns>
        /// <exception cref="System.InvalidOperationException">The record not initializes.</exception>
        public int GetValueIndexByFieldName(string fieldName)
        {
            if (Metadata == null)
            {
                throw new InvalidOperationException("The record not initialized");
            }

            // The result is a position in the flattened list across all groups; for groups [X,Y,Z]
            // and [Level], "Level" gives 3.
            var fields = GetFiledsName();

            int index = 0;
            foreach (var field in fields)
            {
                // Both sides are trimmed and case is ignored, so " x " matches "X"; null fields
                // are skipped, the first duplicate wins, and a null fieldName throws.
                if (field != null && field.Trim().Equals(fieldName.Trim(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return index;
                }

                index++;
            }

            return -1;
        }
        
        /// <summary>
        /// Gets the value index by field name.
        /// </summary>
        /// <param name="enumField">The name of the field.</param>
        /// <returns>The requested field index if exist, otherwise -1.</returns>
        /// <exception cref="System.InvalidOperationException">The record not initializes.</exception>
        public int GetValueIndexByFieldName(Enum enumField)
        {
            // Uses the enum member's name as the field name.
            return GetValueIndexByFieldName(enumField.ToString());
        }

        /// <summary>
        /// Gets the value by field name.
        /// </summary>
        /// <param name="enumField">The field.</param>
        /// <returns>The requested field data if exist, otherwise <see cref="double.NaN"/>.</returns>
        public double GetValueByFieldName(Enum enumField)
        {
            return GetValueByFieldName(enumField.ToString());
        }

        public double GetValueByFieldName(string fieldName)
        {
            int fieldIndex = GetValueIndexByFieldName(fieldName);

            // NaN covers both an unknown name and a name whose position lies past Data, such as a
            // string-valued field.
            if (fieldIndex == -1 || Data == null || Data.Length <= fieldIndex)
            {
                return Double.NaN;
            }

            return Data[fieldIndex];
        }

        /// <summary>
        /// Return string data by given field name
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public string GetDataStringValueByFieldName(string fieldName)
        {
            int fieldIndex = GetValueIndexByFieldName(fieldName);
            if (fieldIndex == -1)
            {
                return null;
            }
            // String fields are expected to follow every numeric field in the flat order, so a
            // name that lands inside Data throws instead of returning text.
            if (Data != null && Data.Length > fieldIndex)
            {
                throw new InvalidOperationException("The index must refer to DataString string and be greater or equals then Data.Length.");
            }

            int dataLen = Data == null ? 0 : Data.Length;
            // Turns the flat position into a DataString index, e.g. Data of length 3 and field
            // index 4 gives DataString[1].
            var strFieldIndex = fieldIndex - dataLen;
            if (dataLen < 0)
            {
                return null;
            }
            // A missing DataString or a position past its end yields null, the same result as an
            // unknown name.
            if (DataString == null || strFieldIndex >= DataString.Length)
            {
                return null;
            }
            return DataString[strFieldIndex];
        }

        public double GetValueByIndex(int dataIndex)
        {
            if (Metadata == null)
            {
                throw new InvalidOperationException("The record not initialized");
            }

            // Only Metadata is checked; a null Data or an out-of-range index throws from the array
            // access.
            return Data[dataIndex];
        }

        public string[] GetFiledsName()
        {
            var fieldNames = new List<string>();
            if (Metadata == null)
            {
                throw new InvalidOperationException("The record not initialized");
            }
            // Group order then field order defines every positional index the lookup methods use;
            // a group with null DataFields throws here.
            foreach (var metadata in Metadata)
            {
                fieldNames.AddRange(metadata.DataFields);
            }
            return fieldNames.ToArray();
        }

        public virtual SensorRecord ConvertToSensorRecord()
        {
            // The base version returns this same instance; derived types may override it.
            return this;
        }

        public double GetFwTimeMs()
        {
            // The two fields are the high and low 32-bit halves of one count, divided by 1000;
            // Hi=1 and Lo=500 give (4294967296 + 500) / 1000 = 4294967.796. The high part is
            // truncated to a whole number before shifting.
            double fwTimeMsHi = GetValueByFieldName("Value27");
            double fwTimeMsLo = GetValueByFieldName("Value28");
            // If either field is missing or not numeric, the result is NaN.
            if (Double.IsNaN(fwTimeMsHi) || Double.IsNaN(fwTimeMsLo))
            {
                return Double.NaN;
            }
            // 32-bits left shift
            return ((((long)fwTimeMsHi) << 32) + fwTimeMsLo) / 1000d;
        }
    }
}

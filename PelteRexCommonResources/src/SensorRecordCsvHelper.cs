using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PelteRex.CommonResources;

namespace PelteRex.CommonResources
{
    /// <summary>
    /// Maps raw sensor records to friendly field names and units from CustomSensorConfig.xml, and
    /// checks that a record's axes match the mandatory axes in the generic sensor header
    /// definitions.
    /// </summary>
    public static class SensorRecordCsvHelper
    {
        /// <summary>
        /// Matches an embedded hex id such as "0x1A" anywhere in a description, in either letter
        /// case. A description containing one is treated as a lookup key for a custom sensor.
        /// </summary>
        private static readonly Regex _idInDescriptionRegex = new Regex("0x[0-9A-F]+", RegexOptions.IgnoreCase);

        /// <summary>
        /// Get SensorType from CSV sensor name
        /// </summary>
        /// <param name="csvSensorName">CSV sensor name</param>
        /// <returns>The detected sensor type, or Custom when none matches</returns>
        public static SensorType GetSensorTypeFromCsvSensorName(string csvSensorName)
        {
            SensorType detectedSensorType;
            // If the name matches no enum description, the result is Custom rather than an error,
            // so unrecognised CSV names still load as custom sensors.
            if (!EnumerationTools.TryParseByDescriptionOrDefault(csvSensorName, out detectedSensorType))
            {
                detectedSensorType = SensorType.Custom;
            }

            return detectedSensorType;
        }

        /// <summary>
        /// Updates the CSV sensor name and the metadata of a sensor record
        /// </summary>
        /// <param name="sensorRecord">Record to update</param>
        /// <param name="targetOsType">Detected targeted OS type</param>
        public static void UpdateCsvSensorName(SensorRecord sensorRecord, CustomSensorOsType targetOsType)
        {
            CustomSensorList sensor = null;

            // Custom and Unknown records carry no usable type name, so the lookup goes by the
            // description. It only happens when the description holds a hex id; otherwise sensor
            // stays null.
            if (sensorRecord.Sensor.SensorType.Equals(SensorType.Custom) || sensorRecord.Sensor.SensorType.Equals(SensorType.Unknown))
            {
                if (sensorRecord.Sensor.Description != null && _idInDescriptionRegex.Match(sensorRecord.Sensor.Description).Success)
                {
                    sensor = CustomSensorXMLParserHelper.GetSensorsByIdOrName(sensorRecord.Sensor.Description, targetOsType);
                }
            }
            else
            {
                sensor = CustomSensorXMLParserHelper.GetSensorsByIdOrName(sensorRecord.Sensor.SensorType.ToString(), targetOsType);

                // Known type with no custom definition: the enum name becomes the CSV name, and
                // the fields below keep their raw names.
                if (sensor == null)
                {
                    sensorRecord.CsvSensorName = sensorRecord.Sensor.SensorType.ToString();
                }
            }

            // This runs even when sensor is null, so that default axis prefixes are still stripped
            // from the field names.
            UpdateCustomRecord(sensor, sensorRecord);
        }

        /// <summary>
        /// Updates the CSV sensor name and the metadata from the sensor found by the record's description
        /// </summary>
        /// <param name="sensorRecord">Record to update</param>
        /// <param name="targetOsType">Detected targeted OS type</param>
        /// <param name="updateCsvNameByDescription">indicates if CSV sensor name requires update (Default = true)</param>
        public static void UpdateCustomRecord(SensorRecord sensorRecord, CustomSensorOsType targetOsType, bool updateCsvNameByDescription = true)
        {
            // Unlike the overload above, this looks up by description whatever the sensor type is.
            // Nothing changes when no sensor matches.
            var sensor = CustomSensorXMLParserHelper.GetSensorsByIdOrName(sensorRecord.Sensor.Description, targetOsType);

            if (sensor != null)
            {
                UpdateCustomRecord(sensor,sensorRecord, updateCsvNameByDescription);
            }
        }

        /// <summary>
        /// Rewrites every metadata block's DataFields and DataFieldUnits in place. With a null
        /// sensor, each field keeps its prefix-stripped raw name and its existing unit.
        /// </summary>
        private static void UpdateCustomRecord(CustomSensorList sensor, SensorRecord sensorRecord, bool updateCsvNameByDescription = true)
        {
            if (sensor != null)
            {
                if (updateCsvNameByDescription)
                {
                    // Quote characters around the configured name are removed, so a name written
                    // as "Accel" in quotes is stored as Accel.
                    sensorRecord.CsvSensorName = sensor.Name.Trim('"');
                }
            }

            // update metadata to replace all columns with friendly names
            foreach (var metadata in sensorRecord.Metadata)
            {
                var fieldNames = new List<string>(metadata.DataFields.Length);
                var fieldUnits = new List<string>(metadata.DataFields.Length);
                for (int i = 0; i < metadata.DataFields.Length; i++)
                {
                    var dataField = RemoveBeginingOfAxis(metadata.DataFields[i]);
                    // Matching ignores case and uses the stripped name, so the raw names in the
                    // config must omit the prefixes that get removed.
                    var field = sensor?.Fields.FirstOrDefault(f => f.FieldRawName != null && f.FieldRawName.ToLower().Equals(dataField.ToLower()));
                    fieldNames.Add(field == null ? dataField : field.FriendlyName);

                    string fieldUnit = "";
                    if (field != null)
                    {
                        fieldUnit = field.Units;
                    }

                    // Configured units take priority. Original units are kept only for unmatched
                    // fields, and only where that index exists; otherwise the unit is empty.
                    if (field == null && metadata.DataFieldUnits.Length > i)
                    {
                        fieldUnit = metadata.DataFieldUnits[i];
                    }
                    fieldUnits.Add(fieldUnit);

                }
                metadata.DataFields = fieldNames.ToArray();

                metadata.DataFieldUnits = fieldUnits.ToArray();
            }
        }

        /// <summary>
        /// Strips configured leading strings from an axis name when the config enables it. The
        /// original name is returned if the config is missing or the feature is disabled.
        /// </summary>
        private static string RemoveBeginingOfAxis(string dataField)
        {
            if (CustomSensorXMLParser.SensorDefinitions == null || CustomSensorXMLParser.SensorDefinitions.ShorterAxisNameConfig == null)
            {
                return dataField;
            }

            if (!CustomSensorXMLParser.SensorDefinitions.ShorterAxisNameConfig.RemoveDefaultStringsFromAxis)
            {
                return dataField;
            }

            var defaultStringsToRemove = CustomSensorXMLParser.SensorDefinitions.ShorterAxisNameConfig.DefaultStringsToRemove;
            // Prefixes are removed one after another, in list order. For example, with the list
            // ["Sensor", "Data"], "SensorDataX" becomes "X", while with ["Data", "Sensor"] it
            // becomes "DataX".
            foreach (var defaultStringToRemove in defaultStringsToRemove)
            {
                if (dataField.StartsWith(defaultStringToRemove, StringComparison.InvariantCultureIgnoreCase))
                {
                    dataField = dataField.Substring(defaultStringToRemove.Length);
                }
            }

            return dataField;
        }

        /// <summary>
        /// Validate that axis read from the csv file correspond to a defined axis for the referenced sensor
        /// in the sensor xml definition file and sort them in this order.
        /// </summary>
        /// <param name="sensorRecord">Contain the values to validate and reorder</param>
        /// <param name="error">Contain the error that's cause the abortion </param>
        /// <returns>Return a <see cref="ValidatedSensorRecord"/> containing the sensor's header and axis value </returns>
        public static ValidatedSensorRecord ValidateAxis(SensorRecord sensorRecord, out string error)
        {
            error = "";
            var genericSensorHeaders = XMLParser.GenericSensorHeaders.SensorHeaders;
            if (!genericSensorHeaders.IsNullOrEmpty())
            {
                // The header entry is chosen by the sensor type's enum name, ignoring case. The
                // first entry that lists it wins.
                var sensorHeader = genericSensorHeaders.FirstOrDefault(header => header.Headers.Contains(sensorRecord.Sensor.SensorType.ToString(), StringComparer.OrdinalIgnoreCase));
                if (sensorHeader == null)
                {
                    error =
                        "No header find in xml for sensor type stored in file. Check in GenericSensorHeader.xml for requested loaded sensor.";
                    return null;
                }

                var CheckMandatories = true;
                var mandatoryFound = false;
                var validatedRecord = new ValidatedSensorRecord() { CorrespondingRecord = sensorRecord };

                // Create an index representing the sorted order of the needed axis
                var axisIndexes = new List<double>();

                var missingAxis = string.Empty;

                foreach (var axis in sensorHeader.Axes)
                {
                    // Check if there's any mandatory axis
                    if (axis.DPMandatory)
                    {
                        mandatoryFound = true;
                        var mandatoryFind = false;
                        // Only the first metadata block is checked. Data[i] is assumed to line up
                        // with DataFields[i], so the output follows the axis order in the header
                        // file, not the order in the CSV.
                        for (var i = 0; i < sensorRecord.Metadata[0].DataFields.Length; i++)
                        {
                            // Check if axis is valid
                            var metaName = sensorRecord.Metadata[0].DataFields[i];
                            if (axis.Name.Equals(metaName, StringComparison.InvariantCultureIgnoreCase) ||
                                axis.SupportedNames.Any(name => name.Equals(metaName, StringComparison.InvariantCultureIgnoreCase)) ||
                                sensorHeader.Axes.Length == 1)
                            {
                                axisIndexes.Add(sensorRecord.Data[i]);
                                mandatoryFind = true;
                                break;
                            }
                        }
                        // Check if mandatory found
                        if (!mandatoryFind)
                        {
                            missingAxis += axis.Name + ", ";
                            CheckMandatories = false;
                        }
                    }
                }
                // A header that has no mandatory axes is rejected as ambiguous, even though no
                // axes are missing.
                if (!mandatoryFound)
                {
                    error = "Ambiguous sensor definition. Mandatory axes not defined. Check in GenericSensorHeader.xml for mandatory axes.";
                    return null;
                }
                if (!CheckMandatories)
                {
                    error = string.Format("Mandatory axis are missing:{0}", missingAxis.TrimEnd(", ".ToCharArray()));
                    return null;
                }
                validatedRecord.Data = axisIndexes.ToArray();
                return validatedRecord;
            }
            // Reached when the generic header list is null or empty, and reported as a missing
            // file.
            throw new System.IO.FileNotFoundException("The GenericSensorHeader.xml not found", "The GenericSensorHeader.xml");
        }
    }
}

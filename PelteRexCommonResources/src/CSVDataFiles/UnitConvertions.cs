/*
 * Brings sensor record values and unit names onto the default units listed in the sensor header
 * definitions. The header and custom sensor definitions are loaded lazily from two parsers into
 * static fields on first use. For each data field in a record's first metadata entry, the code
 * finds the axis with the same name in the header whose type matches the sensor type's
 * description. It matches the recorded unit against that axis's unit set, then converts the value
 * to the set's base unit or its Windows base unit. AddDefaultUnitForWindows only rewrites unit
 * names, taken from custom sensor definitions or header definitions, and leaves values untouched.
 */
namespace PelteRex.CommonResources.CSVDataFiles
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    ///     Convert units between endpoints, in our csv spec there are units for every sensor
    ///     so endpoints need to be able to convert this units because in intercom we use only 
    ///     one(of course we can allow custom also), so this class converts to default units
    /// </summary>
    public class UnitConvertions
    {
        /// <summary>
        ///     private variable for storing defined headers
        /// </summary>
        private static SensorHeader[]  _definedHeaders;
        
        /// <summary>
        /// Custom sensor definitions, filled once by the CustomSensorLookup property and read only
        /// by AddDefaultUnitForWindows.
        /// </summary>
        private static SensorDefs      _customSensorLookup;

        /// <summary>
        ///     DefinedHeaders property
        /// </summary>
        private static IEnumerable<SensorHeader> DefinedHeaders
        {
            get
            {
                // Loaded on first read. A parser exception stores an empty array, which is not
                // null, so the load is not retried and every later header lookup finds nothing.
                if (_definedHeaders == null)
                {
                    try
                    {
                        _definedHeaders = XMLParser.GenericSensorHeaders.SensorHeaders;
                    }
                    catch (Exception)
                    {
                        _definedHeaders = new SensorHeader[] { };
                    }
                }

                return _definedHeaders;
            }
        }

        /// <summary>
        /// CustomSensorLookup property
        /// </summary>
        private static SensorDefs CustomSensorLookup
        {
            get
            {
                if (_customSensorLookup == null)
                {
                    try
                    {
                        _customSensorLookup = CustomSensorXMLParser.SensorDefinitions;
                    }
                    catch (Exception)
                    {
                        // As with the headers, a failed load stores an empty SensorDefs, so later
                        // reads reuse it instead of parsing again.
                        _customSensorLookup = new SensorDefs();
                    }
                }

                return _customSensorLookup;
            }
        }

        /// <summary>
        ///     Checks if axes have unit sets
        /// </summary>
        /// <param name="sensorType">Sensor type</param>
        /// <param name="axisName">axis name</param>
        /// <returns>Returns true if it have</returns>
        private static bool CheckedIfAxisHaveUnits(SensorType sensorType, string axisName)
        {
            // Header types are matched to the sensor type's description ignoring case, while the
            // axis names below are matched case-sensitively.
            Axis[] axes  =  DefinedHeaders.FirstOrDefault(header => header.Type.Equals(sensorType.GetDescriptionOrDefault(), StringComparison.OrdinalIgnoreCase)).Axes;

            // TimeStamp headers are judged by their first axis alone, whatever axisName is.
            if (sensorType == SensorType.TimeStamp)
            {
                return axes[0].UnitSet != null;
            }
            else if (!axes.Any())
            {
                throw new ArgumentException("Headers could not be converted. Coudn't find any axis for these sensor");
            }
            else if (!axes.Where(axis => axis.Name.Equals(axisName)).IsNullOrEmpty())
            {
                return axes.First(axis => axis.Name.Equals(axisName)).UnitSet != null;
            }

            // An axis name missing from a non-empty axis list gives false, which lets the caller
            // skip that field instead of reaching the exception thrown by GetDefaultUnit.
            return false;
        }

        /// <summary>
        ///     Gets the default unit from the header file
        /// </summary>
        /// <param name="sensorType">Senor type</param>
        /// <param name="axisName">Axis name</param>
        /// <returns>Returns the unit set</returns>
        private static UnitSet GetDefaultUnit(SensorType sensorType, string axisName)
        {
            Axis[] axes = DefinedHeaders.FirstOrDefault(header => header.Type.Equals(sensorType.GetDescriptionOrDefault(), StringComparison.OrdinalIgnoreCase)).Axes;

            if (sensorType == SensorType.TimeStamp)
            {
                return axes[0].UnitSet;
            }
            else if (axes.Any())
            {
                // Unlike CheckedIfAxisHaveUnits, an unknown axis name throws here, which is why
                // the caller checks first.
                if (!axes.Where(axis => axis.Name.Equals(axisName)).IsNullOrEmpty())
                {
                    return axes.First(axis => axis.Name.Equals(axisName)).UnitSet;
                }
                else
                {
                    throw new ArgumentException("Axis headers contain errors");
                }
            }

            throw new ArgumentException("Headers could not be converted. Coudn't find any axis");
        }

        /// <summary>
        ///     Converts the units from recorded file format inside record to default Windows stuff
        /// </summary>
        /// <param name="record">record</param>
        public static void ConvertSensordRecordUnitToWindowsDefault(SensorRecord record)
        {
            // Runs the same conversion, but targets each unit set's BaseWindowsUnit instead of its
            // BaseUnit.
            ConvertSensordRecordUnitToDefault(record, true);
        }

        /// <summary>
        ///     Converts the units from recorded file format inside record to default intercom stuff
        /// </summary>
        /// <param name="record">record</param>
        /// <param name="ifWindowsDefault">IF we need windows</param>
        public static void ConvertSensordRecordUnitToDefault(SensorRecord record, bool ifWindowsDefault = false)
        {
            UnitSet defaultUnitSet;
            UnitsEnum recordEnum;
            UnitsEnum defaultEnum;
            Unit defaultUnit;


            if (record.Sensor.SensorType == SensorType.None)
            {
                throw new ArgumentException("Record without sensorType");
            }

            // DataFields, DataFieldUnits and Data are read as parallel arrays, so index i of each
            // describes the same field. Only the first metadata entry is consulted.
            for (int i = 0; i < record.Metadata[0].DataFields.Length; i++)
            {
                if (UnitConvertions.CheckedIfAxisHaveUnits(record.Sensor.SensorType, record.Metadata[0].DataFields[i]))
                {
                    defaultUnitSet =  UnitConvertions.GetDefaultUnit(record.Sensor.SensorType, record.Metadata[0].DataFields[i]);
                    // The recorded unit name is looked up in the axis's unit set ignoring case. A
                    // name not in the set leaves the field unconverted and raises no error.
                    defaultUnit    =  defaultUnitSet.Units.FirstOrDefault(e => e.Name.Equals(record.Metadata[0].DataFieldUnits[i], StringComparison.InvariantCultureIgnoreCase));

                    if (defaultUnit != null)
                    {
                        // MapTo is parsed ignoring case, but the base unit name is parsed
                        // case-sensitively. A failed TryParse leaves the out variable at the
                        // enum's default value.
                        Enum.TryParse(defaultUnit.MapTo, true, out recordEnum);
                        
                        Enum.TryParse(ifWindowsDefault ? defaultUnitSet.BaseWindowsUnit : defaultUnitSet.BaseUnit, out defaultEnum);

                        if (recordEnum == UnitsEnum.Unknown || defaultEnum == UnitsEnum.Unknown)
                        {
                            throw new ArgumentException("Units for " + record.Metadata[0].DataFields[i] + " are not valid or not found in file.");
                        }

                        // When the recorded and target units already agree, the value and unit
                        // name stay as they are. Otherwise the value is converted as a float, and
                        // the unit name is replaced so it describes the new value.
                        if (!recordEnum.Equals(defaultEnum))
                        {
                            record.Data[i] = Units.Convert(recordEnum, defaultEnum, (float)record.Data[i]);

                            record.Metadata[0].DataFieldUnits[i] = ifWindowsDefault ? defaultUnitSet.BaseWindowsUnit : defaultUnitSet.BaseUnit;
                        }
                    }

                }
            }
        }

        /// <summary>
        ///     Adds default Unit for windows to record data
        /// </summary>
        /// <param name="record"></param>
        public static void AddDefaultUnitForWindows(SensorRecord record)
        {
            // Custom sensors take unit names from the Windows entry of the custom sensor whose
            // name matches CsvSensorName ignoring case. Other types use the matching header axis's
            // BaseWindowsUnit.
            if (record.Sensor.SensorType == SensorType.Custom)
            {
                var header = (CustomSensorLookup?.CustomSensors?.CustomSensorsArray ?? Enumerable.Empty<CustomSensorList>()).FirstOrDefault(customSensor => customSensor.Name.Equals(record.CsvSensorName, StringComparison.OrdinalIgnoreCase) && customSensor.SupportedSystemType == CustomSensorOsType.Windows);

                if (header == null)
                {
                    // With no matching definition, the record is left unchanged.
                    return;
                }

                for (int i = 0; i < record.Metadata[0].DataFields.Length; i++)
                {
                    var val = header.Fields.Where(e => e.FriendlyName.Equals(record.Metadata[0].DataFields[i])).ToList();

                    // Exactly one field with this friendly name is required; no match or a
                    // duplicate leaves the unit name as it is.
                    if (val.Count == 1)
                    {
                        record.Metadata[0].DataFieldUnits[i] = val.First().Units;
                    }
                }
            }
            else
            {
                var header = DefinedHeaders.FirstOrDefault(definedHeader => definedHeader.Type.Equals(record.Sensor.SensorType.GetDescriptionOrDefault(), StringComparison.OrdinalIgnoreCase));

                if (header == null)
                {
                    return;
                }

                for (int i = 0; i < record.Metadata[0].DataFields.Length; i++)
                {
                    var val = header.Axes.Where(e => e.Name.Equals(record.Metadata[0].DataFields[i])).ToList();

                    // An axis without a unit set, or a name matching zero or several axes, keeps
                    // its current unit name, and the data value is never converted here.
                    if (val.Count == 1 && val.First().UnitSet != null)
                    {
                        record.Metadata[0].DataFieldUnits[i] = val.First().UnitSet.BaseWindowsUnit;
                    }
                }
            }
        }
    }
}

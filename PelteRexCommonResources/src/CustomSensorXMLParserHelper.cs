/*
 * Looks up custom sensor definitions by name or sensor ID and translates between the two, picking
 * one entry per operating system type when several match. GetSensorsByIdOrName does the matching
 * under a lock and caches found entries by the requested string; the other lookups build on it.
 * CustomNameList wraps each definition's name in double quotes on first read, which is why
 * matching and ConvertDescriptionToName strip quotes again.
 */
namespace PelteRex.CommonResources
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class CustomSensorXMLParserHelper
    {
        private static readonly object _nameListLock = new object(); 
        private static Dictionary<string, CustomSensorList> _nameToDescription;
        private static string[] _customNameList;

        public static string[] CustomNameList
        {
            get 
            {
                // Built once. The quoting writes to each definition's Name property rather than to
                // a copy made here, and entries with a null name are left out of the array.
                if (_customNameList == null)
                {
                    var sensors = CustomSensorXMLParser.SensorDefinitions?.CustomSensors?.CustomSensorsArray ?? Enumerable.Empty<CustomSensorList>();
    
                    foreach (var sensor in sensors)
                    {
                        sensor.Name = "\"" + sensor.Name + "\"";
                    }
                    _customNameList = sensors.Where(customSensorList => customSensorList.Name != null).Select(customSensorList => customSensorList.Name).ToArray();
                }
                return _customNameList; 
            }
        }

        public static bool CheckIfOnCustomList(string description, CustomSensorOsType customSensorOsType)
        {
            return GetSensorsByIdOrName(description, customSensorOsType) != null;
        }

        public static string ConvertNameToDescription(string sensorName, CustomSensorOsType customSensorOsType)
        {
            CustomSensorList matchedResult = GetSensorsByIdOrName(sensorName, customSensorOsType);

            if (matchedResult != null)
            {
                // A match yields its SensorID; an unmatched input is returned unchanged, as in
                // ConvertDescriptionToName.
                return matchedResult.SensorID;
            }

            return sensorName;
        }

        public static string ConvertDescriptionToName(string description, CustomSensorOsType customSensorOsType)
        {

            CustomSensorList matchedResult = GetSensorsByIdOrName(description, customSensorOsType);

            if (matchedResult != null)
            {
                // Quotes added by CustomNameList are stripped, so the bare name is returned.
                return matchedResult.Name.Trim('"');
            }

            return description;
        }

        public static CustomSensorList GetSensorsByIdOrName(string descriptionOrName, CustomSensorOsType customSensorOsType)
        {
            lock (_nameListLock)
            {
                if (descriptionOrName == null)
                {
                    return null;
                }

                // Only found entries are cached, so a string that was not found is searched again
                // on every call. The cache key is the string alone.
                if (_nameToDescription == null)
                {
                    _nameToDescription = new Dictionary<string, CustomSensorList>();
                }
                else if (_nameToDescription.ContainsKey(descriptionOrName))
                {
                    return _nameToDescription[descriptionOrName];
                }
                
                var allMatches = (CustomSensorXMLParser.SensorDefinitions?.CustomSensors?.CustomSensorsArray ?? Enumerable.Empty<CustomSensorList>()).Where((CustomSensorList customSensor) => CheckIfRequested(descriptionOrName, customSensor)).ToArray();

                // A single match is used whatever its OS type. With several matches, the first
                // whose SupportedSystemType equals the requested type wins, and if none does the
                // result is null.
                CustomSensorList result = (allMatches.Length == 1) ? allMatches[0] : allMatches.FirstOrDefault(customSensor => customSensor.SupportedSystemType == customSensorOsType);
                
                if (result != null)
                {
                    _nameToDescription.Add(descriptionOrName, result);
                }
                 
                return result;
            }
        }


        /// <summary>
        /// Matches when the name, with surrounding quotes removed, or the SensorID equals id
        /// ignoring case. Null names and null IDs never match.
        /// </summary>
        private static bool CheckIfRequested(string id, CustomSensorList sensor)
        {
            if (sensor.Name != null)
            {
                if (sensor.Name.Trim('"').Equals(id, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }

            if (sensor.SensorID != null && sensor.SensorID.Equals(id, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

    }
}

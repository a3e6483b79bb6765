/*
 * Generates unique CSV file names of the form SensorData-<name>.csv for logged sensors. The first
 * sensor to use a base name gets it unchanged. A later sensor with the same base name gets an
 * advanced name that adds its LUID and device pid, and if that advanced name is also taken a
 * numeric counter is appended. _namesDictionary remembers the names handed out, _advNames caches
 * each sensor's advanced name, and Clear resets both.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using PelteRex.CommonResources;

namespace SensorViewer.Common.Utils
{
    internal class NameGenerator
    {
        /// <summary>
        /// Base names map to null, and advanced names map to the next counter to append.
        /// </summary>
        private readonly Dictionary<string, int?> _namesDictionary = new Dictionary<string, int?>();
        private readonly Dictionary<GeneralSensor, string> _advNames = new Dictionary<GeneralSensor, string>();

        private const string PREFIX = "SensorData-";
        private const string EXTENSION = ".csv";

        public void Clear()
        {
            _namesDictionary.Clear();
            _advNames.Clear();
        }

        public string GetName(GeneralSensor generalSensor)
        {
            string name = GetSensorFileName(generalSensor);

            int? counter;
            // Trace for three sensors sharing base name Accel and advanced name A: the first gets
            // Accel, the second gets A (stored as 0), and the third gets A_0 (stored as 1).
            if (_namesDictionary.TryGetValue(name, out counter))
            {
                if (counter == null)
                {
                    var advNameName = GetSensorAdvancedFileName(generalSensor, name);
                    if (_namesDictionary.TryGetValue(advNameName, out counter))
                    {
                        _namesDictionary.Remove(advNameName);
                        _namesDictionary.Add(advNameName, (counter ?? 0) + 1);
                        name = $"{advNameName}_{counter}";
                    }
                    else
                    {
                        _namesDictionary.Add(advNameName, 0);
                        name = advNameName;
                    }
                }
            }
            else
            {
                _namesDictionary.Add(name, null);
            }
            
            // Spaces are removed only after the uniqueness checks, so the dictionary keys still
            // contain them.
            name = name.Replace(" ", string.Empty);
            return $"{PREFIX}{name}{EXTENSION}";
        }

        private static string GetSensorFileName(GeneralSensor generalSensor)
        {
            string name;
            // Only custom and phone sensors use a descriptive name, tried as friendly name, then
            // converted description, then type name; all other sensors use the type name.
            if (generalSensor.SensorType.Equals(SensorType.SmartAllCustom) || generalSensor.SensorType.Equals(SensorType.SmartPhone))
            {
                name = !string.IsNullOrEmpty(generalSensor.FriendlyName)
                    ? generalSensor.FriendlyName
                    : CustomSensorXMLParserHelper.ConvertDescriptionToName(generalSensor.Description, default(CustomSensorOsType));
                if (string.IsNullOrEmpty(name))
                {
                    name = generalSensor.SensorType.ToString();
                }
            }
            else
            {
                name = generalSensor.SensorType.ToString();
            }

            return name;
        }

        private string GetSensorAdvancedFileName(GeneralSensor generalSensor, string defaultName)
        {
            string advancedName;
            if (!_advNames.TryGetValue(generalSensor, out advancedName))
            {
                var luidString = generalSensor.LocalLUID == null
                    ? string.Empty
                    : $"_LUID_{generalSensor.LocalLUID}_";

                string devIdString = null;

                if (generalSensor.DeviceId != null)
                {
                    // Takes the first case-insensitive match of pid_ followed by hex digits and
                    // keeps its original casing, so a DeviceId containing PID_0A1B before a
                    // non-hex character yields _DEV_ID_PID_0A1B_.
                    var regex = new Regex("pid_[0-9A-F]+", RegexOptions.IgnoreCase);
                    var match = regex.Match(generalSensor.DeviceId).Success;
                    if (match)
                    {
                        devIdString = regex.Match(generalSensor.DeviceId).Value;
                    }
                }

                var devIdStringSegment = devIdString == null ? string.Empty : $"_DEV_ID_{devIdString}_";
                advancedName = $"{defaultName}{luidString}{devIdStringSegment}";
                _advNames.Add(generalSensor, advancedName);
            }
            return advancedName;
        }
    }
}

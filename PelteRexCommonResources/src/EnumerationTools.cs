using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace PelteRex.CommonResources
{
    /// <summary>
    /// A class providing utility functions for working with enumeration field descriptors.
    /// </summary>
    public static class EnumerationTools
    {
        /// <summary>
        /// This is the deprecated Enviroment tag.
        /// </summary>
        public const string DEPRECATED_QEMU_ENV = "Qemu";

        /// <summary>
        /// This is the Luminosity sensor name which is now the AmbientLightSensor
        /// </summary>
        public const string DEPRECATED_ALS_SENSOR_NAME = "Luminity";

        /// <summary>
        /// Gets the description of an enumeration type or the name (via ToString()) of the enumeration type
        /// if no description is available.
        /// </summary>
        /// <returns>The description or name</returns>
        /// <remarks>
        /// This can be used with Enum.TryParse() to undo (parse) the description back into the enumeration.
        /// </remarks>
        public static string GetDescriptionOrDefault(this Enum enumType)
        {
            // Looks up the field by the value's name. For example, this works for a single defined
            // member.
            var enumField = enumType.GetType().GetField(enumType.ToString());
            var descriptionOrNull = enumField == null ? null : GetEnumFieldDescriptionOrString(enumField);

            // Falls back to the member name when no DescriptionAttribute is present.
            return descriptionOrNull ?? enumType.ToString();
        }

        /// <summary>
        /// Tries to parse the string value of a description or enumeration value.
        /// </summary>
        /// <typeparam name="TEnum">The enumeration type</typeparam>
        /// <param name="value">The value to parse</param>
        /// <param name="result">Receives the parsed enumeration value</param>
        /// <returns>Indicates whether the desrciption or value could be parsed to enumeration value</returns>
        public static bool TryParseByDescriptionOrDefault<TEnum>(string value, out TEnum result) where TEnum : struct
        {
            // Enum.TryParse here is case-sensitive and also accepts numeric strings, so "3"
            // succeeds even when no member is named that.
            if (Enum.TryParse(value, out result))
            {
                return true;
            }

            // TryParse leaves result at default on failure. The reset keeps that state explicit
            // before the description search.
            result = default(TEnum);
            // Public static fields of an enum are exactly its members. The instance value__ field
            // is excluded.
            foreach (var enumField in result.GetType().GetFields(BindingFlags.Static | BindingFlags.Public))
            {
                var enumFieldDescriptionString = GetEnumFieldDescriptionOrString(enumField);
                // The description must match exactly, including case. The first member in
                // declaration order with a matching description wins.
                if (enumFieldDescriptionString != null && enumFieldDescriptionString == value)
                {
                    result = (TEnum)enumField.GetValue(null);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the names or descriptions of the enumeration values
        /// </summary>
        /// <param name="enumType">The enumeration type</param>
        /// <returns>The names or descriptions</returns>
        public static string[] GetDescriptionsOrNames(Type enumType)
        {
            return enumType.GetFields(BindingFlags.Static | BindingFlags.Public)
                .Select(field => GetEnumFieldDescriptionOrString(field) ?? field.GetValue(null).ToString())
                .ToArray();
        }

        private static string GetEnumFieldDescriptionOrString(FieldInfo enumField)
        {
            // Only a DescriptionAttribute declared on the member itself is read.
            var descriptionAttribute = enumField.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
            return descriptionAttribute == null ? null : descriptionAttribute.Description;
        }

        /// <summary>
        /// Get the number of axes a certain sensor type makes use of
        /// </summary>
        /// <param name="sensorType">the sensor type to retrieve the number of axes for</param>
        /// <returns>the umber of axis the sensortype has</returns>
        public static int AxisCount(this SensorType sensorType)
        {
            // Types not listed, such as Temperature, Humidity or Custom, throw. Callers must
            // handle every kind they pass in.
            switch (sensorType)
            {
                case (SensorType.AmbientLight):
                case (SensorType.Pressure):
                case (SensorType.Proximity):
                case (SensorType.UV):
                case (SensorType.Generic):
                    // Single-value sensors report one axis.
                    return 1;

                case (SensorType.Compass2D):
                    return 2;

                case (SensorType.Accelerometer):
                case (SensorType.Gyro):
                case (SensorType.Magnometer):
                case (SensorType.Inclinometer):
                    return 3;

                // Four axes. This matches the W component carried by SensorData alongside X, Y and
                // Z.
                case (SensorType.DeviceOrientation):
                    return 4;

                default:
                    throw new Exception("Sensor not supported");
            }
        }

        /// <summary>
        /// Obtain whether the sensortype is supported in the automated datafile as well as the sensor data provider.
        /// </summary>
        /// <param name="sensorType">The sensortype to determine whether it's supported</param>
        /// <returns>Indicator whether the sensorType is supported</returns>
        public static bool SupportedInDataProvider(this SensorType sensorType)
        {
            // Decides whether a sensor type can appear in both the automated data file and the
            // data provider.
            switch (sensorType)
            {
                case (SensorType.Accelerometer):
                case (SensorType.Gyro):
                case (SensorType.AmbientLight):
                case (SensorType.Pressure):
                case (SensorType.Magnometer):
                case (SensorType.Proximity):
                case (SensorType.UV):
                case (SensorType.Temperature):
                case (SensorType.Humidity):
                    return true;

                // Compass2D and DeviceOrientation are listed to show they are excluded on purpose,
                // but they reach the same false as any unlisted type.
                case (SensorType.Compass2D):
                case (SensorType.DeviceOrientation):
                default: 
                    return false;
            }
        }
        
        /// <summary>
        /// This is the name of the sensor which is deprecated and has been renamed
        /// </summary>
        /// <param name="sensorType">The sensor that has a deprecated name</param>
        /// <returns>The deprecated name of the sensor is returned</returns>
        public static string DeprecatedAlsSensorName(this SensorType sensorType)
        {
            // The argument is not used. Every sensor type gets the ambient light sensor's old
            // name.
            return DEPRECATED_ALS_SENSOR_NAME;
        }

        /// <summary>
        /// Obtain the Enum from the name of a Sensor
        /// </summary>
        /// <param name="sensorType">The Name of the Sensor</param>
        /// <remarks>New sensors can be added in this mapping</remarks>
        /// <returns>The Enum representing the Sensor</returns>
        public static SensorType GetSensorTypeByName(string sensorType)
        {

            // Matching is case-insensitive through ToLower, which uses the current culture. A null
            // name throws here.
            switch (sensorType.ToLower())
            {
                case ("gyro"):
                case ("gyroscope"):
                    return SensorType.Gyro;
                case ("magnetometer"):
                case ("magnometer"):
                    return SensorType.Magnometer;
                case ("ambientlight"):
                case ("ambient light"):
                case ("ambientlightsensor"):
                // Luminity is the deprecated ambient light sensor name, so old data files still
                // map to AmbientLight.
                case ("luminity"):
                    return SensorType.AmbientLight;
                case ("pressure"):
                    return SensorType.Pressure;
                case ("proximity"):
                    return SensorType.Proximity;
                case ("uv"):
                    return SensorType.UV;
                case ("humidity"):
                    return SensorType.Humidity;
                case ("temperature"):
                    return SensorType.Temperature;
                case ("inclinometer"):
                    return SensorType.Inclinometer;
                case ("compass"):
                    return SensorType.Compass2D;
                case ("simpleorientation"):
                case ("simple orientation"):
                    return SensorType.SimpleOrientation;
                case ("custom"):
                    return SensorType.Custom;
                case ("deviceorientation"):
                case ("device orientation"):
                case ("orientation"):
                    return SensorType.DeviceOrientation;
                case ("unknown"):
                    return SensorType.Unknown;
                case ("generic"):
                    return SensorType.Generic;
                case ("accelerometer"):
                    return SensorType.Accelerometer;
                case ("human presence"):
                    return SensorType.HumanPresence;
                default:
                    SensorType st;
                    // The fallback parses the original string case-sensitively. A numeric string
                    // also succeeds, even for a value that names no member.
                    if (Enum.TryParse(sensorType, out st))
                    {
                        return st;
                    }
                    break;
            }

            // Any name not recognised ends here as Unknown rather than throwing, unlike AxisCount.
            return SensorType.Unknown;
        }
    }
}

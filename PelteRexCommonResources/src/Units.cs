/*
 * Converts float values between measurement units by trying one converter per quantity in turn:
 * acceleration, magnetic field, length, angle, temperature, pressure, time, then UV. Each
 * converter maps the input to one base unit and then to the target, and reports through its out
 * flag whether it recognised both units. When none does, a few dimensionless source units pass
 * through unchanged; any other pair throws NotSupportedException. Two tables give default units
 * per sensor type for two platforms.
 */
using System;
using System.Collections.Generic;

namespace PelteRex.CommonResources
{
    public static class Units
    {
        /// <summary>
        /// Standard gravity in m/s², used for g0 and mg0 conversions.
        /// </summary>
        public const float GRAVITY = 9.80665f;
        /// <summary>
        /// One milli-g in m/s², equal to GRAVITY / 1000.
        /// </summary>
        public const float MILLI_G_TO_M_SEC2 = 0.00980665f;
        /// <summary>
        /// Multiplying by this factor, about 57.2958, turns radians into degrees.
        /// </summary>
        public const float RADIAN_TO_DEGREE = 180f / (float)Math.PI;
        /// <summary>
        /// Equals 0.001; the UV converter also uses it as its milli-to-whole factor.
        /// </summary>
        public const float MS_TO_SEC = 1 / 1000f;

        #region Unit conversion functions

        public static float Convert(UnitsEnum fromUnit, UnitsEnum toUnit, float value)
        {
            // Identical units return at once, so a unit with no converter, such as lux to lux,
            // still succeeds.
            if (fromUnit == toUnit)
            {
                return value;
            }

            bool conevrtedSuccess;

            // A converter reports false when either unit is outside its quantity, so a
            // cross-quantity pair such as celsius to Bar falls through every converter.
            var coverted = ConvertAccelerometerUnits(fromUnit, toUnit, value, out conevrtedSuccess);
            if (conevrtedSuccess)
            {
                return coverted;
            }

            coverted = ConvertMagnotometerUnits(fromUnit, toUnit, value, out conevrtedSuccess);
            if (conevrtedSuccess)
            {
                return coverted;
            }

            coverted = ConvertPositionUnits(fromUnit, toUnit, value, out conevrtedSuccess);
            if (conevrtedSuccess)
            {
                return coverted;
            }

            coverted = ConvertAngleUnits(fromUnit, toUnit, value, out conevrtedSuccess);
            if (conevrtedSuccess)
            {
                return coverted;
            }

            coverted = ConvertedTemperatureUnits(fromUnit, toUnit, value, out conevrtedSuccess);
            if (conevrtedSuccess)
            {
                return coverted;
            }

            coverted = ConvertedPressureUnits(fromUnit, toUnit, value, out conevrtedSuccess);
            if (conevrtedSuccess)
            {
                return coverted;
            }

            coverted = ConvertedTimeUnits(fromUnit, toUnit, value, out conevrtedSuccess);
            if (conevrtedSuccess)
            {
                return coverted;
            }

            coverted = ConvertedUVUnits(fromUnit, toUnit, value, out conevrtedSuccess);
            if (conevrtedSuccess)
            {
                return coverted;
            }

            // Only the source unit is checked, so lux, presence, percentage and binary values come
            // back unchanged whatever the target, e.g. lux to celsius returns the input.
            switch (fromUnit)
            {
                case UnitsEnum.lux:
                case UnitsEnum.presence:
                case UnitsEnum.percentage:
                case UnitsEnum.binary:
                    coverted = value;
                    conevrtedSuccess = true;
                    break;
            }

            if (conevrtedSuccess)
            {
                return coverted;
            }

            throw new NotSupportedException("Unit conversion failed, no conversion found: from-" + fromUnit + " to-" + toUnit);
        }

        /// <summary>
        /// The base unit is milliUVI: UVI is multiplied by 1000 on entry and by MS_TO_SEC on exit,
        /// so 2.5 UVI becomes 2500 milliUVI and then 2.5 UVI again.
        /// </summary>
        private static float ConvertedUVUnits(UnitsEnum fromUnit, UnitsEnum toUnit, float value, out bool converted)
        {
            float fromValue = 0;
            converted = true;
            switch (fromUnit)
            {
                case UnitsEnum.milliUVI:
                    fromValue = value;
                    break;

                case UnitsEnum.UVI:
                    fromValue = value * 1000;
                    break;

                default:
                    converted = false;
                    return 0;
            }

            switch (toUnit)
            {
                case UnitsEnum.milliUVI:
                    return fromValue;

                case UnitsEnum.UVI:
                    return fromValue * MS_TO_SEC; //FIX Value, there is no conversation (1 UV is always 1000 millis UV)
                    
                default:
                    converted = false;
                    return 0;
            }
        }

        /// <summary>
        /// Goes through TimeSpan, so 1.5 hrs becomes 5400 sec or 5400000 ms; the double totals are
        /// narrowed to float on return.
        /// </summary>
        private static float ConvertedTimeUnits(UnitsEnum fromUnit, UnitsEnum toUnit, float value, out bool converted)
        {
            converted = true;
            TimeSpan t;
            switch (fromUnit)
            {
                case UnitsEnum.hrs:
                    t = TimeSpan.FromHours(value);
                    break;

                case UnitsEnum.sec:
                    t = TimeSpan.FromSeconds(value);
                    break;

                case UnitsEnum.ms:
                    t = TimeSpan.FromMilliseconds(value);
                    break;

                default:
                    converted = false;
                    return 0;
            }

            switch (toUnit)
            {
                case UnitsEnum.hrs:
                    return (float)t.TotalHours;

                case UnitsEnum.sec:
                    return (float)t.TotalSeconds;

                case UnitsEnum.ms:
                    return (float)t.TotalMilliseconds;

                default:
                    converted = false;
                    return 0;
            }
        }

        /// <summary>
        /// The base unit is bar: 1013.25 mBar becomes 1.01325 bar, and multiplying by 0.98692 gives
        /// about 1.0000 Standard_atmosphere. Entry and exit factors are rounded separately, so a
        /// round trip can differ in the last digits.
        /// </summary>
        private static float ConvertedPressureUnits(UnitsEnum fromUnit, UnitsEnum toUnit, float value, out bool converted)
        {
            converted = true;

            float convertValueToBar;
            switch (fromUnit)
            {
                case UnitsEnum.Pascal:
                    convertValueToBar = value / 100000;
                    break;
                case UnitsEnum.Bar:
                    convertValueToBar = value;
                    break;
                case UnitsEnum.mBar:
                    convertValueToBar = value / 1000;
                    break;
                case UnitsEnum.Standard_atmosphere:
                    convertValueToBar = value * 1.01325f;
                    break;
                case UnitsEnum.Technical_atmosphere:
                    convertValueToBar = value * 0.980665f;
                    break;
                case UnitsEnum.Torr:
                    convertValueToBar = value * 1.333224f / 1000;
                    break;
                case UnitsEnum.PSI:
                    convertValueToBar = value * 6.8948f / 100;
                    break;

                default:
                    converted = false;
                    return 0;
            }

            switch (toUnit)
            {
                case UnitsEnum.Pascal :
                    return convertValueToBar * 100000;

                case UnitsEnum.Bar :
                    return convertValueToBar;

                case UnitsEnum.mBar :
                    return convertValueToBar * 1000;

                case UnitsEnum.Standard_atmosphere :
                    return convertValueToBar * 0.98692f;

                case UnitsEnum.Technical_atmosphere :
                    return convertValueToBar * 1.0197f;

                case UnitsEnum.Torr :
                    return convertValueToBar * 750.06f;

                case UnitsEnum.PSI :
                    return convertValueToBar * 14.50377f;

                default:
                    converted = false;
                    return 0;
            }
        }

        /// <summary>
        /// The base unit is Celsius: 98.6 fahrenheit becomes (98.6 - 32) / 1.8 = 37 celsius, then
        /// 310.15 kelvin.
        /// </summary>
        private static float ConvertedTemperatureUnits(UnitsEnum fromUnit, UnitsEnum toUnit, float value, out bool converted)
        {
            converted = true;
            float valueInCelsius;
            switch (fromUnit)
            {
                case UnitsEnum.celsius:
                    valueInCelsius = value;
                    break;

                case UnitsEnum.kelvin:
                    valueInCelsius = value - 273.15f;
                    break;

                case UnitsEnum.fahrenheit:
                    valueInCelsius = (value - 32) * (1 / 1.8f);
                    break;

                default:
                    converted = false;
                    return 0;
            }

            switch (toUnit)
            {
                case UnitsEnum.celsius:
                    return valueInCelsius;
                case UnitsEnum.kelvin:
                    return valueInCelsius + 273.15f;
                case UnitsEnum.fahrenheit:
                    return valueInCelsius * 1.8f + 32;
                default:
                    converted = false;
                    return 0;
            }
        }

        /// <summary>
        /// The base unit is degrees. Plain angles and angular rates share the same cases, so radian
        /// converts to deg__sec as well, e.g. π rad__sec gives 180 deg__sec.
        /// </summary>
        private static float ConvertAngleUnits(UnitsEnum fromUnit, UnitsEnum toUnit, float value, out bool converted)
        {
            converted = true;
            float convertedValueInDegrees;
            switch (fromUnit)
            {
                case UnitsEnum.radian:
                case UnitsEnum.rad__sec:
                    convertedValueInDegrees = value * 180f / (float)Math.PI;
                    break;
                case UnitsEnum.degree:
                case UnitsEnum.deg__sec:
                    convertedValueInDegrees = value;
                    break;
                default:
                    converted = false;
                    return 0;
            }

            switch (toUnit)
            {
                case UnitsEnum.radian:
                case UnitsEnum.rad__sec:
                    return convertedValueInDegrees * (float)Math.PI / 180f;
                case UnitsEnum.degree:
                case UnitsEnum.deg__sec:
                    return convertedValueInDegrees;
                default:
                    converted = false;
                    return 0;
            }
        }

        /// <summary>
        /// The base unit is m/s²: 500 mg0 becomes 500 × 9.80665 / 1000 = 4.903325 m/s², which is
        /// 0.5 g0.
        /// </summary>
        private static float ConvertAccelerometerUnits(UnitsEnum fromUnit, UnitsEnum toUnit, float value, out bool converted)
        {
            converted = true;

            float meterSec2Value;
            switch (fromUnit)
            {
                case UnitsEnum.meters__sec2:
                    meterSec2Value = value;
                    break;

                case UnitsEnum.g0:
                    meterSec2Value = value * GRAVITY;
                    break;

                case UnitsEnum.mg0:
                    meterSec2Value = value * GRAVITY / 1000f;
                    break;

                default:
                    converted = false;
                    return 0;
            }

            switch (toUnit)
            {
                case UnitsEnum.meters__sec2:
                    return meterSec2Value;

                case UnitsEnum.g0:
                    return meterSec2Value / GRAVITY;

                case UnitsEnum.mg0:
                    return meterSec2Value * 1000 / GRAVITY;

                default:
                    converted = false;
                    return 0;
            }
        }

        /// <summary>
        /// The base unit is meters: 250 cm becomes 2.5 meter, then 2500 mm. When converted is
        /// false, Convert ignores the returned value.
        /// </summary>
        private static float ConvertPositionUnits(UnitsEnum fromUnit, UnitsEnum toUnit, float value, out bool converted)
        {
            float valueInMeters = 0;
            converted = true;
            switch (fromUnit)
            {
                case UnitsEnum.km:
                    valueInMeters = value * 1000;
                    break;

                case UnitsEnum.meter:
                    valueInMeters = value;
                    break;
                case UnitsEnum.cm:
                    valueInMeters = value / 100;
                    break;
                case UnitsEnum.mm:
                    valueInMeters = value / 1000;
                    break;
                default:
                    converted = false;
                    return valueInMeters;
            }

            switch (toUnit)
            {
                case UnitsEnum.km:
                    return valueInMeters / 1000;
                case UnitsEnum.meter:
                    return valueInMeters;
                case UnitsEnum.cm:
                    return valueInMeters * 100;
                case UnitsEnum.mm:
                    return valueInMeters * 1000;

                default:
                    converted = false;
                    return valueInMeters;
            }
        }

        /// <summary>
        /// The base unit is milligauss: 1 gauss is 1000, 1 microTesla is 10, 1 miliTesla is 10000
        /// and 1 tesla is 10000000. For example, 50 microTesla becomes 500 milliGauss, which is 0.5
        /// gauss.
        /// </summary>
        private static float ConvertMagnotometerUnits(UnitsEnum fromUnit, UnitsEnum toUnit, float value, out bool converted)
        {
            converted = true;
            float valueInMilliG;
            switch (fromUnit)
            {
                case UnitsEnum.milliGauss:
                    valueInMilliG = value;
                    break;

                case UnitsEnum.microTesla:
                    valueInMilliG = value * 10.0f;
                    break;

                case UnitsEnum.tesla:
                    valueInMilliG = value * 10000000;
                    break;

                case UnitsEnum.miliTesla:
                    valueInMilliG = value * 10000;
                    break;

                case UnitsEnum.gauss:
                    valueInMilliG = value * 1000;
                    break;

                default:
                    converted = false;
                    return 0;
            }

            switch (toUnit)
            {
                case UnitsEnum.milliGauss:
                    return valueInMilliG;

                case UnitsEnum.microTesla:
                    return valueInMilliG * 0.1f;

                case UnitsEnum.tesla:
                    return valueInMilliG * 0.0000001f;

                case UnitsEnum.miliTesla:
                    return (valueInMilliG * 0.0001f);

                case UnitsEnum.gauss:
                    return (valueInMilliG * 0.001f);

                default:
                    converted = false;
                    return 0;
            }
        }

        /// <summary>
        /// Default unit per sensor type for one platform. Only six types have entries, so indexing
        /// with UV, Proximity or Humidity throws KeyNotFoundException. Readonly fixes the reference
        /// only; the dictionary contents can still change.
        /// </summary>
        public static readonly IDictionary<SensorType, UnitsEnum> WindowsSensorRecordDefaultUnitsByType = new Dictionary<SensorType, UnitsEnum>()
                                                                                                           {
                                                                                                               {SensorType.Accelerometer, UnitsEnum.g0},
                                                                                                               {SensorType.Gyro, UnitsEnum.deg__sec},
                                                                                                               {SensorType.Magnometer, UnitsEnum.milliGauss},
                                                                                                               {SensorType.Pressure, UnitsEnum.Bar},
                                                                                                               {SensorType.AmbientLight, UnitsEnum.lux},
                                                                                                               {SensorType.Temperature, UnitsEnum.celsius}
                                                                                                           };

        /// <summary>
        /// The same six sensor types with the other platform's units. Passing both tables' entries
        /// to Convert maps a value between the two platforms, e.g. Gyro rad__sec to deg__sec.
        /// </summary>
        public static readonly IDictionary<SensorType, UnitsEnum> AndroidSensorRecordDefaultUnitsByType = new Dictionary<SensorType, UnitsEnum>()
                                                                                                           {
                                                                                                               {SensorType.Accelerometer, UnitsEnum.meters__sec2},
                                                                                                               {SensorType.Gyro, UnitsEnum.rad__sec},
                                                                                                               {SensorType.Magnometer, UnitsEnum.microTesla},
                                                                                                               {SensorType.Pressure, UnitsEnum.mBar},
                                                                                                               {SensorType.AmbientLight, UnitsEnum.lux},
                                                                                                               {SensorType.Temperature, UnitsEnum.celsius}
                                                                                                           };
        #endregion
    }
}

/*
 * Maps a numeric PNR usage ID onto SensorType. IDs from 0 up to 0xDF go through one table, and all
 * other IDs, including negatives, go through a second table covering the 0x2xx range and 0x300.
 * Several sensor types can be reached from both tables, and unlisted IDs give Unknown.
 */
namespace PelteRex.CommonResources.PNRHelpers
{
    /// <summary>
    /// Class for static mapping from Usage Id (remember - it's PNR implementation this is not codewhacker API)
    /// </summary>
    public class SensorTypeMapping
    {
        /// <summary>
        /// Simple Enum mapping
        /// </summary>
        /// <param name="sensorTypeID">USB PNR Usage Type</param>
        /// <returns>Intercom Type</returns>
        public static SensorType MappingFromUsageID(short sensorTypeID)
        {
            // IDs of 0xE0 and above, and negative IDs, skip this table. For example, 0x7B gives
            // Gravity here, and 0x209 gives Gravity in the second table.
            if (sensorTypeID >= 0 && sensorTypeID < 0xE0)
            {
                switch (sensorTypeID)
                {
                    // Human Presence  - status - maps with proximity
                    case 0x11:
                        return SensorType.HumanPresence;
                    // Pressure - in hPa
                    case 0x31:
                        return SensorType.Pressure;
                    // Humidity - in %
                    case 0x32:
                        return SensorType.Humidity;
                    // Temperature - in Celcius
                    case 0x33:
                        return SensorType.Temperature;
                    // AmbientLight - Lux
                    case 0x41:
                        return SensorType.AmbientLight;
                    // UV (x, y -min/max) maps UI 
                    case 0x45:
                        return SensorType.UV; 
                    // Accelerometer 3D - G force                            
                    case 0x73:
                        return SensorType.Accelerometer;
                    // GyroRate 3D - Degree/sec     
                    case 0x76:
                        return SensorType.Gyro;
                    // Gravity 3D - in meters/second squared     
                    case 0x7B:
                        return SensorType.Gravity;                
                    // Linear Accelerometer 3D - G force   
                    case 0x7C:
                        return SensorType.LinearAccelerometer;
                    // Compass 3D             
                    case 0x83:
                        return SensorType.Compass;
                    // Inclinometer 3D      
                    case 0x86:
                        return SensorType.Inclinometer;
                    // DeviceOrientation Quaternion maps MS
                    case 0x8A:
                        return SensorType.DeviceOrientation;
                    // 0x8E and 0x8F map to the same orientation types that the second table gives
                    // for 0x200 and 0x205.
                    case 0x8E:
                        return SensorType.RelativeOrientation;
                    case 0x8F:
                        return SensorType.SimpleOrientation;
                    // Activity (status)      
                    case 0xB1:
                        return SensorType.Activity;
                    // 0xB4 gives Pedometer here, just as 0x230 does below.
                    case 0xB4:
                        return SensorType.Pedometer;
                    // GeomagneticOrientation        
                    case 0xC1:
                        return SensorType.GeomagneticOrientation;
                    // Magnometer 3D    
                    case 0xC2:
                        return SensorType.Magnometer;

                    // An ID below 0xE0 that is not listed here returns Unknown directly and is
                    // never looked up in the second table.
                    default:
                        return SensorType.Unknown;
                }
            }

            // IDs from 0xE0 to 0x1FF also reach this switch, and all of them fall through to
            // Unknown.
            switch (sensorTypeID)
            {
                case 0x200:
                    return SensorType.RelativeOrientation;
                case 0x201:
                    return SensorType.GeomagneticOrientation;
                case 0x202:
                    return SensorType.LinearAccelerometer;
                case 0x205:
                    return SensorType.SimpleOrientation;
                case 0x209:
                    return SensorType.Gravity;
                case 0x20F:
                    return SensorType.Magnometer;
                case 0x230:
                    return SensorType.Pedometer;
                case 0x232:
                    return SensorType.Activity;
                case 0x250:
                    return SensorType.UV;
                // These 26 IDs have no dedicated type and are all reported as Custom rather than
                // Unknown, so a Custom result on its own does not tell which of them was given.
                case 0x203:
                case 0x204:
                case 0x20B:
                case 0x210:
                case 0x211:
                case 0x212:
                case 0x213:
                case 0x214:
                case 0x215:
                case 0x216:
                case 0x217:
                case 0x218:
                case 0x219:
                case 0x231:
                case 0x233:
                case 0x234:
                case 0x235:
                case 0x236:
                case 0x237:
                case 0x238:
                case 0x240:
                case 0x241:
                case 0x242:
                case 0x24F:
                case 0x270:
                case 0x300:
                    return SensorType.Custom;
                // Any other ID, such as 0x206 or a negative value, gives Unknown.
                default:
                    return SensorType.Unknown;
            }
        }
    }
}

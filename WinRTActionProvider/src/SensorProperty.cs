/*
 * Maps raw sensor identifiers to readable names through two static lookup tables and has no
 * methods of its own. PnP property keys, written as a braced GUID, a comma and a property number,
 * are looked up in PnpPropertyDictionary. Bare GUID strings for sensor categories and types are
 * looked up in TypeCategoryDictionary. Both tables are public static fields, created once when the
 * class is first used and shared by every caller. Any code that adds, removes or replaces entries
 * therefore changes them for every other reader in the process.
 */
using Windows.Devices.Enumeration;
using System.Collections.Generic;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;

namespace WinRTActionProvider
{
    /// <summary>
    /// All PnP keys share one braced GUID and differ only in the number after the comma, so finding
    /// property 6 needs the exact string "{D4247382-969D-4F24-BB14-FB9671870BBF},6". A space after
    /// the comma, missing braces or lowercase hex finds no entry under the default ordinal
    /// comparer. The indexer throws KeyNotFoundException for a missing key, while TryGetValue
    /// returns false. Adding an entry whose key is already present makes the collection initializer
    /// throw ArgumentException. That surfaces as TypeInitializationException on the first access to
    /// either table.
    /// </summary>
    public class SensorProperty
    {
        #region dictionary
        /// <summary>
        /// The dictionary of string's pair, which are properties of the device object 
        /// Key: less readability;
        /// Value: more readability.
        /// </summary>
        public static Dictionary<string, string> PnpPropertyDictionary = new Dictionary<string, string>
        {
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},2", "Sensor_Type" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},3", "Sensor_Category" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},4", "Sensor_ConnectionType" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},5", "Sensor_IsPrimary" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},6", "Sensor_Name" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},7", "Sensor_Manufacturer" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},8", "Sensor_Model" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},9", "Sensor_PersistentUniqueId" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},10", "Sensor_VendorDefinedSubType" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},20", "Sensor_State" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},21", "Sensor_MinimumDataInterval_Ms" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},22", "Sensor_MaximumDataFieldSize_Bytes" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},23", "Sensor_Power_Milliwatts" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},24", "SensorHistory_MaxSize_Bytes" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},25", "SensorHistory_Interval_Ms" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},26", "SensorHistory_MaximumRecordSize_Bytes" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},27", "Sensor_FifoReservedSize_Samples" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},28", "Sensor_FifoMaxSize_Samples" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},29", "Sensor_WakeCapable" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},30", "LightSensor_ResponseCurve" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},40", "OrientationSensor_GyroscopeUsed" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},50", "SensorDataField_Resolution" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},51", "SensorDataField_RangeMinimum" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},52", "SensorDataField_RangeMaximum" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},60", "SensorData_SupportedActivityStates" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},61", "SensorData_MinimumDetectionIntervals_Ms" },
            { "{D4247382-969D-4F24-BB14-FB9671870BBF},70", "SensorData_SupportedStepTypes" },
        };

        /// <summary>
        /// Keys are bare uppercase GUIDs without braces, unlike the PnP keys above. The default
        /// comparer is case-sensitive, so a lowercase GUID string finds no entry. Category and
        /// type names share this one table.
        /// </summary>
        public static Dictionary<string, string> TypeCategoryDictionary = new Dictionary<string, string>
        {
            { "C317C286-C468-4288-9975-D4C4587C442C", "SensorCategory_All" },
            { "CA19690F-A2C7-477D-A99E-99EC6E2B5648", "SensorCategory_Biometric" },
            { "FB73FCD8-FC4A-483C-AC58-27B691C6BEFF", "SensorCategory_Electrical" },
            { "323439AA-7F66-492B-BA0C-73E9AA0A65D5", "SensorCategory_Environmental" },
            { "17A665C0-9063-4216-B202-5C7A255E18CE", "SensorCategory_Light" },
            { "BFA794E4-F964-4FDB-90F6-51056BFE4B44", "SensorCategory_Location" },
            { "8D131D68-8EF7-4656-80B5-CCCBD93791C5", "SensorCategory_Mechanical" },
            { "CD09DAF1-3B2E-4C3D-B598-B5E5FF93FD46", "SensorCategory_Motion" },
            { "9E6C04B6-96FE-4954-B726-68682A473F69", "SensorCategory_Orientation" },
            { "2C90E7A9-F4C9-4FA2-AF37-56D471FE5A3D", "SensorCategory_Other" },
            { "F1609081-1E12-412B-A14D-CBB0E95BD2E5", "SensorCategory_PersonalActivity" },
            { "B000E77E-F5B5-420F-815D-0270A726F270", "SensorCategory_Scanner" },
            { "2BEAE7FA-19B0-48C5-A1F6-B5480DC206B0", "SensorCategory_Unsupported" },
            { "C2FB0F5F-E2D2-4C78-BCD0-352A9582819D", "SensorType_Accelerometer3D" },
            { "9D9E0118-1807-4F2E-96E4-2CE57142E196", "SensorType_ActivityDetection" },
            { "97F115C8-599A-4153-8894-D2D12899918A", "SensorType_AmbientLight" },
            { "0E903829-FF8A-4A93-97DF-3DCBDE402288", "SensorType_Barometer" },
            { "E83AF229-8640-4D18-A213-E22675EBB2C3", "SensorType_Custom" },
            { "ADE4987F-7AC4-4DFA-9722-0A027181C747", "SensorType_FloorElevation" },
            { "E77195F8-2D1F-4823-971B-1C4467556C9D", "SensorType_GeomagneticOrientation" },
            { "03B52C73-BB76-463F-9524-38DE76EB700B", "SensorType_GravityVector" },
            { "09485F5A-759E-42C2-BD4B-A349B75C8643", "SensorType_Gyrometer3D" },
            { "5C72BF67-BD7E-4257-990B-98A3BA3B400A", "SensorType_Humidity" },
            { "038B0283-97B4-41C8-BC24-5FF1AA48FEC7", "SensorType_LinearAccelerometer" },
            { "55E5EFFB-15C7-40DF-8698-A84B7C863C53", "SensorType_Magnetometer3D" },
            { "CDB5D8F7-3CFD-41C8-8542-CCE622CF5D6E", "SensorType_Orientation" },
            { "B19F89AF-E3EB-444B-8DEA-202575A71599", "SensorType_Pedometer" },
            { "5220DAE9-3179-4430-9F90-06266D2A34DE", "SensorType_Proximity" },
            { "40993B51-4706-44DC-98D5-C920C037FFAB", "SensorType_RelativeOrientation" },
            { "86A19291-0482-402C-BF4C-ADDAC52B1C39", "SensorType_SimpleDeviceOrientation" },
            { "04FD0EC4-D5DA-45FA-95A9-5DB38EE19306", "SensorType_Temperature" },
        };
        #endregion dictionary

    }
}

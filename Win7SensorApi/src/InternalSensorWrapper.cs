using PelteRex.CommonResources;
using PelteRex.CommonResources.PNRHelpers;
using PortableDeviceApiLib;
using SensorViewer.Common;
using SensorViewer.Common.Interfaces;
using SensorViewer.Common.SensorValue;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Windows7.Sensors;
using Windows7.Sensors.Internal;

namespace Win7SensorApi
{
    /// <summary>
    /// One instance wraps one Sensor; the cache is filled during construction and later changed by
    /// UpdateAllSensorProperties, ConvertSensorProperty, the setters and GetUpdatedSensitivity.
    /// </summary>
    internal class InternalSensorWrapper
    {
        /// <summary>
        /// Filled once by the static constructor; enum values with no case in
        /// InitializeWellKnowTypes have no entry, so their GUIDs resolve to SensorType.Unknown.
        /// </summary>
        private static readonly Dictionary<SensorType, Guid> _wellKnownSensorTypes = new Dictionary<SensorType, Guid>();
        /// <summary>
        /// Cache of converted property values. ConvertSensorProperty returns an existing entry
        /// instead of reading the device again, so code that needs a fresh value removes the entry
        /// first.
        /// </summary>
        private readonly IDictionary<Win7SensorDataField, ISensorValue<object>> _sensorFields;
        /// <summary>
        /// Set by UpdateAllSensorProperties, whose two exits both leave it non-null.
        /// </summary>
        private GeneralSensor _generalSensor;

        /// <summary>
        /// Runs before the first use of the class, so GetSensorTypeByGuid always sees the complete
        /// table.
        /// </summary>
        static InternalSensorWrapper()
        {
            InitializeWellKnowTypes();
        }

        /// <summary>
        /// Reads and converts all properties right away, so the device is queried during
        /// construction and any exception not turned into an error value propagates out of the
        /// constructor.
        /// </summary>
        public InternalSensorWrapper(Sensor win7ApiSensor)
        {
            SensorLock = new object();
            Win7ApiSensor = win7ApiSensor;
            _sensorFields = new Dictionary<Win7SensorDataField, ISensorValue<object>>();
            UpdateAllSensorProperties();
        }

        /// <summary>
        /// Exposed for callers; no member of this class takes this lock.
        /// </summary>
        public object SensorLock { get; private set; }
        public Sensor Win7ApiSensor { get; private set; }
        public GeneralSensor GeneralSensor { get { return _generalSensor; } }

        public IDictionary<Win7SensorDataField, ISensorValue<object>> SensorFields { get { return _sensorFields; } }

        //NOTE: ReportInterval is in milliseconds
        public uint ReportInterval
        {
            // Reads the live value from the sensor on every get and mirrors it into the cached
            // current-report-interval entry.
            get
            {
                var ret = Win7ApiSensor.ReportInterval;
                UpdatePrimitiveField(SensorPropertyKeys.SensorPropertyCurrentReportInterval, ret);
                return ret;
            }
            set
            {
                // Only values below the minimum are rejected, before the sensor is touched; with a
                // minimum of 16, a value of 16 is accepted and 15 throws.
                if (value < Win7ApiSensor.MinReportInterval)
                    throw new System.Exception(string.Format("The ReportInterval with value {0} Should be greater than the MinReportInterval = {1}", value, Win7ApiSensor.MinReportInterval));
                Win7ApiSensor.ReportInterval = value;
                UpdatePrimitiveField(SensorPropertyKeys.SensorPropertyCurrentReportInterval, value);
            }
        }

        /// <summary>
        /// Only replaces the cached state entry with the given value; nothing is sent to the
        /// sensor.
        /// </summary>
        internal void SetSensorState(PelteRex.CommonResources.SensorState sensorState)
        {
            UpdatePrimitiveField(SensorPropertyKeys.SensorPropertyState, sensorState);
        }

        /// <summary>
        /// Returns the cached value for the field if one exists; otherwise reads the property as a
        /// PROPVARIANT, picks a conversion by its variant type and caches the result. propertyValue
        /// is the already fetched value, used for empty and primitive variants.
        /// </summary>
        private ISensorValue<object> ConvertSensorProperty(Win7SensorDataField win7SensorDataField, PropertyKey propertyKey, object propertyValue)
        {
            var win7ApiSensor = Win7ApiSensor;

            ISensorValue<object> retValue;
            if (_sensorFields.TryGetValue(win7SensorDataField, out retValue))
            {
                return retValue;
            }

            var propVariant = default(PROPVARIANT);
            // Set only after GetPropertyAsPropVariant succeeds, so the finally block never clears
            // a variant that was not filled.
            bool mustDispose = false;

            try
            {
                win7ApiSensor.GetPropertyAsPropVariant(propertyKey, out propVariant);
                mustDispose = true;
                // A VT_UNKNOWN variant holds a nested value collection; ReadPerDataFieldProperties
                // unpacks it and releases the COM object it is given.
                if (propVariant.VarType == VarEnum.VT_UNKNOWN)
                {
                    var dataFieldValues = propVariant.Value as IPortableDeviceValues;
                    retValue = dataFieldValues != null ? ReadPerDataFieldProperties(win7ApiSensor, win7SensorDataField, dataFieldValues) : new SensorErrorValue(new NotSupportedException(string.Format("Cannot parse the value field {0}", win7SensorDataField)));
                }
                else if (propVariant.VarType == VarEnum.VT_EMPTY)
                {
                    //NOTE: an empty variant is read through the property value, which holds the collection of collections
                    var dataFieldValues = propertyValue as IPortableDeviceValues;
                    // When the nested collection has no items, ReadPerDataFieldProperties returns
                    // null, and that null is cached as the field's value.
                    retValue = dataFieldValues != null ? ReadPerDataFieldProperties(win7ApiSensor, win7SensorDataField, dataFieldValues) : new SensorErrorValue(new NotSupportedException(string.Format("Cannot parse the value field {0}", win7SensorDataField)));
                }
                else
                {
                    // Any other variant type is stored as the primitive value passed in, not as
                    // the variant just read.
                    retValue = new SensorPrimitiveValue(propertyValue);
                }

                // The not-supported error values built above are cached like any other result, but
                // a thrown exception skips this line, so a failed read is tried again on the next
                // call.
                _sensorFields.Add(win7SensorDataField, retValue);
                return retValue;
            }
            catch (Exception ex)
            {
                return new SensorErrorValue(ex);
            }
            finally
            {
                if (mustDispose)
                    propVariant.Clear();
            }
        }

        /// <summary>
        /// Drops the cached sensitivity entry so ConvertSensorProperty reads the device again
        /// instead of returning the old value; the fresh result is cached and returned.
        /// </summary>
        public ISensorValue<object> GetUpdatedSensitivity()
        {
            var sensorChgSensitivitySensorPropKey = SensorPropertyKeys.SensorPropertyChangeSensitivity;
            var sensorChgSensitivityDataField = new Win7SensorDataField(SensorPropertyKeys.SENSOR_PROPERTY_CHANGE_SENSITIVITY, SensorPropertyKeys.SensorPropertyChangeSensitivity.Name);
            _sensorFields.Remove(sensorChgSensitivityDataField);
            return ConvertSensorProperty(sensorChgSensitivityDataField, sensorChgSensitivitySensorPropKey.PropertyKey, Win7ApiSensor.GetProperty(sensorChgSensitivitySensorPropKey.PropertyKey));
        }

        /// <summary>
        /// Writes the per-field sensitivities through SetProperty, then re-reads them so
        /// SensorFields holds what the device reports rather than what was requested. Exceptions
        /// from SetProperty reach the caller, and the re-read is then skipped.
        /// </summary>
        public void SetSensitivity(IDictionary<Win7SensorDataField, object> valuesMap)
        {
            //NOTE: Sample values {{LinX=0.700000, LinY=0.800000, LinZ=0.600000}};

            SetProperty(SensorPropertyKeys.SENSOR_PROPERTY_CHANGE_SENSITIVITY, valuesMap);
            GetUpdatedSensitivity();
        }

        /// <summary>
        /// Rebuilds the cache and the GeneralSensor from scratch. A property whose conversion
        /// yields an error value is skipped for the rewrites and the identity search, though that
        /// error value may already sit in the cache.
        /// </summary>
        public void UpdateAllSensorProperties()
        {
            _sensorFields.Clear();
            var spValues = Win7ApiSensor.GetAllPropertiesAsIDictionary();
            string serialNumberValue = null;
            string description = null;
            string friendlyName = null;
            var spUniqueId = new Guid();
            string devicePath = null;
            // Counts the five identity properties still to be found: serial number, unique id,
            // description, friendly name and device id. It drops by at most one per property,
            // because each field matches only one key.
            int missedPropertiesCount = 5;
            var sensorType = GetSensorTypeByGuid(Win7ApiSensor.TypeID);
            bool setEvents = false;
            bool setSchemaVersion = false;
            bool setBasePath = false;
            bool setRelativePath = false;
            foreach (var kvp in spValues)
            {
                var key = kvp.Key;
                var win7SensorDataField = new Win7SensorDataField(key, key.ToFriendlyString(Win7ApiSensor));
                var sensorPropVal = ConvertSensorProperty(win7SensorDataField, key, kvp.Value);
                if (sensorPropVal is SensorErrorValue)
                    continue;

                // Once all five are found, the GeneralSensor is built on the next pass. Because
                // the field is reset to null at the end of every pass, the object that survives is
                // the one built after the loop.
                if (missedPropertiesCount == 0)
                {
                    if (_generalSensor != null)
                        continue;
                    CreateGeneralSensor(sensorType, serialNumberValue, description, friendlyName, devicePath, spUniqueId);
                }

                // State values whose string form parses as an integer defined in
                // Windows7.Sensors.SensorState are replaced by the converted state. Null stays
                // null, and anything else, such as a non-numeric string, is kept as read.
                if (!setBasePath)
                    setEvents = SensorValueUpdate<object>(SensorPropertyKeys.SENSOR_PROPERTY_STATE, win7SensorDataField, sensorPropVal,
                        (value) =>
                        {
                            if (value == null)
                                return null;
                            int sensorState;
                            if (!int.TryParse(value.ToString(), out sensorState))
                                return value;
                            if (!Enum.IsDefined(typeof(Windows7.Sensors.SensorState), sensorState))
                                return value;
                            return Win7SensorApiUtils.ConvertSensorState((Windows7.Sensors.SensorState)sensorState);
                        });

                // Same rewrite for the connection type, mapped onto SensorConnectionTypes when the
                // integer is a defined value.
                if (!setRelativePath)
                    setEvents = SensorValueUpdate<object>(SensorPropertyKeys.SENSOR_PROPERTY_CONNECTION_TYPE, win7SensorDataField, sensorPropVal,
                        (value) =>
                        {
                            if (value == null)
                                return null;
                            int connectionType;
                            if (!int.TryParse(value.ToString(), out connectionType))
                                return value;
                            if (!Enum.IsDefined(typeof(SensorConnectionTypes), connectionType))
                                return value;
                            return (SensorConnectionTypes)connectionType;
                        });
                // For the sensor type, the string form is parsed as a GUID and replaced by the
                // name of the matching entry in SensorValuesStorage.SensorTypes; unparsable or
                // unknown GUIDs keep the original string.
                if (!setEvents)
                    setEvents = SensorValueUpdate<string>(SensorPropertyKeys.SENSOR_PROPERTY_TYPE, win7SensorDataField, sensorPropVal,
                     (s) =>
                     {
                         if (s == null)
                             return null;
                         Guid sensorTypeGuid;
                         if ((Win7SensorApiUtils.TryGetGuidFromString(s, out sensorTypeGuid)))
                         {
                             var sensorGuid = SensorValuesStorage.SensorTypes.FirstOrDefault(sg => sg.Guid == sensorTypeGuid);
                             if (sensorGuid != null)
                                 return sensorGuid.Name;
                         }

                         return s;
                     });

                // Maps the category GUID string to a name from
                // SensorValuesStorage.SensorCategories in the same way; once the category has been
                // rewritten, later properties skip this check.
                if (!setSchemaVersion)
                    setSchemaVersion = SensorValueUpdate<string>(SensorPropertyKeys.WPD_FUNCTIONAL_OBJECT_CATEGORY, win7SensorDataField, sensorPropVal,
                     (s) =>
                     {
                         if (s == null)
                             return null;
                         Guid sensorTypeGuid;
                         if ((Win7SensorApiUtils.TryGetGuidFromString(s, out sensorTypeGuid)))
                         {
                             var sensorGuid = SensorValuesStorage.SensorCategories.FirstOrDefault(sg => sg.Guid == sensorTypeGuid);
                             if (sensorGuid != null)
                                 return sensorGuid.Name;
                         }

                         return s;
                     });

                // The null and default checks keep a value, once found, from being overwritten. A
                // matching property with a null value still counts as found but leaves its
                // variable unset: a null serial number, for example, lowers the count to 4, and
                // CreateGeneralSensor then takes its path without a LUID.
                if (serialNumberValue == null && CheckForSensorValue(SensorPropertyKeys.SENSOR_PROPERTY_SERIAL_NUMBER, win7SensorDataField, sensorPropVal, out serialNumberValue))
                    --missedPropertiesCount;
                else if (spUniqueId == default(Guid) && CheckForSensorValue(SensorPropertyKeys.SENSOR_PROPERTY_PERSISTENT_UNIQUE_ID, win7SensorDataField, sensorPropVal, out spUniqueId))
                    --missedPropertiesCount;
                else if (description == null && CheckForSensorValue(SensorPropertyKeys.SENSOR_PROPERTY_DESCRIPTION, win7SensorDataField, sensorPropVal, out description))
                    --missedPropertiesCount;
                else if (friendlyName == null && CheckForSensorValue(SensorPropertyKeys.SENSOR_PROPERTY_FRIENDLY_NAME, win7SensorDataField, sensorPropVal, out friendlyName))
                    --missedPropertiesCount;
                else if (devicePath == null && CheckForSensorValue(SensorPropertyKeys.SENSOR_PROPERTY_DEVICE_ID, win7SensorDataField, sensorPropVal, out devicePath))
                    --missedPropertiesCount;

                _generalSensor = null;
            }

            // None of the five identity properties were found, which includes an empty property
            // set, so only the sensor type is known.
            if (missedPropertiesCount == 5)
            {
                _generalSensor = new GeneralSensor(sensorType);
                return;
            }

            // Builds from whatever was found; missing strings are passed as null, and a missing
            // unique id is passed as the empty Guid, which CreateGeneralSensor ignores.
            CreateGeneralSensor(sensorType, serialNumberValue, description, friendlyName, devicePath, spUniqueId);
        }

        /// <summary>
        /// Replaces the cached value of the matching field with updateAction's result, wrapped as a
        /// primitive. It returns false and leaves the cache untouched when the field is not
        /// expectedPropertyKey or its value is not primitive. Removing before adding keeps Add from
        /// throwing on the existing key.
        /// </summary>
        private bool SensorValueUpdate<T>(PropertyKey expectedPropertyKey, Win7SensorDataField dataField, ISensorValue<object> propValue, Func<T, object> updateAction)
        {
            T foundValue;
            if (!CheckForSensorValue(expectedPropertyKey, dataField, propValue, out foundValue))
                return false;
            var updatedValue = updateAction(foundValue);
            _sensorFields.Remove(dataField);
            _sensorFields.Add(dataField, new SensorPrimitiveValue(updatedValue));
            return true;
        }

        /// <summary>
        /// Matches by GUID and property id. For T of string it returns the value's FriendlyString;
        /// for any other T the raw value is cast, so it must be a boxed T or the cast throws. A
        /// null value counts as a match, with foundValue left at default(T).
        /// </summary>
        private bool CheckForSensorValue<T>(PropertyKey expectedPropertyKey, Win7SensorDataField dataField, ISensorValue<object> propValue, out T foundValue)
        {
            foundValue = default(T);
            if (dataField.DataFieldGuid == expectedPropertyKey.m_guid && dataField.DataFieldId == expectedPropertyKey.m_pid)
            {
                var primitiveNamedValue = propValue as SensorPrimitiveValue;
                if (primitiveNamedValue == null)
                    return false;
                if (primitiveNamedValue.Value == null)
                    return true;
                foundValue = (T)(typeof(T) == typeof(string) ? primitiveNamedValue.FriendlyString : primitiveNamedValue.Value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The count check turns repeated calls into no-ops. Enum values without a case reach the
        /// default branch, whose continue moves on to the next enum value without adding an entry.
        /// </summary>
        private static void InitializeWellKnowTypes()
        {
            if (_wellKnownSensorTypes.Count > 0)
                return;

            foreach (var wellKnownType in Enum.GetValues(typeof(SensorType)).Cast<SensorType>())
            {
                //NOTE: There are some types with no known GUIDs, skip it
                Guid foundType;
                switch (wellKnownType)
                {
                    case SensorType.Accelerometer3D:
                        foundType = SensorTypes.SENSOR_TYPE_ACCELEROMETER_3D;
                        break;
                    case SensorType.AmbientLight:
                        foundType = SensorTypes.SENSOR_TYPE_AMBIENT_LIGHT;
                        break;
                    case SensorType.Gyrometer3D:
                        foundType = SensorTypes.SENSOR_TYPE_GYROMETER_3D;
                        break;
                    case SensorType.Humidity:
                        foundType = SensorTypes.SENSOR_TYPE_ENVIRONMENTAL_HUMIDITY;
                        break;
                    case SensorType.Magnetometer3D:
                        foundType = SensorTypes.SENSOR_TYPE_COMPASS_3D;
                        break;
                    case SensorType.PressureBarometer:
                        foundType = SensorTypes.SENSOR_TYPE_ENVIRONMENTAL_ATMOSPHERIC_PRESSURE;
                        break;
                    case SensorType.PresenceDetection:
                        foundType = SensorTypes.SENSOR_TYPE_HUMAN_PRESENCE;
                        break;
                    case SensorType.Inclinometer3D:
                        foundType = SensorTypes.SENSOR_TYPE_INCLINOMETER_3D;
                        break;
                    case SensorType.Orientation:
                        foundType = SensorTypes.SENSOR_TYPE_DEVICE_ORIENTATION;
                        break;
                    case SensorType.Compass2D:
                        foundType = SensorTypes.SENSOR_TYPE_COMPASS_2D;
                        break;
                    case SensorType.TemperatureAmbient:
                        foundType = SensorTypes.SENSOR_TYPE_ENVIRONMENTAL_TEMPERATURE;
                        break;
                    case SensorType.AggregatedSimpleDeviceOrientation:
                        foundType = SensorValuesStorage.SENSOR_TYPE_AGGREGATED_SIMPLE_DEVICE_ORIENTATION.Guid;
                        break;
                    case SensorType.Activity:
                        foundType = SensorValuesStorage.SENSOR_TYPE_ACTIVITY.Guid;
                        break;
                    case SensorType.Pedometer:
                        foundType = SensorValuesStorage.SENSOR_TYPE_PEDOMETER.Guid;
                        break;
                    case SensorType.Gravity3D:
                        foundType = SensorValuesStorage.SENSOR_TYPE_GRAVITY.Guid;
                        break;
                    case SensorType.LinearAccelerometer3D:
                        foundType = SensorValuesStorage.SENSOR_TYPE_LINEAR_ACCELEROMETER.Guid;
                        break;
                    case SensorType.RelativeOrientation3D:
                        foundType = SensorValuesStorage.SENSOR_TYPE_RELATIVE_ORIENTATION.Guid;
                        break;
                    case SensorType.GeomagneticOrientation:
                        foundType = SensorValuesStorage.SENSOR_TYPE_GEOMAGNETIC_ORIENTATION.Guid;
                        break;
                    case SensorType.SerialPortNMEA:
                        // SerialPortNMEA is keyed to the generic custom sensor type GUID, so a
                        // sensor reporting that GUID can resolve to SerialPortNMEA.
                        foundType = SensorTypes.SENSOR_TYPE_CUSTOM;
                        break;
                    default:
                        continue;
                }

                _wellKnownSensorTypes.Add(wellKnownType, foundType);
            }
        }

        private static SensorType GetSensorTypeByGuid(Guid guid)
        {
            // When nothing matches, FirstOrDefault on the dictionary returns a default pair whose
            // Value is Guid.Empty; that empty value is what routes the lookup to Unknown. If
            // several types shared a GUID, the first one enumerated would win.
            var res = _wellKnownSensorTypes.FirstOrDefault(el => el.Value.Equals(guid));
            if (!res.Value.Equals(Guid.Empty))
                return res.Key;

            return SensorType.Unknown;
        }

        /// <summary>
        /// Parses the serial number as a LUID. With a device path the sensor is created from the
        /// LUID and the path; without one, uint.MaxValue fills the third argument. A failed parse
        /// is only traced, and the code falls back to a GeneralSensor built from the type alone.
        /// </summary>
        private void CreateGeneralSensor(SensorType sensorType, string luidStr, string description, string friendlyName, string devicePath, Guid sensorUniqueId)
        {
            if (luidStr != null)
            {
                try
                {
                    var luid = new LUID(luidStr);
                    _generalSensor = (devicePath != null) ? new GeneralSensor(sensorType, luid, devicePath) : new GeneralSensor(sensorType, luid, uint.MaxValue);
                }
                catch (Exception)
                {
                    Trace.WriteLine(string.Format("Failed to parse luid=\"{0}\" for sensor {1}.", luidStr, friendlyName));
                }
            }

            if (_generalSensor == null)
                _generalSensor = new GeneralSensor(sensorType);

            // Description and friendly name are assigned even when null; the unique id is applied
            // only when one was found.
            _generalSensor.Description = description;
            _generalSensor.FriendlyName = friendlyName;
            if (sensorUniqueId != default(Guid))
                _generalSensor.SensorGuid = sensorUniqueId;
        }

        /// <summary>
        /// Unpacks a nested IPortableDeviceValues into a table keyed by data field and returns it
        /// as a SensorComplexValuesCollection. Repeated keys collect into one enumerable value, and
        /// unsupported variant types or per-item failures become error values. It releases
        /// portableDeviceValue on every exit, so callers must not use that object afterwards.
        /// </summary>
        private static ISensorValue<object> ReadPerDataFieldProperties(Sensor sensor, Win7SensorDataField sourceDataField, IPortableDeviceValues portableDeviceValue)
        {
            var propVar = default(PROPVARIANT);
            var propVarInner = default(tag_inner_PROPVARIANT);
            var propVarInnerPtr = default(IntPtr);
            uint numOfValues = 0;
            uint index = 0;
            var resultTable = new Dictionary<ISensorDataField, ISensorValue<object>>();
            try
            {
                portableDeviceValue.GetCount(ref numOfValues);
                // numOfValues is unsigned, so this only catches zero, and an empty collection
                // returns null.
                if (numOfValues <= 0)
                    return null;

                // The zero check guarantees at least one item for the do-while; the continue
                // statements inside jump to the loop condition, so the remaining items are still
                // read.
                do
                {
                    ISensorDataField dataField = null;
                    try
                    {
                        // Frees the previous item's variant and buffer before they are reused; on
                        // the first pass there is nothing to free.
                        if (index > 0)
                        {
                            propVar.Clear();
                            Marshal.FreeHGlobal(propVarInnerPtr);
                            propVarInnerPtr = IntPtr.Zero;
                        }

                        var pk = new PortableDeviceApiLib._tagpropertykey();
                        // index++ passes the current position and then advances it, so the
                        // messages below report a 1-based position: the first item is read at 0
                        // and reported as 1.
                        portableDeviceValue.GetAt(index++, ref pk, ref propVarInner);
                        var foundProp = SensorValuesStorage.SensorKeys.FirstOrDefault(spk => spk.PropertyKey.m_guid == pk.fmtid && spk.PropertyKey.m_pid == pk.pid);

                        PropertyKey pkref;
                        string friendlyName;
                        // The name and key are resolved first from the shared SensorKeys table,
                        // then from the sensor's supported data fields, then from its property
                        // keys.
                        if (foundProp == null)
                        {
                            pkref = sensor.GetSupportedDataFields().FirstOrDefault(psi => psi.m_guid == pk.fmtid && psi.m_pid == pk.pid);
                            // The fallback name is the GUID followed by the property id in hex; an
                            // id of 26 gives the GUID, then ", 1A".
                            friendlyName = string.Format("{0}, {1:X}", pk.fmtid, pk.pid);
                            if (pkref != default(PropertyKey))
                            {
                                friendlyName = pkref.ToFriendlyString(sensor);
                            }
                            else
                            {
                                var foundProperty = sensor.PropertyKeys.FirstOrDefault(spk => spk.PropertyKey.m_guid == pk.fmtid && spk.PropertyKey.m_pid == pk.pid);
                                if (foundProperty != null)
                                {
                                    pkref = foundProperty.PropertyKey;
                                    friendlyName = foundProperty.Name;
                                }
                            }
                        }
                        else
                        {
                            friendlyName = foundProp.Name;
                            pkref = foundProp.PropertyKey;
                        }

                        // Keys that stay unresolved still get a field built from the raw GUID and
                        // id, so every readable item lands in the table.
                        dataField = pkref != default(PropertyKey) ? new Win7SensorDataField(pkref, friendlyName) : new Win7SensorDataField(pk.fmtid, (int)pk.pid, friendlyName);

                        //propVarInner is a managed type and cannot be directly assigned to PROPVARIANT
                        propVarInnerPtr = Marshal.AllocHGlobal(Marshal.SizeOf(propVarInner));
                        // The bytes of propVarInner are written to an unmanaged buffer and read
                        // back as a PROPVARIANT, reinterpreting the same layout as the type that
                        // exposes VarType and Value. The buffer stays allocated until the next
                        // pass or the catch block frees it.
                        Marshal.StructureToPtr(propVarInner, propVarInnerPtr, false);
                        propVar = (PROPVARIANT)Marshal.PtrToStructure(propVarInnerPtr, typeof(PROPVARIANT));
                        object propVarObj;
                        var propVarType = propVar.VarType;
                        // Only these variant types are read. Any other type stores a
                        // NotSupportedException error once per field, and later items for the same
                        // field are only traced.
                        switch (propVarType)
                        {
                            case VarEnum.VT_I4:
                            case VarEnum.VT_UI2:
                            case VarEnum.VT_UI4:
                            case VarEnum.VT_R4:
                            case VarEnum.VT_R8:
                            case VarEnum.VT_BOOL:
                            case VarEnum.VT_LPWSTR:
                                propVarObj = propVar.Value;
                                break;
                            default:
                                {
                                    var resultErrorAddMessage = string.Format("Unknown field type \"{2}\" when reading field {0} in source {1}", sourceDataField, index, propVarType);
                                    if (resultTable.ContainsKey(dataField))
                                    {
                                        Trace.WriteLine(resultErrorAddMessage);
                                        continue;
                                    }

                                    resultTable.Add(dataField, new SensorErrorValue(new NotSupportedException(resultErrorAddMessage)));
                                    continue;
                                }
                        }

                        //NOTE: propVar is into the stack and needs to be copied as values, do not try to copy the structure since it has a pointer and can cause marshalling exceptions
                        ISensorValue<object> sensorValue;
                        // A key seen again turns into a list: items 5, 6 and 7 under one key give
                        // a primitive 5, then an enumerable holding 5 and 6, then one holding 5, 6
                        // and 7. An earlier error value for the key is replaced by a primitive
                        // holding the new value.
                        if (resultTable.TryGetValue(dataField, out sensorValue))
                        {
                            var pluralValues = sensorValue as SensorPrimitiveEnumerableValue;
                            if (pluralValues != null)
                            {
                                pluralValues.ValuesList.Add(propVarObj);
                            }
                            else
                            {
                                var primValue = sensorValue as SensorPrimitiveValue;
                                if (primValue != null)
                                {
                                    sensorValue = new SensorPrimitiveEnumerableValue(new List<Object>() { primValue.Value, propVarObj });
                                }
                                else
                                {
                                    sensorValue = new SensorPrimitiveValue(propVarObj);
                                }

                                resultTable.Remove(dataField);
                                resultTable.Add(dataField, sensorValue);
                            }
                        }
                        else
                        {
                            resultTable.Add(dataField, new SensorPrimitiveValue(propVarObj));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Cleans up this item's variant and buffer so the next pass starts clear,
                        // then records the exception for the field unless it already has an entry.
                        // Failures before the field was resolved are only traced.
                        propVar.Clear();
                        Marshal.FreeHGlobal(propVarInnerPtr);
                        propVarInnerPtr = IntPtr.Zero;
                        if (dataField != null)
                        {
                            string fieldErrorMessage = string.Format("Unknown field type \"{2}\" when reading field {0} in source {1}", sourceDataField, index, dataField);
                            if (resultTable.ContainsKey(dataField))
                            {
                                Trace.WriteLine(string.Format("Error when reading additional value for field {0} in source {1}. Error message is {2}", sourceDataField, dataField, ex.Message));
                                Trace.WriteLine(fieldErrorMessage);
                                continue;
                            }

                            resultTable.Add(dataField, new SensorErrorValue(ex));
                        }
                        else
                        {
                            Trace.WriteLine(string.Format("Error when reading additional value for field {0} in source {1}. Error message is {2}", "unknown", dataField, ex.Message));
                        }
                    }
                }
                while (index < numOfValues);

                return new SensorComplexValuesCollection(resultTable);
            }
            catch (Exception exc)
            {
                // Failures outside the per-item handler, such as in GetCount, turn the whole
                // collection into a single error value.
                Trace.WriteLine(string.Format("Unknown error when reading field {0} in source {1}:{2}", sourceDataField, index, exc.Message));
                return new SensorErrorValue(exc);
            }
            finally
            {
                if (portableDeviceValue != null)
                    Marshal.ReleaseComObject(portableDeviceValue);
            }
        }

        /// <summary>
        /// Reads the property's value collection, overwrites each element whose key appears in
        /// valuesMap, and writes the collection back to the sensor. There is no catch block, so
        /// exceptions such as a conversion overflow propagate after the finally block frees the
        /// buffers and releases the collection.
        /// </summary>
        private void SetProperty(PropertyKey propertykey, IDictionary<Win7SensorDataField, object> valuesMap)
        {
            var win7ApiSensor = Win7ApiSensor;
            IPortableDeviceValues deviceValuesObj = null;
            var propVar = default(PROPVARIANT);
            var propVarInner = default(tag_inner_PROPVARIANT);
            IntPtr propVarInnerPtr = default(IntPtr);
            IntPtr propVarPtr = default(IntPtr);
            try
            {
                uint numOfElements = 0;
                var propVal = win7ApiSensor.GetProperty(propertykey) as IPortableDeviceValues;
                // A property whose value is not a value collection is ignored without an error,
                // and nothing is written.
                if (propVal == null)
                    return;
                deviceValuesObj = propVal;
                propVal.GetCount(ref numOfElements);
                int valIndex = 0;
                while (valIndex < (int)numOfElements)
                {
                    var pk = new PortableDeviceApiLib._tagpropertykey();
                    // propVarInner is reused for every element; each pass allocates a fresh buffer
                    // and frees it at the end of the pass.
                    propVal.GetAt((uint)valIndex, ref pk, ref propVarInner);

                    //NOTE: propVarInner is a managed type and cannot be directly assigned to PROPVARIANT
                    propVarInnerPtr = Marshal.AllocHGlobal(Marshal.SizeOf(propVarInner));
                    Marshal.StructureToPtr(propVarInner, propVarInnerPtr, false);
                    propVar = (PROPVARIANT)Marshal.PtrToStructure(propVarInnerPtr, typeof(PROPVARIANT));

                    // Map keys are matched by GUID and property id. Elements with no map entry are
                    // left as they are, and map entries with no matching element are ignored.
                    var kvp = valuesMap.FirstOrDefault(keyVal => keyVal.Key.DataFieldGuid == pk.fmtid && keyVal.Key.DataFieldId == (int)pk.pid);

                    if (kvp.Key != null)
                    {
                        var variantSetVal = kvp.Value;
                        // The new value is converted to the element's existing variant type: 0.7
                        // going into a VT_I4 element becomes 1 through Convert.ToInt32. Any other
                        // type keeps its old value but is still written back.
                        switch (propVar.VarType)
                        {
                            case VarEnum.VT_I4:
                                {
                                    propVar.SetValue(Convert.ToInt32(variantSetVal));
                                    break;
                                }
                            case VarEnum.VT_UI4:
                                {
                                    propVar.SetValue(Convert.ToUInt32(variantSetVal));
                                    break;
                                }
                            case VarEnum.VT_R4:
                                {
                                    propVar.SetValue(Convert.ToSingle(variantSetVal));
                                    break;
                                }
                            case VarEnum.VT_R8:
                                {
                                    propVar.SetValue(Convert.ToDouble(variantSetVal));
                                    break;
                                }
                        }

                        //NOTE: propVar contains a pointer to a managed structure, needs to be copied as values
                        var pkRef = pk;
                        // This is the reverse copy: the PROPVARIANT is reinterpreted as the
                        // interop tag_inner_PROPVARIANT that SetValue accepts.
                        propVarPtr = Marshal.AllocHGlobal(Marshal.SizeOf(propVar));
                        Marshal.StructureToPtr(propVar, propVarPtr, false);
                        var propVarRef = (tag_inner_PROPVARIANT)Marshal.PtrToStructure(propVarPtr, typeof(tag_inner_PROPVARIANT));
                        propVal.SetValue(ref pkRef, ref propVarRef);
                        // Cleared and freed right after SetValue, with the pointer zeroed so the
                        // finally block does not free it a second time.
                        propVar.Clear();
                        Marshal.FreeHGlobal(propVarPtr);
                        propVarPtr = IntPtr.Zero;
                    }

                    Marshal.FreeHGlobal(propVarInnerPtr);
                    propVarInnerPtr = IntPtr.Zero;
                    valIndex++;
                }

                // The patched collection is written back under the change-sensitivity key, the
                // same key that SetSensitivity, the only caller, passes in.
                win7ApiSensor.SetPropertiesAsIDictionary(new DataFieldInfo[] { new DataFieldInfo(SensorPropertyKeys.SENSOR_PROPERTY_CHANGE_SENSITIVITY, propVal) });
            }
            finally
            {
                // Frees whatever an exception left allocated; pointers that were already freed
                // were zeroed, so nothing is freed twice.
                propVar.Clear();
                if (propVarPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(propVarPtr);
                if (propVarInnerPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(propVarInnerPtr);
                if (deviceValuesObj != null)
                    Marshal.ReleaseComObject(deviceValuesObj);
            }
        }

        /// <summary>
        /// Removing and then adding replaces the entry whether or not one exists, without reading
        /// the device.
        /// </summary>
        private void UpdatePrimitiveField(SensorPropertyKey sensorPropertyKey, object value)
        {
            var chgReportIntervSensorDataField = new Win7SensorDataField(sensorPropertyKey.PropertyKey, sensorPropertyKey.Name);
            _sensorFields.Remove(chgReportIntervSensorDataField);
            _sensorFields.Add(chgReportIntervSensorDataField, new SensorPrimitiveValue(value));
        }
    }
}

namespace PelteRex.CommonResources
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;

    using PelteRex.CommonResources.PNRHelpers;

    /// <summary>
    /// A general Sensor class to link between different sources of sensors from the PNR SDK and Windows API
    /// </summary>
    [Serializable]
    public class GeneralSensor
    {
        public static readonly string SENSOR_CUSTOM_TYPE_PROPERTY = "SENSOR_CUSTOM_TYPE";
        public static readonly string DESCRPTION_PROPERTY = "Description";
        public static readonly string CUSTOM_SENSOR_NAME = "Name";

        private Dictionary<string, object> SensorProperties;

        public GeneralSensor(SensorType sensorType)
        {
            this.SensorType = sensorType;
            this.SensorID = UInt32.MaxValue;
        }

        public GeneralSensor(SensorType sensorType, UInt32 sensorID)
        {
            this.SensorType = sensorType;
            this.SensorID = sensorID;
        }

        /// <summary>
        /// Creates an instance of the class using a Guid as an identifier 
        /// </summary>
        /// <param name="sensorType">The sensor type</param>
        /// <param name="sensorGuid">The sensor unique Guid id.</param>
        public GeneralSensor(SensorType sensorType, Guid sensorGuid)
        {
            this.SensorType = sensorType;
            this.SensorGuid = sensorGuid;
            this.SensorID = UInt32.MaxValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralSensor"/> class using a Guid and SensorID as the identifier
        /// </summary>
        /// <param name="sensorType">The sensor type.</param>
        /// <param name="sensorID">The sensor id</param>
        /// <param name="sensorGuid">The sensor unique Guid id.</param>
        public GeneralSensor(SensorType sensorType, UInt32 sensorID, Guid sensorGuid)
        {
            this.SensorType = sensorType;
            this.SensorID = sensorID;
            this.SensorGuid = sensorGuid;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralSensor"/> class using a PNR Local LUID as an identifier
        /// </summary>
        /// <param name="sensorType">The sensor type.</param>
        /// <param name="luid">The PNR Local LUID.</param>
        /// <param name="sensorID">The sensor instance</param>
        public GeneralSensor(SensorType sensorType, LUID luid, uint sensorID = uint.MaxValue)
        {
            this.SensorType = sensorType;
            this.LocalLUID = luid;
            // When no instance is given, the instance byte of the LUID becomes the sensor ID, so a
            // sensor built from a LUID alone still matches records that carry an explicit ID.
            this.SensorID = ((sensorID == UInt32.MaxValue) && (luid != null) ? luid.instance : sensorID);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralSensor"/> class.
        /// </summary>
        /// <param name="sensorType">The sensor type.</param>
        /// <param name="luid">The PNR Local LUID.</param>
        /// <param name="deviceId">The sensor Device ID</param>
        public GeneralSensor(SensorType sensorType, LUID luid, string deviceId)
        {
            this.SensorType = sensorType;
            this.LocalLUID = luid;
            // The device ID is cut before the first '#' after "Pid", so two device paths that
            // differ only in their trailing part compare as the same device.
            this.DeviceId = CreateDeviceIdForCompare(deviceId);
            // This constructor reads luid.instance with no null check, so a null LUID throws here,
            // unlike the overload above.
            this.SensorID = luid.instance;
        }

        /// <summary>
        /// Specifies if the other sensor is equal to the current sensor
        /// </summary>
        /// <param name="other">The other sensor for comparison</param>
        /// <returns>True if the sensors are equal and false otherwise</returns>
        protected bool Equals(GeneralSensor other)
        {
            // Type must match before any identifier is looked at; GetHashCode relies on this,
            // since it hashes the type alone.
            if (this.SensorType != other.SensorType)
            {
                return false;
            }

            // Checks run in priority order: LUID, then Guid, then Description for custom sensors,
            // then plain ID. The first rule whose identifiers both sides carry decides the result,
            // even when a later rule would disagree.
            if ((LocalLUID != null) && (other.LocalLUID != null))
            {
                return LocalLUID.Equals(other.LocalLUID) && CompareDeviceIdForEquals(other);
            }

            if ((SensorGuid != default(Guid)) && (other.SensorGuid != default(Guid)))
            {
                return SensorGuid.Equals(other.SensorGuid) && CompareIdForEquals(other);
            }

            // Custom sensors have no stable type-level identity, so a non-empty Description is
            // required on both sides, and two custom sensors without one are never equal.
            if ((this.SensorType == SensorType.Custom) || (other.SensorType == SensorType.Custom))
            {
                if (string.IsNullOrEmpty(this.Description) || string.IsNullOrEmpty(other.Description)
                    || (this.Description != other.Description))
                {
                    return false;
                }
                
                return this.CompareDeviceIdForEquals(other);
            }

            // Reached only when neither side has both a LUID and a Guid; a sensor holding only one
            // of these never equals one holding only the other.
            if ((SensorGuid == default(Guid)) && (other.SensorGuid == default(Guid))
                && (LocalLUID == null) && (other.LocalLUID == null)
                && this.SensorType.Equals(other.SensorType) && this.SensorID.Equals(other.SensorID))
            {
                return true;
            }

            return false;
        }

        private bool CompareIdForEquals(GeneralSensor other)
        {
            // UInt32.MaxValue marks an unknown instance and matches any ID; this makes the
            // relation non-transitive, since A(5) and C(7) both equal B(MaxValue).
            if ((SensorID == UInt32.MaxValue) || (other.SensorID == UInt32.MaxValue))
            {
                return true;
            }

            return SensorID == other.SensorID;
        }

        private bool CompareDeviceIdForEquals(GeneralSensor other)
        {
            // A missing device ID on either side counts as a match, and the instance IDs are then
            // not compared at all.
            if ((this.DeviceId == null) || (other.DeviceId == null))
            {
                return true;
            }

            if (!this.DeviceId.Equals(other.DeviceId, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            return this.CompareIdForEquals(other);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact type equality, so a derived sensor never equals a base GeneralSensor with the
            // same data.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((GeneralSensor)obj);
        }

        public override int GetHashCode()
        {
            // Only the type is hashed, because equality can ignore the ID, Guid and device ID;
            // hashing any of them would split equal sensors into different buckets.
            return (int)SensorType;
        }

        /// <summary>
        /// The PNR category as defined in the <see cref="SensorType"/> enum.
        /// </summary>
        [DataMember]
        public SensorType SensorType { get; private set; }

        /// <summary>
        /// The sensor instance
        /// </summary>
        [DataMember]
        public uint SensorID { get; set; }

        /// <summary>
        /// The sensor description, as received from the PNR layer (if available)
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// The sensor Device ID, as received in version 1.2 WP, RS1 and above (if available)
        /// </summary>
        [DataMember]
        public string DeviceId { get; set; }

        /// <summary>
        /// The unique GUID of the sensor
        /// </summary>
        [DataMember]
        public Guid SensorGuid { get; set; }

        /// <summary>
        /// The sensor Friendly Name (if there is any)
        /// </summary>
        [DataMember]
        public string FriendlyName { get; set; }

        /// <summary>
        /// PNR local LUID data (if available). For embedded sensors, the PNR LUID is all zeroes.
        /// </summary>
        [DataMember]
        public LUID LocalLUID { get; private set; }

        /// <summary>
        /// Gets a unique ID.
        /// </summary>
        /// <value>
        /// The unique ID.
        /// </value>
        public UInt32 UniqueID
        {
            get
            {
                // This value hashes every field, so two sensors that Equals calls equal, for
                // example one with an unknown ID, can still get different unique IDs.
                int hash = 17;
                hash = (hash * 23) + SensorID.GetHashCode();
                hash = (hash * 23) + this.SensorType.GetHashCode();
                hash = (hash * 23) + SensorGuid.GetHashCode();
                // Null and empty device IDs contribute nothing, so both give the same unique ID.
                if (!DeviceId.IsNullOrEmpty())
                {
                    hash = (hash * 23) + DeviceId.GetHashCode();
                }

                if (this.LocalLUID != null)
                {
                    hash = (hash * 23) + LocalLUID.GetHashCode();
                }

                // The sum is not in an unchecked block; in a checked build an overflow throws
                // instead of wrapping.
                return (uint)hash;
            }
        }

        public string CreateIdentifyingString()
        {
            return this.ToString();
        }

        public override string ToString()
        {
            String devID = String.Empty;
            if (DeviceId != null)
            {
                devID = DeviceId;
                // Device paths longer than 25 characters are shortened to their first 25 plus
                // "...", so the string identifies the sensor without carrying the full path.
                if (devID.Length > 25)
                {
                    devID = string.Format("{0}...", devID.Substring(0, 25));
                }
            }

            return String.Format("[GeneralSensor: SensorType: {0}; SensorID: {1}; Description: {2}; DeviceId: {3}; SensorGuid: {4}; FriendlyName: {5}; LocalLUID: {6}]",
                SensorType, SensorID, Description, devID,
                SensorGuid == Guid.Empty ? String.Empty : SensorGuid.ToString(),
                FriendlyName,
                LocalLUID == null ? String.Empty : LocalLUID.ToString());
        }

        private static string CreateDeviceIdForCompare(string deviceId)
        {
            if (deviceId == null)
            {
                return null;
            }

            int indexPidStart = deviceId.IndexOf("Pid", StringComparison.InvariantCultureIgnoreCase);
            string partialID = null;
            if (indexPidStart > -1)
            {
                // The search for '#' starts at "Pid"; if none follows, the full ID is kept.
                int indexPidEnd = deviceId.IndexOf('#', indexPidStart);
                if (indexPidEnd > 0)
                {
                    partialID = deviceId.Substring(0, indexPidEnd);
                }
            }

            return partialID ?? deviceId;
        }

        private string CreateStringFromDictionary(Dictionary<string, string> valueAsDictionary)
        {
            var sb = new StringBuilder();
            foreach(var kvp in valueAsDictionary)
            {
                sb.Append(kvp.Key + " = " + kvp.Value + "\t");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Sets a property for the sensor
        /// </summary>
        /// <param name="propertyName">Name of the property to set.</param>
        /// <param name="value">The value of teh property - the type is the sensor's business</param>
        /// <returns>True or False regarding the success param</returns>
        public bool SetProperty(string propertyName, object value)
        {
            try
            {
                // The property table is created on first write, so readers must treat a null table
                // as having no properties.
                if (this.SensorProperties == null)
                {
                    this.SensorProperties = new Dictionary<string, object>();
                }

                if (!this.SensorProperties.ContainsKey(propertyName))
                {
                    this.SensorProperties.Add(propertyName, value);
                }
                else
                {
                    this.SensorProperties[propertyName] = value;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private string ListPropertiesAndValues()
        {
            Dictionary<string, string> touples = this.GetPropertiesAndValues();

            var sb = new StringBuilder();
            string valueString;

            if (touples == null)
            {
                return sb.ToString();
            }

            foreach (string property in touples.Keys)
            {
                touples.TryGetValue(property, out valueString);
                sb.Append(property + ": " + valueString + "\n");
            }

            return sb.ToString();
        }

        private bool GetAllProperties(out string[] allProperties)
        {
            allProperties = null;
            if (this.SensorProperties != null)
            {
                allProperties = this.SensorProperties.Keys.ToArray();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the value of the property
        /// </summary>
        public bool GetProperty(string propertyName, out object value)
        {
            value = null;
            if ((this.SensorProperties != null) && this.SensorProperties.ContainsKey(propertyName))
            {
                this.SensorProperties.TryGetValue(propertyName, out value);

                return true;
            }

            return false;
        }

        public string GetProperty(string propertyName)
        {
            object value;
            if (this.GetProperty(propertyName, out value))
            {
                // A stored null value gives an empty string, since the lookup still succeeds for a
                // null value.
                return value == null ? "" : value.ToString();
            }

            return ""; // Yes, not null...
        }

        private Dictionary<string, string> GetPropertiesAndValues()
        {
            var kvps = new Dictionary<string, string>();

            if (this.SensorProperties != null)
            {
                string valueString;
                foreach (var touple in this.SensorProperties)
                {
                    // For nested dictionaries, only the inner entry stored under the property's
                    // own name is shown; a missing entry throws.
                    if (touple.Value.GetType() == typeof(Dictionary<string, Dictionary<string, string>>))
                    {
                        valueString = this.CreateStringFromDictionary(((Dictionary<string, Dictionary<string, string>>)touple.Value)[touple.Key]);
                    }
                    else
                    {
                        var valueAsList = touple.Value as System.Collections.IList;
                        if (valueAsList != null)
                        {
                            var sb = new StringBuilder();
                            foreach (var v in valueAsList)
                            {
                                sb.Append(v);
                            }

                            valueString = sb.ToString();
                        }
                        else
                        {
                            // A null stored value throws here.
                            valueString = touple.Value.ToString();
                        }
                    }

                    kvps.Add(touple.Key, valueString);
                }
            }

            return kvps;
        }
    }
}

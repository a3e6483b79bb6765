/*
 * Identifies a sensor data field by a GUID plus numeric id pair, taken either from a native
 * property key or given directly. Equality and hashing use only that pair, so the display name,
 * read-only flag and stored key never affect dictionary lookups. Every field starts read-only;
 * only the property-key constructor can clear that flag, when the key is in the writable list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SensorViewer.Common.Interfaces;
using Windows7.Sensors;

namespace Win7SensorApi
{
    public class Win7SensorDataField : ISensorDataField
    {
        internal int DataFieldId { get; private set; }
        internal Guid DataFieldGuid { get; private set; }

        /// <summary>
        /// Runs the GUID/id constructor first, which sets ReadOnly to true; the writable-list check
        /// here then overwrites it.
        /// </summary>
        internal Win7SensorDataField(PropertyKey propertyKey, string name) : this(propertyKey.m_guid, propertyKey.m_pid, name)
        {
            this.PropertyKey = propertyKey;
            this.ReadOnly = !_writableProperties.Any(pk => pk.Equals(propertyKey));
        }

        /// <summary>
        /// PropertyKey stays at its default here, so fields built this way carry no native key.
        /// </summary>
        internal Win7SensorDataField(Guid dataFieldGuid, int dataFieldId, string displayName)
        {                       
            this.DataFieldGuid = dataFieldGuid;
            this.DataFieldId = dataFieldId;
            this.DisplayName = displayName;
            this.ReadOnly = true;
        }

        /// <summary>
        /// List of known writable (not read-only) properties.
        /// </summary>
        private static readonly List<PropertyKey> _writableProperties = new List<PropertyKey>
        {
            SensorPropertyKeys.SENSOR_PROPERTY_CHANGE_SENSITIVITY,
            SensorPropertyKeys.SENSOR_PROPERTY_CURRENT_REPORT_INTERVAL,
        };             

        public override string ToString()
        {
            return string.Format("DataFieldId: {0}, DataFieldGuid: {1}, DisplayName: {2}", this.DataFieldId, this.DataFieldGuid, this.DisplayName);
        }
        
        public string DisplayName { get; private set; }
        public bool ReadOnly { get; private set; }
        internal PropertyKey PropertyKey { get; private set; }

        protected bool Equals(Win7SensorDataField other)
        {
            return this.DataFieldId == other.DataFieldId && this.DataFieldGuid.Equals(other.DataFieldGuid);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so a derived instance never equals a base instance
            // even with the same GUID and id.
            if (obj.GetType() != this.GetType())
                return false;
            return Equals((Win7SensorDataField)obj);
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                return this.DataFieldId * 397 ^ this.DataFieldGuid.GetHashCode();
            }
        }       
    }
}

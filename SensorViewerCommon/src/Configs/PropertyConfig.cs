/*
 * Base for saved sensor property settings, giving them value equality keyed only on PropertyType.
 * Two configs compare equal whenever their PropertyType matches, whatever their other fields hold.
 */
using System;
using PelteRex.CommonResources;
using SensorViewer.Common.Enums;

namespace SensorViewer.Common.Configs
{
    [Serializable]
    public abstract class PropertyConfig : Config, IEquatable<PropertyConfig>
    {
        public ReadWriteSensorProperty PropertyType { get; set; }

        #region equality implementation

        public bool Equals(PropertyConfig other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return PropertyType == other.PropertyType;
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
            // Requires identical runtime types, so a SensitivityConfig and an ActivityConfig with
            // the same PropertyType are unequal here, though the typed Equals above would call
            // them equal.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((PropertyConfig)obj);
        }

        public override int GetHashCode()
        {
            // The hash is the enum's numeric value, which matches equality resting only on
            // PropertyType.
            return (int)PropertyType;
        }

        public static bool operator ==(PropertyConfig left, PropertyConfig right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(PropertyConfig left, PropertyConfig right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}

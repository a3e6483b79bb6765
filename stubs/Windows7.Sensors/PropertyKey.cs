// Stand-in for Windows7.Sensors.PropertyKey (Windows 7 Sensor API interop, not served): a property or
// data field id, a format GUID and a number.
using System;

namespace Windows7.Sensors
{
    public struct PropertyKey : IEquatable<PropertyKey>
    {
        public Guid m_guid;
        public int m_pid;

        public PropertyKey(Guid guid, int pid)
        {
            m_guid = guid;
            m_pid = pid;
        }

        public bool Equals(PropertyKey other)
        {
            return m_guid == other.m_guid && m_pid == other.m_pid;
        }

        public override bool Equals(object obj)
        {
            return obj is PropertyKey && Equals((PropertyKey)obj);
        }

        public override int GetHashCode()
        {
            return m_guid.GetHashCode() ^ m_pid;
        }

        public static bool operator ==(PropertyKey a, PropertyKey b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(PropertyKey a, PropertyKey b)
        {
            return !a.Equals(b);
        }

        public override string ToString()
        {
            return m_guid.ToString("B") + " " + m_pid;
        }
    }
}

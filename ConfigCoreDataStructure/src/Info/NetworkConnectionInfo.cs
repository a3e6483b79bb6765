/*
 * Value object describing one network connection by interface, address, MacAddress and
 * WakeOnLanSupported, with value equality and a shallow copy.
 */
using System;

namespace ConfigCore.DataStructure.Info
{
    [Serializable]
    public class NetworkConnectionInfo
    {
        #region CTOR
        public NetworkConnectionInfo(NetworkInterface networkInterface)
        {
            NetworkInterface = networkInterface;
        }

        public NetworkConnectionInfo(NetworkInterface networkInterface, string address, string macAddress)
        {
            NetworkInterface = networkInterface;
            Address = address;
            MacAddress = macAddress;
        }
        // ReSharper disable once UnusedMember.Local
        internal NetworkConnectionInfo()
        {
        }
        #endregion
        #region Properties

        public NetworkInterface NetworkInterface { get; set; }

        public string Address { get; set; }

        public string MacAddress { get; set; }

        public bool? WakeOnLanSupported { get; set; }

        #endregion

        #region Methods
        /// <summary>
        /// Equal only when all four properties match; a null WakeOnLanSupported equals only another
        /// null.
        /// </summary>
        public override bool Equals(object obj)
        {
            var details = obj as NetworkConnectionInfo;
            return details != null && (Address == details.Address && MacAddress == details.MacAddress && WakeOnLanSupported == details.WakeOnLanSupported && NetworkInterface.Equals(details.NetworkInterface));
        }

        /// <summary>
        /// XORs the hashes of the same properties Equals compares, skipping null ones, so equal
        /// instances always produce the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = NetworkInterface.GetHashCode();
            if (Address != null)
            {
                hash ^= Address.GetHashCode();
            }
            if (MacAddress != null)
            {
                hash ^= MacAddress.GetHashCode();
            }
            if (WakeOnLanSupported != null)
            {
                hash ^= WakeOnLanSupported.GetHashCode();
            }
            return hash;
        }

        /// <summary>
        /// MemberwiseClone copies the four property values into a new instance; the strings are
        /// shared references to immutable values.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
        #endregion
    }
}

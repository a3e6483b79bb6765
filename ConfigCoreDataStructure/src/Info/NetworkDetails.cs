/*
 * Value object for one network entry, identified by interface, address, MacAddress and Version. It
 * is the element type held by Networks, compares and hashes by value, and copies shallowly.
 */
using System;

namespace ConfigCore.DataStructure.Info
{
    [Serializable]
    public class NetworkDetails
    {
        #region CTOR
        public NetworkDetails(NetworkInterface networkInterface)
        {
            NetworkInterface = networkInterface;
        }

        public NetworkDetails(NetworkInterface networkInterface, string address, string macAddress, string version)
        {
            NetworkInterface = networkInterface;
            Address = address;
            MacAddress = macAddress;

            Version = version;
        }

        // ReSharper disable once UnusedMember.Local
        internal NetworkDetails()
        {
        }
        #endregion

        #region Properties

        public NetworkInterface NetworkInterface { get; set; }

        public string Address { get; set; }

        public string MacAddress { get; set; }

        public string Version { get; set; }

        public string FXVLVersion { get; set; }

        #endregion

        #region Methods
        /// <summary>
        /// FXVLVersion takes no part in equality, so two entries that differ only in it are equal,
        /// and Networks treats either one as the other when matching its default.
        /// </summary>
        public override bool Equals(object obj)
        {
            var details = obj as NetworkDetails;
            return details != null && (Address == details.Address && MacAddress == details.MacAddress && Version == details.Version && NetworkInterface.Equals(details.NetworkInterface));
        }
        /// <summary>
        /// Combines exactly the properties Equals uses, skipping null ones, which keeps the hash
        /// consistent with equality.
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
            if (Version != null)
            {
                hash ^= Version.GetHashCode();
            }
            return hash;
        }

        /// <summary>
        /// Networks' copy constructor clones each entry through this method; FXVLVersion is copied
        /// along with the rest.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
        #endregion
    }
    
}

/*
 * Keeps a list of NetworkDetails plus one default entry, and can prune the list to what a
 * supported-interface level allows. The default is matched by value and dropped on read once no
 * equal entry remains in List. Wired and Wireless each return the first entry of their interface.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ConfigCore.DataStructure.Info
{
    [Serializable]
    public class Networks
    {
        #region Members

        private NetworkDetails _default;
        #endregion

        #region CTOR
        public Networks()
        {
            List = new List<NetworkDetails>();
        }

        /// <summary>
        /// Clones every entry, then re-selects the default by value, so the copy's default points
        /// into its own list rather than at the other instance's object. If other has no default,
        /// the copy has none either.
        /// </summary>
        public Networks(Networks other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            List = new List<NetworkDetails>();
            foreach (NetworkDetails network in other.List)
            {
                List.Add(network.Clone() as NetworkDetails);
            }
            SetDefault(other.Default);
        }

        #endregion

        #region Properties 

        public List<NetworkDetails> List { get; set; }

        public NetworkDetails Default
        {
            get
            {
                // List.Contains uses NetworkDetails.Equals, so an equal entry keeps the default
                // alive even if it is a different object.
                if (!List.Contains(_default))
                {
                    _default = null;
                }

                return _default;
            }

            // The result of SetDefault is discarded, so assigning a value with no equal entry
            // leaves the previous default in place.
            set {  SetDefault(value); }

        }

        public NetworkDetails Wireless { get { return Find(NetworkInterface.WLAN); } }

        public NetworkDetails Wired { get { return Find(NetworkInterface.LAN); } }

        #endregion

        #region Methods

        /// <summary>
        /// Picks the first entry equal to netDetails; null or an unmatched value returns false and
        /// leaves the default unchanged.
        /// </summary>
        public bool SetDefault(NetworkDetails netDetails)
        {
            foreach (var network in List.Where(network => network.Equals(netDetails)))
            {
                _default = network;
                return true;
            }
            return false;
        }

        public bool SetDefault(NetworkInterface netInterface)
        {
            var value = List.Find((net) => (net.NetworkInterface.Equals(netInterface)));
            if (value != null)
            {
                _default = value;
                return true;
            }
            return false;
        }

        public bool HasDefault
        {
            get { return Default != null && !string.IsNullOrEmpty(Default.Address); }
        }

        public NetworkDetails Find(NetworkInterface networkInterface)
        {
            return List.Find((network) => (network.NetworkInterface.Equals(networkInterface)));
        }

        /// <summary>
        /// Removes entries the new level does not support, then makes the first entry of the
        /// default interface the default; any value other than LAN picks Wireless. With no entry of
        /// that interface, the old default survives only if pruning kept it. With NONE every entry
        /// is removed, and Default reads back null.
        /// </summary>
        public void SynchronizeNetworks(SupportedNetworkInterfaces newSuppoertedNetworkInterface, NetworkInterface defaultInterface)
        {
            List.RemoveAll(networkInterface => !NetworkSkuInfo.IsSupportedNetwork(networkInterface.NetworkInterface, newSuppoertedNetworkInterface));
            Default = defaultInterface == NetworkInterface.LAN ? Wired : Wireless;
        }
        #endregion
    }
}

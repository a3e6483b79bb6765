/*
 * Tracks which network interfaces a platform SKU supports and which one is the default. The
 * default is re-derived whenever the supported level is set, and each change is announced through
 * SupportedNetworksChange. IsSupportedNetwork is the shared rule for which interface fits which
 * level. Networks uses it to prune its entries, and Networks.SynchronizeNetworks takes the same
 * parameters as this event.
 */
using System;
using System.Xml.Serialization;

namespace ConfigCore.DataStructure.Info
{
    [Serializable]
    public class NetworkSkuInfo
    {
        #region Events

        public event Action<SupportedNetworkInterfaces, NetworkInterface> SupportedNetworksChange;

        /// <summary>
        /// Public, so callers can re-announce the current state; does nothing when no handlers are
        /// attached.
        /// </summary>
        public void InvokeSupportedNetworksChange()
        {
            if (SupportedNetworksChange != null)
                SupportedNetworksChange(SupportedNetworkInterface, DefaultNetworkInterface);
        }

        #endregion


        #region Members

        private NetworkInterface _defaultNetworkInterface;
        private SupportedNetworkInterfaces _supportedNetworkInterface;

        #endregion CTOR

        public NetworkSkuInfo()
        {
            // Runs before any property is set, so the field still holds the enum's zero value. The
            // default chosen depends on which member that is, and a zero value outside the four
            // cases throws.
            switch (_supportedNetworkInterface)
            {
                case SupportedNetworkInterfaces.WIRED_ONLY:
                    _defaultNetworkInterface = NetworkInterface.LAN;
                    break;
                case SupportedNetworkInterfaces.WIRED_AND_WIRELESS:
                    _defaultNetworkInterface = NetworkInterface.LAN;
                    break;
                case SupportedNetworkInterfaces.WIRED_AND_MEWIRELESS:
                    _defaultNetworkInterface = NetworkInterface.LAN;
                    break;
                case SupportedNetworkInterfaces.WIRELESS_ONLY:
                    _defaultNetworkInterface = NetworkInterface.WLAN;
                    break;
                default:
                    throw new Exception("No default network interface was defined for the " + _supportedNetworkInterface + " supported interface.");
            }
        }

        #region GET SET
        public SupportedNetworkInterfaces SupportedNetworkInterface
        {
            get
            {
                return _supportedNetworkInterface;
            }

            // Writes the default field directly rather than through DefaultNetworkInterface, so
            // the IsSupportedNetwork check does not apply to the derived value.
            set
            {
                // The default is derived from the level: LAN for NONE and the wired levels, WLAN
                // for wireless only.
                _defaultNetworkInterface = (value == SupportedNetworkInterfaces.WIRED_ONLY ||
                                            value == SupportedNetworkInterfaces.WIRED_AND_WIRELESS||
                                            value== SupportedNetworkInterfaces.NONE || 
                                            value == SupportedNetworkInterfaces.WIRED_AND_MEWIRELESS) 
                                            ? NetworkInterface.LAN
                                            : NetworkInterface.WLAN;

                _supportedNetworkInterface = value;
                // Raised last, so handlers see the new level and its derived default; for example,
                // setting WIRELESS_ONLY passes (WIRELESS_ONLY, WLAN).
                InvokeSupportedNetworksChange();
            }
        }

        /// <summary>
        /// Not written to XML; when XmlSerializer reads an instance back, this value comes from the
        /// SupportedNetworkInterface setter.
        /// </summary>
        [XmlIgnore]
        public NetworkInterface DefaultNetworkInterface
        {
            get
            {
                return _defaultNetworkInterface;
            }

            set
            {
                // Checked against the current level, so setting WLAN while the level is WIRED_ONLY
                // throws and leaves the previous default in place.
                if (IsSupportedNetwork(value, SupportedNetworkInterface))
                    _defaultNetworkInterface = value;
                else
                {
                    throw new Exception("Unable to set DefaultNetworkInterface. Invalid Netwrok Interface was selected");
                }
                
            }
        }

        /// <summary>
        /// LAN fits the three levels that include a wired part, and WLAN fits the three that
        /// include a wireless part. NONE, and any other interface value, yields false. For example,
        /// LAN with WIRELESS_ONLY is false, and WLAN with WIRED_AND_MEWIRELESS is true.
        /// </summary>
        public static bool IsSupportedNetwork(NetworkInterface networkInterface, SupportedNetworkInterfaces supportedNetworkInterfaces)
        {
            switch (networkInterface)
            {
                case NetworkInterface.LAN:
                    if (supportedNetworkInterfaces == SupportedNetworkInterfaces.WIRED_ONLY ||
                        supportedNetworkInterfaces == SupportedNetworkInterfaces.WIRED_AND_WIRELESS||
                        supportedNetworkInterfaces == SupportedNetworkInterfaces.WIRED_AND_MEWIRELESS)
                        return true;         
                    break;
                case NetworkInterface.WLAN:
                    if (supportedNetworkInterfaces == SupportedNetworkInterfaces.WIRELESS_ONLY ||
                        supportedNetworkInterfaces == SupportedNetworkInterfaces.WIRED_AND_WIRELESS||
                        supportedNetworkInterfaces == SupportedNetworkInterfaces.WIRED_AND_MEWIRELESS)
                        return true;
                    break; 
            }
            
            return false;
        }
        #endregion

    }
}

/*
 * Extends MeBlock with builders for AMT connection settings: ConnectionInfoEX for the high-level
 * API, and IWsmanConnection for WS-Man scripting, with or without a proxy. Each builder picks an
 * address (an explicit argument first, then the wireless or default network address), picks
 * Kerberos when the default user uses it and Digest otherwise, and switches to HTTPS on port 16993
 * when the block has TlsUSe set. The timeout comes from GetWSMANTimeout, which reads the WLAN or
 * LAN value from AppConfig, and is multiplied by 1000.
 */
using System;
using System.Linq;
using Intel.Manageability.WSManagement;
using Intel.Management.Wsman;
using ConfigMe.DataStructure.Blocks;
using ConfigCore.DataStructure.Info;
using System.Security.Cryptography.X509Certificates;
using Intel.Manageability;
using log4net;

namespace Amt
{
    public static class MEBlockExtension
    {
        /// <summary>
        /// Port 16992 serves plain HTTP and port 16993 serves TLS. The WS-Man builders pair each
        /// port with the matching URL format below.
        /// </summary>
        private const string AMT_INSECURE_PORT = "16992";
        private const string AMT_SECURE_PORT = "16993";
        private const string AMT_ADDRESS_STRING_FORMAT = "http://{0}:{1}/wsman";
        private const string AMT_SECURE_ADDRESS_STRING_FORMAT = "https://{0}:{1}/wsman";
        private const string DIGEST_STRING = "Digest";
        /// <summary>
        /// "Negotiate" is the WS-Man scheme string set for Kerberos users, and "Digest" is used for
        /// every other authentication type.
        /// </summary>
        private const string KERBEROS_STRING = "Negotiate";
        private static log4net.ILog _debugLogger = log4net.LogManager.GetLogger(typeof(MEBlockExtension));

        /// <summary>
        /// take intel.manageability Wsman instance /Schema/Windows client connection Ex parameters from meEntity
        /// </summary>
        /// <param name="meBlock"></param>
        public static ConnectionInfoEX GetConnectionEx(this MeBlock meBlock,string address = null, bool secure = false)
        {
            if (meBlock == null) throw new ArgumentNullException("meBlock");


            // Passing false for the wireless flag means the default network address is used unless
            // the caller gives an address.
            return GetConnection(meBlock, false, address, secure);

            
        }

        /// <summary>
        /// With UseWirelessAddress true and no address, the connection targets
        /// meBlock.Networks.Wireless and always uses the WLAN timeout.
        /// </summary>
        public static ConnectionInfoEX GetConnectionWithWirelessEx(this MeBlock meBlock, bool UseWirelessAddress, string address = null, bool secure = false)
        {
            if (meBlock == null) throw new ArgumentNullException("meBlock");

            return GetConnection(meBlock, UseWirelessAddress, address, secure);
        }

        /// <summary>
        /// A secure argument of true always forces TLS. When it is false, the block's TlsUSe
        /// setting decides, so a caller cannot turn TLS off for a block that has it on.
        /// </summary>
        private static ConnectionInfoEX GetConnection(MeBlock meBlock, bool UseWirelessAddress, string address = null, bool secure = false)
        {
            string proxy = null;
                        
            ConnectionInfoEX retVal;
            ConnectionInfoEX.AuthMethod types;
            int timeout = GetWSMANTimeout(meBlock, UseWirelessAddress);
            if (!secure)
                secure = meBlock.TlsUSe;

            if (meBlock.MeUsers.DefaultUser.Authentication == UserInfo.AuthenticationType.KERBEROS)
            {
                types = ConnectionInfoEX.AuthMethod.Kerberos;
            }
            else
            {
                types = ConnectionInfoEX.AuthMethod.Digest;
            }

            // A default network must exist even when the wireless address will be used; otherwise
            // an Exception is thrown.
            if (!meBlock.Networks.HasDefault)
                throw new Exception("ME address is not defined");
            
            if (UseWirelessAddress)
            {
                _debugLogger.Debug("address = " + address + " , meBlock.Networks.Wireless.Address = " + meBlock.Networks.Wireless.Address);
                // An explicit address takes precedence over the wireless address. The configured
                // timeout is multiplied by 1000, for example 30 becomes 30000.
                retVal = new ConnectionInfoEX(address??meBlock.Networks.Wireless.Address, meBlock.MeUsers.DefaultUser.UserName, meBlock.MeUsers.DefaultUser.Password, secure, proxy, types, null, null, null, (timeout * 1000));
            }
            else
            {
                _debugLogger.Debug("address = " + address + " , meBlock.Networks.Wireless.Address = " + meBlock.Networks.Default?.Address);
                retVal = new ConnectionInfoEX(address ?? meBlock.Networks.Default?.Address, meBlock.MeUsers.DefaultUser.UserName, meBlock.MeUsers.DefaultUser.Password, secure, proxy, types, null, null, null, (timeout * 1000));
            }

            return retVal;
        }

        /// <summary>
        /// Returns the WLAN timeout when wireless is forced, or when the default network's address
        /// equals the wireless address, which means the default connection goes over Wi-Fi. All
        /// other cases use the LAN timeout. Callers multiply the result by 1000.
        /// </summary>
        private static int GetWSMANTimeout(MeBlock meBlock, bool UseWirelessAddress)
        {
            int retVal = 0;

            var current = meBlock.Networks.Default;

            // The null checks make a block without a wireless or default network fall through to
            // the LAN timeout, unless the wireless flag is set.
            if (UseWirelessAddress || (meBlock.Networks.Wireless != null && current != null && meBlock.Networks.Wireless.Address == current.Address))
            {
                retVal = Utils.Configuration.AppConfig.WSMANTimeoutWLAN;
            }
            else
            {
                retVal = Utils.Configuration.AppConfig.WSMANTimeoutLAN;
            }
            return retVal;
        }

        /// <summary>
        /// Always targets the default network, since the wireless flag is passed as false. The
        /// proxy arguments take effect only when ciraEnabled is true.
        /// </summary>
        public static IWsmanConnection GetWsmanConnectionCira(this MeBlock meBlock, string proxyUser = null,string proxyPassword = null, string proxyAddress = null, string proxyPort = null, bool ciraEnabled = false, string meAddress = null)
        {
            if (meBlock == null) throw new ArgumentNullException("meBlock");

            return GetWsmanConnCira(meBlock, false, ref meAddress, proxyUser, proxyPassword, proxyAddress, proxyPort, ciraEnabled);


        }

        /// <summary>
        /// Because meAddress is passed by ref from the public wrapper's own parameter, the address
        /// filled in here is not seen by callers of GetWsmanConnectionCira.
        /// </summary>
        private static IWsmanConnection GetWsmanConnCira(MeBlock meBlock, bool UseWirelessAddress, ref string meAddress, string proxyUser, string proxyPassword, string proxyAddress, string proxyPort, bool ciraEnabled)
        {
            if (!meBlock.Networks.HasDefault)
                throw new Exception("ME address is not defined");

            if (string.IsNullOrEmpty(meAddress))
            {
                meAddress = meBlock.Networks.Default?.Address;
            }

            // These local constants hide the class-level ones that have the same values.
            const string AMT_ADDRESS_STRING_FORMAT = "http://{0}:{1}/wsman";
            const string AMT_INSECURE_PORT = "16992";

            IWsmanConnection retVal = new WsmanConnection
            {
                Address = string.Format(AMT_ADDRESS_STRING_FORMAT, meAddress, AMT_INSECURE_PORT),
                Username = meBlock.MeUsers.DefaultUser.UserName,
                Password = meBlock.MeUsers.DefaultUser.Password
            };
            
            if(ciraEnabled)
            {
                retVal.Options.ProxyAddress = "http://" + proxyAddress + ":" + proxyPort;
                if (!string.IsNullOrEmpty(proxyUser) && !string.IsNullOrEmpty(proxyPassword)) {
                    retVal.Options.ProxyUser = proxyUser;
                    retVal.Options.ProxyPassword = proxyPassword;
                }
            }
                        

            retVal.AuthenticationScheme = meBlock.MeUsers.DefaultUser.Authentication == UserInfo.AuthenticationType.KERBEROS ? KERBEROS_STRING : DIGEST_STRING;

            // With TLS on, the HTTP address built above is replaced by the HTTPS address on port
            // 16993, with the same host.
            if (meBlock.TlsUSe)
            {
                const string AMT_SECURE_PORT = "16993";
                retVal.Address = string.Format(AMT_SECURE_ADDRESS_STRING_FORMAT, meAddress, AMT_SECURE_PORT);
            }

            // The timeout always comes from GetWSMANTimeout with the wireless flag false, so the
            // WLAN timeout applies here only when the default address equals the wireless one.
            retVal.Options.Timeout = GetWSMANTimeout(meBlock, UseWirelessAddress) * 1000;


            return retVal;
        }

        /// <summary>
        /// Unlike the CIRA builder, this path does not check Networks.HasDefault before choosing an
        /// address.
        /// </summary>
        public static IWsmanConnection GetWsmanConnection(this MeBlock meBlock, string meAddress = null, bool UseWirelessAddress = false)
        {
            if (meBlock == null) throw new ArgumentNullException("meBlock");

            return GetWsmanConn(meBlock, ref meAddress, UseWirelessAddress);


        }

        // Force Wirless connection - to be used in power gating reset functionality
        public static IWsmanConnection GetWsmanConnectionWireless(this MeBlock meBlock, string meAddress = null, bool UseWirelessAddress = true)
        {
            if (meBlock == null) throw new ArgumentNullException("meBlock");

            // The wireless flag defaults to true here. A caller that passes false gets the same
            // result as GetWsmanConnection.
            return GetWsmanConn(meBlock, ref meAddress, UseWirelessAddress);
        }

        private static IWsmanConnection GetWsmanConn(MeBlock meBlock, ref string meAddress, bool UseWirelessAddress)
        {
            if (string.IsNullOrEmpty(meAddress))
            {
                // An explicit address takes precedence. Otherwise the flag picks between the
                // wireless and the default network address.
                meAddress = UseWirelessAddress ? meBlock.Networks.Wireless?.Address : meBlock.Networks.Default?.Address;
            }

            const string AMT_ADDRESS_STRING_FORMAT = "http://{0}:{1}/wsman";
            const string AMT_INSECURE_PORT = "16992";

            IWsmanConnection retVal = new WsmanConnection
            {
                Address = string.Format(AMT_ADDRESS_STRING_FORMAT, meAddress, AMT_INSECURE_PORT),
                Username = meBlock.MeUsers.DefaultUser.UserName,
                Password = meBlock.MeUsers.DefaultUser.Password
            };

            // Kerberos users get the "Negotiate" scheme and every other user gets "Digest", the
            // same rule GetConnection uses for ConnectionInfoEX.
            retVal.AuthenticationScheme = meBlock.MeUsers.DefaultUser.Authentication == UserInfo.AuthenticationType.KERBEROS ? KERBEROS_STRING : DIGEST_STRING;

            if (meBlock.TlsUSe)
            {
                const string AMT_SECURE_PORT = "16993";
                retVal.Address = string.Format(AMT_SECURE_ADDRESS_STRING_FORMAT, meAddress, AMT_SECURE_PORT);
            }

            // Passing the same wireless flag used to choose the address makes a forced-wireless
            // connection always get the WLAN timeout.
            retVal.Options.Timeout = GetWSMANTimeout(meBlock, UseWirelessAddress) * 1000;


            return retVal;
        }

       
    }
}

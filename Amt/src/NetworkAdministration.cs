/*
 * Changes AMT network settings through the high-level API: it turns ping responses on or off and
 * sets the Wi-Fi link policy. Each call opens its own AMT instance from the ME block's connection
 * settings and disposes it when done. Link policy calls can target the default address, the
 * wireless address or an explicit address.
 */
using System;
using Intel.Manageability.NetworkAdmin;
using Intel.Manageability;
using ConfigMe.DataStructure.Blocks;
using ConfigMe.DataStructure.Entiteis;
using HLAPI.Wireless;
using log4net;

namespace Amt
{
    public class NetworkAdministration
    {
        private static readonly log4net.ILog _debugLog = log4net.LogManager.GetLogger(typeof(NetworkAdministration));
        /// <summary>
        /// A null entity throws ArgumentNullException before the try block. After that, any
        /// exception is swallowed and reported as false. True means the setting already matched or
        /// was written.
        /// </summary>
        public bool SetPingResponse(MeEntity amt, bool enable)
        {
            if (amt == null) throw new ArgumentNullException("amt");
            NetworkSettings currentSettings = new NetworkSettings();
            try
            {
                using (IAMTInstance am = AMTInstanceFactory.CreateEX(amt.MeBlock.GetConnectionEx()))
                {
                    am.Config.NetworkAdmin.GetGeneralSetting(ref currentSettings);

                    // The write is skipped when the device already has the requested value, so an
                    // unchanged setting costs only the read.
                    if (currentSettings.PingResponseEnabled != enable)
                    {
                        currentSettings.PingResponseEnabled = enable;
                        am.Config.NetworkAdmin.SetGeneralSetting(currentSettings);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }



        public bool SetLinkPolicy(MeEntity sut, WiFiLinkPolicy policy)
        {
            if (sut == null) throw new ArgumentNullException("sut");

            return LinkPolicy(sut, policy);
        }

        /// <summary>
        /// With UseWirelessAddress true, the session uses the wireless address and the WLAN
        /// timeout. With false, it uses the default address.
        /// </summary>
        public bool SetLinkPolicyPowerGating(MeEntity sut, WiFiLinkPolicy policy, bool UseWirelessAddress)
        {
            if (sut == null) throw new ArgumentNullException("sut");

            return LinkPolicy(sut, policy, UseWirelessAddress);
        }

        public bool SetLinkPolicyPowerGating(MeEntity sut, WiFiLinkPolicy policy, string OtherAddress)
        {
            if (sut == null) throw new ArgumentNullException("sut");

            _debugLog.InfoFormat("SetLinkPolicyPowerGating.OtherAddress = {0}", OtherAddress);
            // A non-empty OtherAddress overrides both the wireless and the default address. A null
            // or empty one falls back to the default address.
            return LinkPolicy(sut, policy, false, OtherAddress);
        }

        /// <summary>
        /// Precedence is: a non-empty Address first, then the wireless address when requested, then
        /// the default address. The method returns true whenever it returns, and failures arrive as
        /// exceptions.
        /// </summary>
        private static bool LinkPolicy(MeEntity sut, WiFiLinkPolicy policy, bool UseWirelessAddress = false, string Address = null )
        {
            
            bool retVal = true;

            IAMTInstance am;

            _debugLog.InfoFormat("LinkPolicy.Address = {0}", Address);
            if (!string.IsNullOrEmpty(Address))
            {
                _debugLog.InfoFormat("LinkPolicy.Address = {0} not empty", Address);
                // The explicit address goes through GetConnectionEx, so the timeout is chosen as
                // for a non-wireless connection.
                am = AMTInstanceFactory.CreateEX(sut.MeBlock.GetConnectionEx(Address));
            }
            else if (UseWirelessAddress)
            {
                _debugLog.InfoFormat("LinkPolicy.Address = {0} is empty & UseWirelessAddress = {1}", Address, UseWirelessAddress);
                am = AMTInstanceFactory.CreateEX(sut.MeBlock.GetConnectionWithWirelessEx(UseWirelessAddress));
            }
            else
            {
                _debugLog.InfoFormat("LinkPolicy.Address = {0} is empty & UseWirelessAddress = {1}", Address, UseWirelessAddress);
                am = AMTInstanceFactory.CreateEX(sut.MeBlock.GetConnectionEx());
            }

            // Exceptions from CreateEX above happen before this try block, so they propagate
            // unwrapped and need no Dispose.
            try
            {
                am.Config.Wireless.SetWiFiLinkPolicy(policy);
            }
            catch (System.Exception ex)
            {
                _debugLog.InfoFormat("ex.Message = {0} ", ex.Message);
                // The policy call's exception is replaced by a plain Exception that keeps only its
                // message. The original type and inner exception are not kept.
                throw new System.Exception(ex.Message);
            }
            finally
            {
                // The instance is disposed on both success and failure.
                am.Dispose();
            }
                        
            return retVal;
        }
    }
}

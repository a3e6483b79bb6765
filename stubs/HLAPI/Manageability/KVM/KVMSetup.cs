// Stand-in for the AMT High Level API (HLAPI): KVM settings kept in the device's
// IPS_KVMRedirectionSettingData and the KVM service access point CIM_KVMRedirectionSAP
// (EnabledState 2 on, 3 off); nothing can be set while the KVM is disabled in the MEBx.
using System.Text.RegularExpressions;
using HLAPI.Device;
using Intel.Manageability.Exceptions;

namespace Intel.Manageability.KVM
{
    internal class KVMSetup : IKVMSetup, IKVMAdmin
    {
        private const string Settings = "IPS_KVMRedirectionSettingData";
        private readonly AmtDevice _device;

        public KVMSetup(AmtDevice device)
        {
            _device = device;
        }

        private void Write(string property, object value)
        {
            if (_device.Get(Settings, "EnabledByMEBx") != "true")
                throw new ManageabilityException("KVM is disabled in the MEBx");
            _device.Set(Settings, property, value);
        }

        public void SetDefaultMonitor(VisibleScreen screen)
        {
            Write("DefaultScreen", (int)screen);
        }

        /// <summary>
        /// An RFB (VNC) password is 8 characters with upper and lower case letters, a digit and a
        /// special character.
        /// </summary>
        public void SetRFBPassword(string password)
        {
            if (password == null || password.Length != 8 || !Regex.IsMatch(password, "[A-Z]") || !Regex.IsMatch(password, "[a-z]")
                || !Regex.IsMatch(password, "[0-9]") || !Regex.IsMatch(password, "[^A-Za-z0-9]"))
                throw new ManageabilityException("The RFB password does not meet the strong password rules");
            Write("RFBPassword", password);
        }

        public void SetPortsState(KVMPortsState state)
        {
            Write("Is5900PortEnabled", state != KVMPortsState.HTTPPorts);
            Write("RedirectionPortsEnabled", state != KVMPortsState.DefaultPortOnly);
        }

        public void SetSessionTimeout(uint minutes)
        {
            Write("SessionTimeout", minutes);
        }

        public void SetOptInPolicy(bool userConsentRequired)
        {
            Write("OptInPolicy", userConsentRequired);
        }

        public bool GetBlankingScreenEnablingState()
        {
            return _device.Get(Settings, "BlankingScreen") == "true";
        }

        public void SetBlankingScreenEnablingState(bool enable)
        {
            Write("BlankingScreen", enable);
        }

        public void SetInterfaceState(bool enable)
        {
            if (_device.Get(Settings, "EnabledByMEBx") != "true")
                throw new ManageabilityException("KVM is disabled in the MEBx");
            _device.Set("CIM_KVMRedirectionSAP", "EnabledState", enable ? 2 : 3);
        }

        public BlankingScreenState GetBlankingScreenState()
        {
            return _device.Get(Settings, "BlankingScreenSession") == "Active" ? BlankingScreenState.Active : BlankingScreenState.Terminated;
        }

        /// <summary>
        /// Starts (for the given minutes) or ends a blanking session; only while blanking is enabled.
        /// </summary>
        public void SetBlankingScreenState(bool active, uint timeoutMinutes)
        {
            if (!GetBlankingScreenEnablingState())
                throw new ManageabilityException("Blanking screen is not enabled");
            Write("BlankingScreenSession", active ? BlankingScreenState.Active : BlankingScreenState.Terminated);
            Write("BlankingScreenTimeout", timeoutMinutes);
        }
    }
}

// Stand-in for the AMT High Level API (HLAPI): SOL and IDER. Their interfaces are the bits of the
// device's AMT_RedirectionService EnabledState (32768 + 1 IDER + 2 SOL); a session starts only on an
// enabled interface and ends when it is stopped or the interface is switched off. The host's serial
// console echoes what is sent to it; an IDER session holds the image it offers (RedirectionImage).
using System;
using System.IO;
using HLAPI.Device;
using Intel.Manageability.Exceptions;

namespace Intel.Manageability.Redirection
{
    internal class RedirectionAdmin : IRedirectionSOL, IRedirectionIDER
    {
        private const string Service = "AMT_RedirectionService";
        private const int Base = 32768;
        public const int Ider = 1, Sol = 2;
        private readonly AmtDevice _device;
        private readonly int _bit;
        private bool _solSession;

        public RedirectionAdmin(AmtDevice device, int bit)
        {
            _device = device;
            _bit = bit;
        }

        public event EventHandler<SOLEventArgs> OnStatusChange;
        public event EventHandler<SOLEventArgs> OnDataReceived;

        public bool GetInterfaceState()
        {
            int.TryParse(_device.Get(Service, "EnabledState"), out int state);
            return (state & _bit) != 0;
        }

        public void SetInterfaceState(bool enable)
        {
            lock (_device.Sync)
            {
                int.TryParse(_device.Get(Service, "EnabledState"), out int state);
                state = Base | (enable ? state | _bit : state & ~_bit);
                _device.Set(Service, "EnabledState", state);
            }
            if (!enable && _bit == Sol)
                StopSOL();
            else if (!enable)
                StopIDER();
        }

        public void StartSOL()
        {
            if (!GetInterfaceState())
                throw new ManageabilityException("The SOL interface is disabled");
            _solSession = true;
            OnStatusChange?.Invoke(this, new SOLEventArgs(SOLStatus.Connected));
        }

        public void StopSOL()
        {
            if (!_solSession)
                return;
            _solSession = false;
            OnStatusChange?.Invoke(this, new SOLEventArgs(SOLStatus.Disconnected));
        }

        public void Send(byte[] data)
        {
            if (!_solSession)
                throw new ManageabilityException("No SOL session is open");
            OnDataReceived?.Invoke(this, new SOLEventArgs(SOLStatus.Connected, data));
        }

        public void StartIDERCD(string imagePath)
        {
            if (!GetInterfaceState())
                throw new ManageabilityException("The IDER interface is disabled");
            if (!File.Exists(imagePath))
                throw new ManageabilityException("No image at " + imagePath);
            _device.Set(Service, "RedirectionImage", Path.GetFullPath(imagePath));
        }

        public void StopIDER()
        {
            _device.Set(Service, "RedirectionImage", null);
        }
    }
}

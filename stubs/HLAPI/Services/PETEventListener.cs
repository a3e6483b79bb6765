// Stand-in for the AMT High Level API (HLAPI): receives the platform event traps that AMTs send
// over UDP (port AMT_PET_PORT, else 162) and raises one event per trap.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using HLAPI.Device;

namespace HLAPI.Services
{
    public class PETEventListener : IDisposable
    {
        private UdpClient _socket;
        private Thread _thread;

        public event EventHandler<PETEventArgs> OnNewEventArrived;

        public void StartListening()
        {
            if (_socket != null)
                return;
            _socket = new UdpClient(new IPEndPoint(IPAddress.Any, AmtDevice.PetPort));
            _thread = new Thread(Receive) { IsBackground = true, Name = "PET listener" };
            _thread.Start(_socket);
        }

        private void Receive(object state)
        {
            var socket = (UdpClient)state;
            while (true)
            {
                try
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    var bytes = socket.Receive(ref from);
                    OnNewEventArrived?.Invoke(this, new PETEventArgs(PetAlert.Decode(bytes), from.Address.ToString()));
                }
                catch (FormatException)
                {
                    // Not a trap: ignored.
                }
                catch (Exception)
                {
                    return; // the socket was closed
                }
            }
        }

        public void StopListening()
        {
            var socket = _socket;
            _socket = null;
            socket?.Close();
            _thread?.Join(1000);
            _thread = null;
        }

        public void Dispose()
        {
            StopListening();
        }
    }
}

// Stand-in for the HECI/MEI driver: a connection to one firmware client (by GUID) that sends one
// message and reads the reply, which MeFirmware computes from its state.
using System;
using System.IO;

namespace HeciDriver
{
    public class HeciDevice : IDisposable
    {
        private readonly Guid _client;
        private byte[] _reply;
        private bool _open;

        public HeciDevice(Guid client)
        {
            if (!MeFirmware.HasClient(client))
            {
                throw new IOException("No firmware client " + client + " on the HECI device.");
            }
            _client = client;
            _open = true;
        }

        public int MaxMessageLength { get { return 4096; } }

        public void Write(byte[] message)
        {
            if (!_open) throw new ObjectDisposedException("HeciDevice");
            if (message == null || message.Length == 0 || message.Length > MaxMessageLength) throw new IOException("Invalid message length.");
            _reply = MeFirmware.Handle(_client, message);
        }

        public byte[] Read()
        {
            if (!_open) throw new ObjectDisposedException("HeciDevice");
            if (_reply == null) throw new IOException("No reply pending.");
            byte[] reply = _reply;
            _reply = null;
            return reply;
        }

        public void Dispose()
        {
            _open = false;
        }
    }
}

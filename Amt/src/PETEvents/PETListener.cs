/*
 * Gathers events raised by an HLAPI PETEventListener into an in-memory list that callers read
 * through GetAlerts, and forwards start, stop and disposal to that listener. The handler is
 * attached in the constructor, before any StartListening call.
 */
using System;
using System.Collections.Generic;
using HLAPI.Services;

namespace Amt.PETEvents
{
    public class PETListener : IDisposable
    {
        private bool disposed;
        readonly List<PETEventArgs> _receivedPETS = new List<PETEventArgs>();
        readonly PETEventListener _petListerner = new PETEventListener();

        public PETListener()
        {
            _petListerner.OnNewEventArrived += petListerner_OnNewEventArrived;
        }

        public void StartListening()
        {
            _petListerner.StartListening();
        }

        public void StopListening()
        {
            _petListerner.StopListening();
        }

        private void petListerner_OnNewEventArrived(object sender, PETEventArgs e)
        {
            // Each event is appended in arrival order, with no deduplication or size limit.
            _receivedPETS.Add(e);
        }

        public List<PETEventArgs> GetAlerts()
        {
            // Returns the same list the handler appends to, so later events appear in it.
            return _receivedPETS;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            // The wrapped listener is disposed only on an explicit Dispose call, not from the
            // finalizer.
            if (disposing)
            {
                _petListerner?.Dispose();
            }

            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~PETListener()
        {
            Dispose(false);
        }
    }
}

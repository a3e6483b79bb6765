/*
 * Lets derived classes wait with an early exit. Each instance subscribes to
 * Notifications.NotifyEvent when it is constructed. A Stop or Abort notification signals the
 * instance's AutoResetEvent and sets the static AbortPending flag. Wait blocks on that event, so a
 * stop ends the wait early. Wait and SetStopEvent both raise the static OnTimeoutUpdate event,
 * passing the requested timeout or zero. Dispose unsubscribes and releases the event handle.
 */
namespace Intel.PeTS.TDK
{
    using System;
    using System.Threading;
    using Utils;

    public class StoppableTB : IDisposable
    {
        public static event EventHandler OnTimeoutUpdate;

        protected AutoResetEvent _stopEvent;
        private bool disposed = false;

        /// <summary>
        /// Static, so a Stop or Abort reaching any instance sets it for every instance; nothing
        /// shown here clears it.
        /// </summary>
        public static bool AbortPending { get; set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~StoppableTB() 
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if(this.disposed)
                return;

            if(disposing)
            {
                // The handler is removed only on explicit Dispose; the finalizer path skips this
                // block.
                Notifications.NotifyEvent -= new EventHandler<NotifyEventArgs>(Notify);
                if(this._stopEvent != null)
                {
                    this._stopEvent.Dispose();
                    this._stopEvent = null;
                }
            }

            this.disposed = true;
        }

        public StoppableTB()
        {
            this._stopEvent = new AutoResetEvent(false);
            Notifications.NotifyEvent += new EventHandler<NotifyEventArgs>(Notify);
        }

        protected virtual void Notify(Object sender, NotifyEventArgs e)
        {
            if (e != null)
            {
                if (e.Notification == Notification.Stop || e.Notification == Notification.Abort)
                {
                    SetStopEvent();
                    AbortPending = true;
                }
            }
        }

        /// <summary>
        /// Returns true if a stop was signalled, false on timeout. Being auto-reset, a Set made
        /// while nobody waits stays pending and makes the next Wait return true at once.
        /// </summary>
        protected bool Wait(int millisecondsTimeout, bool exitContext = false)
        {
            if (OnTimeoutUpdate != null)
            {
                OnTimeoutUpdate(this, new MyEventArgs(millisecondsTimeout));
            }
            return _stopEvent.WaitOne(millisecondsTimeout, exitContext);
        }

        protected void SetStopEvent()
        {
            if (OnTimeoutUpdate != null)
            {
                OnTimeoutUpdate(this, new MyEventArgs(0));
            }
            // A local copy keeps a concurrent Dispose from nulling the field between the check and
            // Set.
            AutoResetEvent stopEvent = _stopEvent;
            if (stopEvent != null)
            {
                stopEvent.Set();
            }
        }
    }
}

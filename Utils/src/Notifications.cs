using System;

namespace Utils
{
    /// <summary>
    /// Process-wide notifications (stop, abort, pause...) from the runner to the steps that listen.
    /// </summary>
    public static class Notifications
    {
        public static event EventHandler<NotifyEventArgs> NotifyEvent;

        public static void OnNotifyEvent(NotifyEventArgs e)
        {
            NotifyEvent?.Invoke(null, e);
        }

        public static void RemoveEventHandlers()
        {
            NotifyEvent = null;
        }
    }
}

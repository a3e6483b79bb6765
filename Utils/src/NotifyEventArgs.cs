using System;

namespace Utils
{
    public class NotifyEventArgs : EventArgs
    {
        public Notification Notification { get; private set; }

        public NotifyEventArgs(Notification notification)
        {
            Notification = notification;
        }
    }
}

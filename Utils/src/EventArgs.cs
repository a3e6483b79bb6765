using System;

namespace Utils
{
    /// <summary>
    /// Event arguments that carry one value, e.g. the result logger handed to code run on the
    /// main thread.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        public T arg;
    }
}

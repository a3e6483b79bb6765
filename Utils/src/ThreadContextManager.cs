using System;

namespace Utils
{
    /// <summary>
    /// Runs code on the main window's thread: steps running on worker threads hand their code to
    /// the handler the main window registers, which invokes it on its thread and returns when it
    /// has run. With no window registered, the code runs on the calling thread.
    /// </summary>
    public static class ThreadContextManager
    {
        public static event Action<Action<EventArgs>, EventArgs> RunFromMainThreadEvent;

        public static event Action<Action> RunFromMainThreadEvent2;

        public static void RunFromMainThread(Action<EventArgs> methodToInvoke, EventArgs args)
        {
            Action<Action<EventArgs>, EventArgs> handler = RunFromMainThreadEvent;
            if (handler == null)
            {
                methodToInvoke(args);
                return;
            }
            handler(methodToInvoke, args);
        }

        public static void RunFromMainThread(Action methodToInvoke)
        {
            Action<Action> handler = RunFromMainThreadEvent2;
            if (handler == null)
            {
                methodToInvoke();
                return;
            }
            handler(methodToInvoke);
        }
    }
}

using System.Threading;

namespace SensorViewer.Common
{
    /// <summary>
    /// Class to always have access to the user-interface thread that fires the event(s).
    /// To set InterfaceSynchronizationContext e.g. in a WPF app call GlobalSynchronizationContext.InterfaceSynchronizationContext = SynchronizationContext.Current 
    /// </summary>
    public static class GlobalSynchronizationContext
    {
        /// <summary>
        /// Starts with a plain SynchronizationContext, which posts to the thread pool, so events
        /// still get raised before the UI sets the real context.
        /// </summary>
        static GlobalSynchronizationContext()
        {
            InterfaceSynchronizationContext = new SynchronizationContext();
        }
        public static SynchronizationContext InterfaceSynchronizationContext { get; set; }
    }
}

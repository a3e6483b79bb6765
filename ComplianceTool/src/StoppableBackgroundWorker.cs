using System.ComponentModel;

namespace ComplianceTool
{
    /// <summary>
    /// The worker the package runs on; it is stopped through cancellation (CancelAsync), which the
    /// run's steps observe.
    /// </summary>
    public class StoppableBackgroundWorker : BackgroundWorker
    {
    }
}

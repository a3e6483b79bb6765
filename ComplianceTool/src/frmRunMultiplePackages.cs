using AMT_SW_GUI;

namespace ComplianceTool
{
    /// <summary>
    /// The window of a run of several packages, as the main window finds it among the open forms:
    /// it reports whether that run is going on.
    /// </summary>
    public class frmRunMultiplePackages : BaseForm
    {
        public enum Status
        {
            NotRunning,
            Running,
            InProgress
        }

        public Status RunningState { get; set; }
    }
}

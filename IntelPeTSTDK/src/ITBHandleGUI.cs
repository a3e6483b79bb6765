using System;

namespace Intel.PeTS.TDK
{
    /// <summary>
    /// A test block that shows its own window; the runner calls it on the window thread.
    /// </summary>
    public interface ITBHandleGUI
    {
        void CreateAndDisplayGUI(EventArgs args);
    }
}

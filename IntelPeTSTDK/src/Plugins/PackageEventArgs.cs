using System;

namespace Intel.PeTS.TDK.Plugins
{
    /// <summary>
    /// Package start event arguments, invoked before the first test case run
    /// </summary>
    public class PackageStartEventArgs : EventArgs
    {
        /// <summary>
        /// Name is set only through the constructor and may be null.
        /// </summary>
        public String Name { get; private set; }

        public PackageStartEventArgs(String name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Package end event arguments, invoked after the last test case run
    /// </summary>
    public class PackageEndEventArgs : EventArgs
    {
        public String Name { get; private set; }

        public PackageEndEventArgs(String name)
        {
            Name = name;
        }
    }
}

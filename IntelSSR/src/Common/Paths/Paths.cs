using System;
using System.IO;

namespace Intel.SSR.Common.Paths
{
    /// <summary>
    /// Where the tools keep their files.
    /// </summary>
    public static class Paths
    {
        /// <summary>
        /// The PCI device inventory 'system.ini', beside the program.
        /// </summary>
        public static string SystemINI
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "system.ini"); }
        }
    }
}

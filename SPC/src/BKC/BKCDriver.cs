/*
 * Serializable record of one BKC list entry, holding its driver kind, expected version and Windows
 * bitness.
 */
using System;

namespace SPC.BKC
{
    [Serializable]
    public class BKCDriver
    {
        public BKCDriverType Name { get; set; }
        public string ExpectedVersion { get; set; }
        public WinBits WinBits { get; set; }

        public BKCDriver() { }
    }
}

using System;
using PowerDataStructure;

namespace APSCommon.General
{
    /// <summary>
    /// Settings the power device is configured with: hold times and CMOS-clear delays in
    /// milliseconds, the platform it drives and where its signal mapping tables are.
    /// </summary>
    [Serializable]
    public class APSConfiguration
    {
        /// <summary>
        /// A device-specific configuration parameter.
        /// </summary>
        [Serializable]
        public class Parameter
        {
        }

        public int ClearCmosDelayAfterFirstG3 { get; set; }
        public int ClearCmosDelayAfterSecondG3 { get; set; }
        public int ShortPowerHoldTime { get; set; }
        public int ShortResetHoldTime { get; set; }
        public int UnconditionalPowerHoldTime { get; set; }
        public string PlatformMappingTableDirectoryPath { get; set; }
        public PlatformType PlatformType { get; set; }
        public PlatformVersion PlatformVersion { get; set; }
    }
}

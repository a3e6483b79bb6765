/*
 * Holds device settings with public getters and setters: integer hold times and delays, integer
 * platform type and version, and a mapping-table directory path.
 */
namespace ConfigCore.DataStructure.DevicesData
{
    public class PETSAPSConfiguration
    {
        public int ClearCmosDelayAfterSecondG3 { get; set; }
        public int ClearCmosDelayAfterFirstG3 { get; set; }
        public int UnconditionalPowerHoldTime { get; set; }
        /// <summary>
        /// Stored as given with no checks, so it stays null until assigned.
        /// </summary>
        public string PlatformMappingTableDirectoryPath { get; set; }
        public int ShortPowerHoldTime  { get; set; }
        public int PlatformType { get; set; }
        public int PlatformVersion { get; set; }
        public int ShortResetHoldTime { get; set; }
    }
}

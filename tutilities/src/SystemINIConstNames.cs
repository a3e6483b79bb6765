/*
 * String constants naming the keys of a device section in system.ini; most of them match property
 * names of DeviceSectionTemplate.
 */
namespace tutilities
{
    /// <summary>
    /// A class that contains constants names which
    /// keeps track of the content of the system.ini file
    /// </summary>
    public class SystemINIConstNames
    {
        /// <summary>
        /// _Device and Device hold the same text. Const values are copied into calling code at
        /// compile time, so changing one needs its callers rebuilt.
        /// </summary>
        public const string _Device = "Device";
        public const string Name = "Name";
        public const string Bus = "Bus";
        public const string Device = "Device";
        public const string Function = "Function";
        public const string DeviceID = "DeviceID";
        public const string VendorID = "VendorID";
        public const string MemSpace = "MemSpace";
        public const string BaseAddress0 = "BaseAddress0";
        public const string BaseAddress1 = "BaseAddress1";
        public const string BaseAddress2 = "BaseAddress2";
        public const string BaseAddress3 = "BaseAddress3";
        public const string BaseAddress4 = "BaseAddress4";
        public const string BaseAddress5 = "BaseAddress5";
        public const string HeaderType = "HeaderType";
        public const string SubbusRange = "SubbusRange";
    }
}

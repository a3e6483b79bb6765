/*
 * Holds operating system details for a host: OS type, bitness, version and build strings, memory
 * and boot figures, plus the host's users and network entries. Most values are plain strings
 * stored exactly as given. Only OsBits maps its input onto an enum, and OsType exposes its
 * non-nullable field as a nullable.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ConfigCore.DataStructure.Info
{
    [Serializable]
    public class OsInfo
    {
        #region ENUMS

        /// <summary>
        /// Numeric values are explicit; x86 exists here, but the OsBits setter never produces it.
        /// </summary>
        public enum OsBitsType
        {
            UNKNOWN = 0,
            x32 = 1,
            x86 = 2,
            x64 = 3
        }

        /// <summary>
        /// Only Windows and Android carry a FieldName attribute; MCFW has none.
        /// </summary>
        public enum OSType
        {
            [FieldName("Windows")]
            Windows = 0,
            [FieldName("Android")]
            Android = 1,
            MCFW = 2
        }

        public enum ServicePackType
        {
            NONE = 0,
            SP1 = 1,
            SP2 = 2,
            SP3 = 3
        }
        // base on Win32_OperatingSystem Description in http://msdn.microsoft.com/en-us/library/windows/desktop/ms724358(v=vs.85).aspx
        public enum OsVersionName
        {
            /// <summary>
            /// Values are identifiers rather than a release order, for example SERVER_2012 is 16
            /// while WIN10 is 15. Only some members carry a Description text.
            /// </summary>
            UNKNOWN = 0,
            LINUX = 1,
            UNIX = 2,
            DOS = 3,
            SERVER_2003 = 4,
            WINDOWS_2000 = 5,
            SERVER_2008 = 6,
            SERVER_2008_R2 = 7,
            VISTA = 8,
            WINDOWS_XP = 9,
            WINDOWS_XP_PROFESSIONAL=10,
            [Description("Windows 7")]
            WIN7 = 11,
            [Description("Windows 8")]
            WIN8 = 12,
            [Description("Windows Server 2012 R2")]
            SERVER_2012_R2 = 13,
            [Description("Windows 8.1 (Blue) ")]
            WIN8_1 = 14,
            [Description("Windows 10")]
            WIN10 = 15,
            SERVER_2012 = 16,
            WINDOWS_XP_X64_EDITION = 17
        }

        #endregion

        #region Members

        private UserCollection _users;
        private Networks _hostNetworks;
        private OsBitsType _osBits;
        private OSType _osType;
        private string _osEdition;
        private string _osVersion;
        private string _buildNumber;
        private string _buildType;
        private string _creationClassName;
        private string _csCreationClassName;
        /// <summary>
        /// Memory, boot time and date values are kept as strings exactly as supplied; nothing in
        /// this class parses or checks them.
        /// </summary>
        private string _freePhysicalMemory;
        private string _lastBootUpTime;
        private string _localDateTime;
        private string _freeVirtualMemory;
        /// <summary>
        /// Backs IsPrimary, whose name differs from the field's.
        /// </summary>
        private string _primary;
        private string _totalVisibleMemorySize;
        private string _totalVirtualMemorySize;
        private string _servicePackMajorVersion;
        private string _servicePackMinorVersion;
        private string _csdVersion;
        private string _osArchitecture;
        private string _systemDirectory;
        #endregion

        #region CTOR

        /// <summary>
        /// Creates the users and host networks so both start non-null; every other field starts
        /// null or zero.
        /// </summary>
        public OsInfo()
        {
            _users = new UserCollection();
            _hostNetworks = new Networks();
        }
        #endregion

        #region GET SET

        /// <summary>
        /// The getter always returns a value, never null. Assigning null throws
        /// InvalidOperationException from value.Value and leaves the field unchanged.
        /// </summary>
        public OSType? OsType
        {
            get
            {
                return _osType;
            }

            set
            {
                _osType = value.Value;
            }
        }
        public string SystemDirectory
        {
            get { return _systemDirectory; }
            set { _systemDirectory = value; }
        }

       public string OSEdition
        {
            get { return _osEdition; }
            set { _osEdition = value; }
        }
       /// <summary>
       /// OSEdition, OSVersion, BuildNumber and BuildType are independent strings; setting one
       /// never updates another.
       /// </summary>
       public string OSVersion
       {
           get { return _osVersion; }
           set { _osVersion = value; }
       }
       public string BuildNumber
       {
           get { return _buildNumber; }
           set { _buildNumber = value; }
       }
       public string BuildType
       {
           get { return _buildType; }
           set { _buildType = value; }
       }
       public string CreationClassName
       {
           get { return _creationClassName; }
           set { _creationClassName = value; }
       }
       public string CSCreationClassName
       {
           get { return _csCreationClassName; }
           set { _csCreationClassName = value; }
       }
       public string FreePhysicalMemory
       {
           get {  return _freePhysicalMemory; }
           set {  _freePhysicalMemory = value; }
       }
       public string LastBootUpTime
       {
           get {  return _lastBootUpTime; }
           set {  _lastBootUpTime = value; }
       }
       public string LocalDateTime
       {
           get {  return _localDateTime; }
           set { _localDateTime = value; }
       }
       public string FreeVirtualMemory
       {
           get {  return _freeVirtualMemory; }
           set {  _freeVirtualMemory = value; }
       }
       public string IsPrimary
       {
           get {  return _primary; }
           set {  _primary = value; }
       }
       public string TotalVisibleMemorySize
       {
           get {  return _totalVisibleMemorySize; }
           set {  _totalVisibleMemorySize = value; }
       }
       public string TotalVirtualMemorySize
       {
           get {  return _totalVirtualMemorySize; }
           set {  _totalVirtualMemorySize = value; }
       }
       public string ServicePackMajorVersion
       {
           get {  return _servicePackMajorVersion; }
           set {  _servicePackMajorVersion = value; }
       }
       public string ServicePackMinorVersion
       {
           get { return _servicePackMinorVersion; }
           set { _servicePackMinorVersion = value; }
       }
       /// <summary>
       /// CSDVersion and the service pack major and minor strings are separate fields with no link
       /// between them.
       /// </summary>
       public string CSDVersion
       {
           get { return _csdVersion; }
           set { _csdVersion = value; }
       }
       /// <summary>
       /// OSArchitecture is free text kept apart from OsBits; setting one does not change the
       /// other.
       /// </summary>
       public string OSArchitecture
       {
           get { return _osArchitecture; }
           set { _osArchitecture = value; }
       }
       /// <summary>
       /// Accepts "64", "32", "x64" and "x32"; any other text becomes UNKNOWN. The getter
       /// returns the enum name, so "64" reads back as "x64".
       /// </summary>
       public string OsBits {
            get
            {
                return _osBits.ToString();
            }

            set
            {
                // Matching is exact and case-sensitive, so X64, x86 and null all become UNKNOWN.
                switch (value)
                {
                    case "64":
                    case "x64":
                        {
                            _osBits = OsBitsType.x64;
                            break;
                        }
                    case "32":
                    case "x32":
                        {
                            _osBits = OsBitsType.x32;
                            break;
                        }
                    default:
                    {
                        _osBits = OsBitsType.UNKNOWN;
                        break;
                    }
                }
            }
        }
        
        public UserCollection Users { get { return _users; } set { _users = value; } }
        
        /// <summary>
        /// The setter replaces the whole Networks object; nothing copies or merges the assigned
        /// value.
        /// </summary>
        public Networks HostNetworks
        {
            get 
            {
                return _hostNetworks;
            }

            set 
            {
                PrintCallStack();
                _hostNetworks = value;
            }
        }

        private static void PrintCallStack()
        {
        }
        #endregion
    }
}

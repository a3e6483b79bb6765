/*
 * Works out which Windows release the machine runs and gives it a display name. GetOsProductType
 * reads the product type through GetVersionEx, GetProcessorArchitecture reads the architecture
 * through GetNativeSystemInfo, and GetOsVersion reads the version from Environment. A caller
 * passes the version's major and minor numbers, along with the results of the other two methods,
 * to GetOsVersionName. GetOSFriendlyName then turns the resulting enum value into text.
 */
using static ConfigCore.DataStructure.Info.OsInfo;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace OSUtils
{
    public static class OsVersion
    {
        /// <summary>
        /// Unknown is implicitly 0, and values 1 to 3 are the product type codes read from
        /// GetVersionEx; GetOsProductType maps any other code to Unknown.
        /// </summary>
        public enum OSProductType : byte
        {
            Unknown,
            VER_NT_WORKSTATION = 1,
            VER_NT_DOMAIN_CONTROLLER = 2,
            VER_NT_SERVER = 3,
        }

        /// <summary>
        /// A list of processor architecture codes that are applicable to Windows operating systems.
        /// </summary>
        /// <remarks>
        /// This type was named by analogy to a .NET Framework ProcessorArchitecture enum.
        /// </remarks>
        public enum ProcessorArchitecture : ushort
        {
            /// <summary>
            /// Returned by GetProcessorArchitecture for any native code not listed here, for
            /// example 5 or 12.
            /// </summary>
            Unknown = 0xFFFF,

            /// <summary>x86</summary>
            PROCESSOR_ARCHITECTURE_INTEL = 0,

            /// <summary>Intel Itanium Processor Family (IPF)</summary>
            PROCESSOR_ARCHITECTURE_IA64 = 6,

            /// <summary>x64 (AMD or Intel)</summary>
            PROCESSOR_ARCHITECTURE_AMD64 = 9
        }

        /// <summary>
        /// Tests the version pairs in order, and the first match wins. For 6.x, any product type
        /// other than VER_NT_WORKSTATION, including Unknown, gives the server name: 6.1 with
        /// VER_NT_SERVER or with Unknown both give SERVER_2008_R2. Version 10.0 ignores product
        /// type and architecture.
        /// </summary>
        public static OsVersionName GetOsVersionName(int majorVer, int minorVer, OSProductType productType, ProcessorArchitecture processorArchitecture)
        {
            if (majorVer == 10 && minorVer == 0)
            {
                return OsVersionName.WIN10;
            }
            else if (majorVer == 6 && minorVer == 3)
            {
                if (productType == OSProductType.VER_NT_WORKSTATION)
                {
                    return OsVersionName.WIN8_1;
                }
                else
                {
                    return OsVersionName.SERVER_2012_R2;
                }
            }
            else if (majorVer == 6 && minorVer == 2)
            {
                if (productType == OSProductType.VER_NT_WORKSTATION)
                {
                    return OsVersionName.WIN8;
                }
                else
                {
                    return OsVersionName.SERVER_2012;
                }
            }
            else if (majorVer == 6 && minorVer == 1)
            {
                if (productType == OSProductType.VER_NT_WORKSTATION)
                {
                    return OsVersionName.WIN7;
                }
                else
                {
                    return OsVersionName.SERVER_2008_R2;
                }
            }
            else if (majorVer == 6 && minorVer == 0)
            {
                if (productType == OSProductType.VER_NT_WORKSTATION)
                {
                    return OsVersionName.VISTA;
                }
                else
                {
                    return OsVersionName.SERVER_2008;
                }
            }
            else if ((majorVer == 5) && (minorVer == 2) && (productType == OSProductType.VER_NT_WORKSTATION) && (processorArchitecture == ProcessorArchitecture.PROCESSOR_ARCHITECTURE_AMD64))
            {
                return OsVersionName.WINDOWS_XP_X64_EDITION;
            }
            else if (majorVer == 5 && minorVer == 1)
            {
                return OsVersionName.WINDOWS_XP;
            }
            else if (majorVer == 5 && minorVer == 0)
            {
                return OsVersionName.WINDOWS_2000;
            }
            else
            {
                // Reached for any unlisted pair, such as 6.4 or 11.0.
                return OsVersionName.UNKNOWN;
            }
        }

        /// <summary>
        /// Uses reflection to return the Description attribute text of the enum member, or the
        /// member's name when it has no such attribute.
        /// </summary>
        public static string GetOSFriendlyName(OsVersionName versionName)
        {
            var type = typeof(OsVersionName);
            string returnString = versionName.ToString();
            // A value that is not a named member, such as a cast integer 99, has ToString "99", so
            // GetMember finds nothing and the digits are returned.
            var memberInfo = type.GetMember(versionName.ToString());
            if (memberInfo.Length > 0)
            {
                // Inherited attributes are not searched, and only the first Description found is
                // used.
                var customAttributes = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (customAttributes.Length > 0)
                {
                    returnString = (customAttributes[0] as DescriptionAttribute).Description;
                }
            }

            return returnString;
        }

        /// <summary>
        /// Return the <see cref="System.Version"/> of the operating system
        /// from the environment of the current process.
        /// </summary>
        /// <returns>An object that contains the current operating system v number.</returns>
        public static Version GetOsVersion()
        {
            return Environment.OSVersion.Version;
        }

        /// <summary>
        /// Return the <see cref="OSProductType"/>.
        /// </summary>
        public static OSProductType GetOsProductType()
        {
            NativeMethods.OSVersionInfo osvi = new NativeMethods.OSVersionInfo();
            // The size field must be set before the call so that GetVersionEx knows which
            // structure layout it is filling.
            osvi.OSVersionInfoSize = Marshal.SizeOf(typeof(NativeMethods.OSVersionInfo));

            if (NativeMethods.GetVersionEx(ref osvi))
            {
                // Checking first keeps an unlisted code from being cast into an enum value with no
                // name.
                if (!Enum.IsDefined(typeof(OSProductType), osvi.productType))
                {
                    return OSProductType.Unknown;
                }

                return (OSProductType)osvi.productType;
            }

            // A false return from GetVersionEx raises a plain Exception rather than returning
            // Unknown.
            throw new Exception("Failed to extract product type");
        }

        public static ProcessorArchitecture GetProcessorArchitecture()
        {
            NativeMethods.SystemInfo systemInfo = new NativeMethods.SystemInfo();
            // GetNativeSystemInfo reports the machine's own architecture even when a 32-bit
            // process runs on 64-bit Windows.
            NativeMethods.GetNativeSystemInfo(ref systemInfo);

            if (!Enum.IsDefined(typeof(ProcessorArchitecture), systemInfo.processorArchitecture))
            {
                return ProcessorArchitecture.Unknown;
            }

            return (ProcessorArchitecture)systemInfo.processorArchitecture;
        }
    }
}

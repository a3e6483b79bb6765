// Stand-in for System.Management (WMI), which Mono does not implement: see WmiRepository.cs.
using System.Globalization;

namespace System.Management
{
    public static class ManagementDateTimeConverter
    {
        /// <summary>A CIM date and time, yyyyMMddHHmmss.ffffff+UUU (UUU: minutes from UTC), in local time.</summary>
        public static DateTime ToDateTime(string dmtfDate)
        {
            DateTime time = DateTime.ParseExact(dmtfDate.Substring(0, 21), "yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture);
            int offset = dmtfDate.Length > 21 ? int.Parse(dmtfDate.Substring(21), CultureInfo.InvariantCulture) : 0;
            return DateTime.SpecifyKind(time.AddMinutes(-offset), DateTimeKind.Utc).ToLocalTime();
        }
    }
}

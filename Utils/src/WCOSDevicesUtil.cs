using System.Collections.Generic;
using System.IO;

namespace Utils
{
    /// <summary>
    /// Reads the devices "pnputil /enum-devices /problem" lists.
    /// </summary>
    public static class WCOSDevicesUtil
    {
        public class Device
        {
            public string DeviceDescription { get; set; }
            public int ProblemCode { get; set; }
        }

        public static List<Device> GetDevicesInfo(string output)
        {
            var devices = new List<Device>();
            var parser = new ParseString();
            string line;
            using (var reader = new StringReader(output ?? string.Empty))
            {
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Contains("Device Description:"))
                    {
                        devices.Add(new Device { DeviceDescription = parser.parseInfoOutput(line, "Device Description:") });
                    }
                    else if (line.Contains("Problem Code:") && devices.Count > 0)
                    {
                        int.TryParse(parser.parseInfoOutput(line, "Problem Code:").Split(' ')[0], out int code);
                        devices[devices.Count - 1].ProblemCode = code;
                    }
                }
            }
            return devices;
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Utils.DataStruct
{
    /// <summary>
    /// Device Manager problem codes and their descriptions (PlatformDevicesStatusCode.xml beside the program).
    /// </summary>
    public class PlatformDevicesStatusCode
    {
        public class StatusCode
        {
            [XmlAttribute]
            public int Code { get; set; }
            [XmlAttribute]
            public string Description { get; set; }
        }

        private static PlatformDevicesStatusCode _instance;

        public List<StatusCode> StatusCodes { get; set; } = new List<StatusCode>();

        public static PlatformDevicesStatusCode Instance
        {
            get
            {
                if (_instance == null)
                {
                    using (var stream = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlatformDevicesStatusCode.xml")))
                    {
                        _instance = (PlatformDevicesStatusCode)new XmlSerializer(typeof(PlatformDevicesStatusCode)).Deserialize(stream);
                    }
                }
                return _instance;
            }
        }
    }
}

using System;
using System.Runtime.Serialization;

namespace UtilsInterfaces
{
    [DataContract]
    public class LoggerRecord : ILoggerRecord
    {
        [DataMember]
        public string Action { get; set; }
        [DataMember]
        public DateTime ActionTimeStamp { get; set; }
        [DataMember]
        public string Result { get; set; }
        [DataMember]
        public DateTime ResultTimeStamp { get; set; }
    }
}

using System;

namespace Intel.Ipc
{
    /// <summary>
    /// Container for the debug port device information
    /// </summary>
    public sealed class DeviceDebugPort
    {
        /// <summary>
        /// The single shared instance, created lazily on first access to Instance and filled in by
        /// init.
        /// </summary>
        private static volatile DeviceDebugPort instance;
        /// <summary>
        /// Guards creation of the instance so two threads reaching Instance together build it only
        /// once.
        /// </summary>
        private static object mutex = new Object();

        /// <summary>
        /// Debug port serial number
        /// </summary>
        public string SerialNum { get; set; }

        /// <summary>
        /// Debug Port FW Revision.
        /// </summary>
        public string FwRevision { get; set; }

        /// <summary>
        /// PC software revision.
        /// </summary>
        public string SwRevision { get; set; }

        /// <summary>
        /// Device Type. e.g Debugport0
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        private DeviceDebugPort()
        {
        }

        /// <summary>
        /// Gets the instance of this singleton
        /// </summary>
        public static DeviceDebugPort Instance
        {
            get
            {
                // Skips taking the lock on the usual path once the instance exists.
                if (instance == null)
                {
                    lock (mutex)
                    {
                        // Checked again under the lock because another thread may have created the
                        // instance while this one waited.
                        if (instance == null)
                        {
                            DeviceDebugPort created = new DeviceDebugPort();
                            // Runs while still holding the lock, so the probe is queried once; the
                            // instance is stored only after init completes, so if init throws a
                            // later call tries again.
                            created.init();
                            instance = created;
                        }
                    }

                }
                return instance;
            }
        }

        /// <summary>
        /// Initialize the character values
        /// </summary>
        private void init()
        {
            try
            {
                // Holds the raw comma-separated text of the ProbeDiagnosticInfo property when the
                // probe reports one.
                string probeDiagnosticInfo = "";
                // Needs at least one target domain; an empty array makes the index below throw
                // IndexOutOfRangeException.
                uint[] ancestorTargetDomainIds = IpcConnection.DeviceService.GetTargetDomainDeviceIds();
                // Only enabled debug ports under the first target domain are counted, so a
                // disabled probe leaves every property except Type unset.
                uint length =  IpcConnection.DeviceService.GetNumDescendantIdsForType(ancestorTargetDomainIds[0], DeviceTypes.Debugport, true);
                // Default type, kept when neither ProbeType nor HardwareType supplies a non-empty
                // value.
                Type = "debugport0";

                if (length > 0)
                {
                    uint[] deviceIdOfTDebugport = IpcConnection.DeviceService.GetDescendantIdsForType(ancestorTargetDomainIds[0], DeviceTypes.Debugport, true);
                    // The returned device is discarded; the call still raises an error through
                    // CheckError if the id is not valid.
                    IpcConnection.DeviceService.GetDevice(deviceIdOfTDebugport[0]);

                    string[] strPropertyNames = IpcConnection.DeviceService.GetDevicePropertyNames(deviceIdOfTDebugport[0]);
                    
                    for (int index = 0; index < strPropertyNames.Length; index++)
                    {
                        //for old v4 probes with old firmware
                        if (strPropertyNames[index] == "ProbeDiagnosticInfo")
                        {
                            probeDiagnosticInfo = IpcConnection.DeviceService.GetDeviceProperty(deviceIdOfTDebugport[0], strPropertyNames[index]);

                            //new v4 firmware settings
                            string[] debugPortProperties = probeDiagnosticInfo.Split(new[] { ',' });
                            for (int i = 0; i < debugPortProperties.Length; i++)
                            {
                                // Keeps the text two characters past the first colon, expecting
                                // "Name: value"; with no colon IndexOf gives -1, so only the first
                                // character is dropped, e.g. "SN: 123" becomes "123".
                                debugPortProperties[i] = debugPortProperties[i].Substring(Math.Min(debugPortProperties[i].IndexOf(':') + 2, debugPortProperties[i].Length));
                            }

                            if (debugPortProperties.Length > 0)
                            {
                                // Fields are taken by position: serial number, then firmware
                                // revision, then software revision; missing trailing fields leave
                                // those properties null.
                                this.SerialNum = debugPortProperties[0].Trim();
                            }

                            if (debugPortProperties.Length > 1)
                            {
                                this.FwRevision = debugPortProperties[1].Trim();
                            }

                            if (debugPortProperties.Length > 2)
                            {
                                this.SwRevision = debugPortProperties[2].Trim();
                            }
                        }
                        //for v5 probes with new firmware
                        else if (strPropertyNames[index] == "ProbeType")
                        {
                            string propertyValue = IpcConnection.DeviceService.GetDeviceProperty(deviceIdOfTDebugport[0], strPropertyNames[index]);
                            if (!string.IsNullOrEmpty(propertyValue))
                            {
                                this.Type = propertyValue;
                            }
                        }
                        //fallback to HardwareType for internal hardware
                        else if(Type == "debugport0" && strPropertyNames[index] == "HardwareType")
                        {
                            string propertyValue = IpcConnection.DeviceService.GetDeviceProperty(deviceIdOfTDebugport[0], strPropertyNames[index]);
                            if (!string.IsNullOrEmpty(propertyValue))
                            {
                                this.Type = propertyValue;
                            }
                        }
                    }
                }
            
            }
            catch (Exception exception)
            {
                // Rethrowing the caught object this way resets its stack trace to this line.
                throw exception;
            }

        }

    }
}

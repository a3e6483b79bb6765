/*
 * Asks Windows, through CallNtPowerInformation in powrprof.dll, for the system power capabilities
 * and reports whether the AoAc flag (connected standby) is set. Exec allocates unmanaged memory
 * sized to the PowerCapabilities struct and lets the API fill it. It then copies the memory back
 * into a managed struct and frees it in a finally block. The flag is published as a string in
 * IsConnectedStandByEnabled and, unless FailNotDependsOnResult is set, also decides the step's
 * pass or fail. The nested structs and enums mirror the native layouts so that field offsets line
 * up with what the API writes.
 */
using System;
using System.Runtime.InteropServices;
using log4net;
using Intel.PeTS.TDK;
using Utils.ResultsLog;

namespace PIPower
{
    /// <summary>
    /// Check if connected standby is enabled on the given platforms
    /// for V2 and V3 ASMOBs
    /// </summary>
    [TestBlock(Name = "CheckConnectedStandbyCapability", Description = "Check Connected Standby Capability on the SUT")]
    class CheckConnectedStandbyCapability : StoppableTB, ITestBlock
    {
        /// <summary>
        /// Log file to record debugging information
        /// </summary>
        static readonly ILog _debugLog = LogManager.GetLogger(typeof (PollingS5));

        /// <summary>
        /// BatteryReportingScale struct used in PowerCapabilities
        /// </summary>
        struct BatteryReportingScale
        {
            /// <summary>
            /// Each of the three BatteryScale entries in PowerCapabilities is read as two 64-bit
            /// values, so the array covers 48 bytes of the marshalled layout.
            /// </summary>
            public ulong Granularity { get; set; }
            public ulong Capacity { get; set; }
        }

        /// <summary>
        /// Use for accesing power information on the system
        /// </summary>
        [DllImport("powrprof.dll", SetLastError = true)]
        static extern uint CallNtPowerInformation(
           int informationLevel,
           IntPtr lpInputBuffer,
           uint nInputBufferSize,
           IntPtr lpOutputBuffer,
           uint nOutputBufferSize
        );

        /// <summary>
        /// PowerInfoLevel enumaration used on CallNtPowerInformation API
        /// </summary>
        enum PowerInfoLevel
        {
            AdministratorPowerPolicy = 9,
            LastSleepTime = 15,
            LastWakeTime = 14,
            ProcessorInformation = 11,
            ProcessorPowerPolicyAc = 18,
            ProcessorPowerPolicyCurrent = 22,
            ProcessorPowerPolicyDc = 19,
            SystemBatteryState = 5,
            SystemExecutionState = 16,
            /// <summary>
            /// The only level Exec passes; for it the API takes no input buffer and fills the
            /// output buffer with the power-capabilities structure that PowerCapabilities mirrors.
            /// </summary>
            PowerCapabilities = 4,
            SystemPowerInformation = 12,
            SystemPowerPolicyAc = 0,
            SystemPowerPolicyCurrent = 8,
            SystemPowerPolicyDc = 1,
            SystemReserveHiberFile = 10,
            VerifyProcessorPowerPolicyAc = 20,
            VerifyProcessorPowerPolicyDc = 21,
            VerifySystemPolicyAc = 2,
            VerifySystemPolicyDc = 3
        }

        /// <summary>
        /// Power State on the System
        /// </summary>
        enum PowerState
        {
            PowerSystemUnspecified = 0,
            PowerSystemWorking = 1,
            /// <summary>
            /// Members after PowerSystemWorking count up by one, so Sleeping1 is 2, Sleeping3 is 4,
            /// Hibernate 5, Shutdown 6 and Maximum 7; the wake fields at the end of
            /// PowerCapabilities are read as these numbers.
            /// </summary>
            PowerSystemSleeping1,
            PowerSystemSleeping2,
            PowerSystemSleeping3,
            PowerSystemHibernate,
            PowerSystemShutdown,
            PowerSystemMaximum
        }

        /// <summary>
        /// Struct that hold information about power capabilities 
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct PowerCapabilities
        {
            /// <summary>
            /// Pack = 1 together with U1 on each bool makes every flag one byte, matching the
            /// native one-byte BOOLEAN; with the default four-byte bool marshalling every later
            /// field, including AoAc, would be read from the wrong offset.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public bool PowerBtnPrsnt;
            [MarshalAs(UnmanagedType.U1)]
            public bool SleepBtnPrsnt;
            [MarshalAs(UnmanagedType.U1)]
            public bool LidPrsnt;
            [MarshalAs(UnmanagedType.U1)]
            public bool S1;
            [MarshalAs(UnmanagedType.U1)]
            public bool S2;
            [MarshalAs(UnmanagedType.U1)]
            public bool S3;
            [MarshalAs(UnmanagedType.U1)]
            public bool S4;
            [MarshalAs(UnmanagedType.U1)]
            public bool S5;
            [MarshalAs(UnmanagedType.U1)]
            public bool HiberFilePrsnt;
            [MarshalAs(UnmanagedType.U1)]
            public bool FullWake;
            [MarshalAs(UnmanagedType.U1)]
            public bool VideoDimPrsnt;
            [MarshalAs(UnmanagedType.U1)]
            public bool APMPrsnt;
            [MarshalAs(UnmanagedType.U1)]
            public bool UPSPrsnt;
            [MarshalAs(UnmanagedType.U1)]
            public bool ThermalControl;
            [MarshalAs(UnmanagedType.U1)]
            public bool ProcessorThrottle;
            public byte ProcessorMinThrottle;
            public byte ProcessorMaxThrottle;
            [MarshalAs(UnmanagedType.U1)]
            public bool FastSystemS4;
            [MarshalAs(UnmanagedType.U1)]
            public bool HiberBoot;
            [MarshalAs(UnmanagedType.U1)]
            public bool WakeAlarmPrsnt;
            /// <summary>
            /// Exec reads only this flag; it is the connected-standby (always on, always connected)
            /// capability.
            /// </summary>
            [MarshalAs(UnmanagedType.U1)]
            public bool AoAc;
            [MarshalAs(UnmanagedType.U1)]
            public bool DiskSpinDown;
            /// <summary>
            /// Eight reserved bytes that keep SystemBatteriesPrsnt and the fields after it at their
            /// native offsets; the code never reads them.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            private byte[] spare3;
            [MarshalAs(UnmanagedType.U1)]
            public bool SystemBatteriesPrsnt;
            [MarshalAs(UnmanagedType.U1)]
            public bool BatteriesAreShortTerm;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public BatteryReportingScale[] BatteryScale;
            public PowerState AcOnLineWake;
            public PowerState SoftLidWake;
            public PowerState RtcWake;
            public PowerState MinDeviceWakeState;
            public PowerState DefaultLowLatencyWake;
        }

        /// <summary>
        /// True if this platform is CONNNECTED STANDBY capable
        /// </summary>
        public string IsConnectedStandByEnabled { get; set; }

        /// <summary>
        /// When true, Exec still queries and logs the capability and sets
        /// IsConnectedStandByEnabled, but returns true whatever AoAc is; an exception still makes
        /// it return false.
        /// </summary>
        public bool FailNotDependsOnResult { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            // Starts at IntPtr.Zero so the finally block can free it even when allocation throws;
            // freeing a zero pointer does nothing.
            IntPtr ptrSysPwrCapabilities = IntPtr.Zero;

            try
            {
                _debugLog.Info("Allocates memory");
                ptrSysPwrCapabilities = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(PowerCapabilities)));

                logger.LogAction("Getting power information");

                // The returned status, where 0 means success, is only logged; the buffer is read
                // below whatever the value is.
                uint nret = CallNtPowerInformation((int) PowerInfoLevel.PowerCapabilities, IntPtr.Zero, 0,
                    ptrSysPwrCapabilities,
                    (uint) Marshal.SizeOf(typeof (PowerCapabilities)));
                logger.LogResult("The retrieve value is {0}", nret);

                logger.LogAction("Getting struct with information about System Status");

                var sysPwrCaps = (PowerCapabilities)Marshal.PtrToStructure(ptrSysPwrCapabilities, typeof(PowerCapabilities));

                logger.LogResult("This platform {0} CS capable.", sysPwrCaps.AoAc ? "is" : "is not");
                // Holds bool.ToString(), so "True" or "False"; on an exception it keeps its
                // earlier value.
                IsConnectedStandByEnabled = sysPwrCaps.AoAc.ToString();

                if (FailNotDependsOnResult)
                    return true;
                return sysPwrCaps.AoAc;
            }
            catch (Exception ex)
            {
                // Braces in the exception text become parentheses because the logger treats its
                // text as a format string, as the "{0}" calls above show, and stray braces would
                // break the formatting.
                var errorMessage = string.Format("Test Step Failed [{0}]", ex.Message.Replace('{', '(').Replace('}', ')'));

                if (logger.WaitingAction)
                    logger.LogResult(errorMessage);
                else
                    logger.LogActionAndResult("Error has been found while running the Test Step", errorMessage);

                return false;
            }
            finally
            {
                Marshal.FreeCoTaskMem(ptrSysPwrCapabilities);
            }
        }
    }
}

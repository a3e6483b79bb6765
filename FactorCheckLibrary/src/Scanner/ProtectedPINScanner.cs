/*
 * Reports PTD status and graphics, ME and JHI versions through PlatformDetectionWrapper. Reading
 * IsPtdEnabledAndWorking stops running IAMonitor processes and runs one PTD query on a delegate
 * thread bounded by a ten-second wait. It then restarts IAMonitor from a recorded path.
 * isSilentScan picks which query runs, and the extended error that query writes is read through
 * ExtendedStatus.
 */
using AuthenticateCheck.Common;
using AuthenticateCheck.Common.Exceptions;
using System;
using System.Diagnostics;

namespace FactorCheckLibrary.Scanner
{
    internal class ProtectedPINScanner : ScannerBase, ProtectedPINScannable
    {
        /// <summary>
        /// Cleared at the start of each IsPtdEnabledAndWorking read and filled by ref from the
        /// background query. After a timeout, that query may still write it later.
        /// </summary>
        private ulong _extendedError = 0x0;

        /// <summary>
        /// Must be set before IsPtdEnabledAndWorking is read: true runs IsPtdCapabile, false runs
        /// IsPtdEnabledAndWorking.
        /// </summary>
        internal bool isSilentScan;

        ///<summary>
        /// the extended error code for working status
        ///</summary>
        public ulong ExtendedStatus { get { return _extendedError; } }

        private PlatformDetectionWrapper.PTDStatus GetPtdStatus()
        {
            PlatformDetectionWrapper.PTDStatus ptdStatus = PlatformDetectionWrapper.PTDStatus.Unknown;
            var action = new Action(() =>
            {
                if (isSilentScan)
                    ptdStatus = PlatformDetectionWrapper.IsPtdCapabile(ref _extendedError);
                else 
                    ptdStatus = PlatformDetectionWrapper.IsPtdEnabledAndWorking(ref _extendedError);
            });

            // EndInvoke is never called, so an exception inside the query is not rethrown. The
            // handle is still signalled, and ptdStatus, still Unknown, is returned.
            var result = action.BeginInvoke(null, null);
            // Waits at most 10000 ms. On timeout the query keeps running and Timeout is returned
            // instead.
            if (result.AsyncWaitHandle.WaitOne(10000, false))
            {
                return ptdStatus;
            }

            return PlatformDetectionWrapper.PTDStatus.Timeout;
        }

        public PlatformDetectionWrapper.PTDStatus IsPtdEnabledAndWorking
        {
            get
            {                
                try
                {
                    _extendedError = 0x0;
                    string filePath = null;

                    //Stop the IA Monitor process if it is running, then read the PTD state.
                    bool IAMonitorProcessPresent = false;
                    try
                    {
                        // filePath keeps the last non-empty main-module path seen. An exception
                        // from any process, whether from reading MainModule or from Kill, ends the
                        // loop and is swallowed, so later processes stay running.
                        Process[] processes = Process.GetProcessesByName("IAMonitor");
                        foreach (Process process in processes)
                        {
                            if (process.MainModule != null && !String.IsNullOrEmpty(process.MainModule.FileName))
                            {
                                filePath = process.MainModule.FileName;
                            }

                            process.Kill();
                            IAMonitorProcessPresent = true;
                        }
                    }
                    catch (Exception) { }

                    var status = GetPtdStatus();

                    //If process was killed earlier, restart it
                    try
                    {
                        // Only one process is started again, and only if at least one Kill
                        // succeeded and a path was read.
                        if (IAMonitorProcessPresent && !String.IsNullOrEmpty(filePath))
                        {
                            Process.Start(filePath);
                        }
                    }
                    catch (Exception) { }

                    return status;
                }
                catch (Exception)
                {
                    return PlatformDetectionWrapper.PTDStatus.Unknown;
                }
            }
        }

        /// <summary>
        /// A non-Pass wrapper status is returned as is, with foundVersion set to 0.0. Otherwise the
        /// found version is compared with the minimum: against a minimum of 20.19, a found 20.18
        /// gives EC_Outdated and 20.19 gives Pass.
        /// </summary>
        public PlatformDetectionWrapper.GraphicsVersionStatus IsGoodGraphicsSoftware(Version minimumVersion, out Version foundVersion)
        {
            PlatformDetectionWrapper.VersionStruct osVersion = new PlatformDetectionWrapper.VersionStruct();
            var status = PlatformDetectionWrapper.GetGraphicsSoftwareVersion(ref osVersion);

            if (status != PlatformDetectionWrapper.GraphicsVersionStatus.Pass)
            {
                foundVersion = new Version();
                return status;
            }
            else
            {
                foundVersion = osVersion.Version;
            }

            if (!(minimumVersion <= osVersion.Version))
            {
                return PlatformDetectionWrapper.GraphicsVersionStatus.EC_Outdated;
            }
            else
            {
                return PlatformDetectionWrapper.GraphicsVersionStatus.Pass;
            }
        }

        public Version GetMESoftwareVersion()
        {
            PlatformDetectionWrapper.VersionStruct osVersion = new PlatformDetectionWrapper.VersionStruct();
            if (!PlatformDetectionWrapper.GetMESoftwareVersion(ref osVersion))
            {
                return new Version();
            }

            return osVersion.Version;
        }

        /// <summary>
        /// True only when the firmware version call succeeds and reports a major version above 0.
        /// </summary>
        public bool IsJHIRunning()
        {
            PlatformDetectionWrapper.VersionStruct osVersion = new PlatformDetectionWrapper.VersionStruct();
            if (!PlatformDetectionWrapper.GetJHIFirmwareVersion(ref osVersion))
            {
                return false;
            }

            return osVersion.Major > 0;
        }
    }
}

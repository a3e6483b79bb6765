/*
 * Opens a VNC viewer against the configured device and judges the outcome against what the test
 * expects. The expectation is either normal success or the failure expected when KVM is disabled
 * or unsupported. Exec first closes old viewers, calls StartKVMandVNCViewer, matches its result
 * and LastState against a fixed table, and finally logs the whole viewer log.
 */
using System;
using System.IO;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using log4net;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using static System.Console;
using System.ComponentModel;

namespace PIKVM
{
    [TestBlock(Name = "OpenVNCViewer", Description = "Open VNC viewer")]
    public class TBOpenVNCViewer : StoppableTB, ITestBlock
    {
        private double _VNCViewerAutoCloseDelay = 10000;
        public string KVMPassword { get; set; }
        public bool NotSupported { set; get; } = false;

        public bool KVMDisabled { set; get; }

        public int ColorLevel { set; get; }

        public bool AutoBandwidth { set; get; }

        public double VNCViewerAutoCloseDelay { set { _VNCViewerAutoCloseDelay = value; } get { return _VNCViewerAutoCloseDelay; } }

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }
        public TestContext TestContext { get; set; }
        public bool Exec(ref IResultLogger logger)
        {
            bool testPassed = false;

            // Closing first also deletes the previous session's log, so the status read below
            // cannot match old text.
            KVMUtils.CloseVNCViewer();

            string logDirectory = Path.Combine(AppConfig.ResultsLogsLocation, TestContext.TestLogDirectory);
            // Either flag makes this a negative run, in which the viewer is only waited on for up
            // to 90 seconds to exit.
            bool exeSuccess = KVMUtils.StartKVMandVNCViewer(ConfigMeEntity.MeBlock, logDirectory, KVMDisabled || NotSupported, this.ColorLevel, AutoBandwidth);
            VNCViewerStatus lastState = KVMUtils.LastState;

            // Result is False from Exec() and Flag NotSupported is true and Result from VNCViewer is ServerUnsupported, Test is passed
            // Result is False from Exec() and Flag KVMDisabled is true and Result from VNCViewer is ConnectionTimedOut, Test is Passed
            if (exeSuccess && NotSupported == false && KVMDisabled == false && lastState == VNCViewerStatus.Succeeded)
            {
                logger.LogActionAndResult("Opening VNC Viewer", "Succeeded");
                testPassed = true;
            }
            else if (exeSuccess == false && KVMDisabled == true && lastState == VNCViewerStatus.ConnectionTimedOut)
            {
                // Passes when the start failed and the log shows a timeout while KVMDisabled is
                // set. This branch applies even if NotSupported is also set.
                logger.LogActionAndResult("Opening VNC Viewer with KVM disabled", "Succeeded, VNC viewer should not open");
                testPassed = true;
            }
            else if (exeSuccess == false && NotSupported == true && lastState == VNCViewerStatus.ServerUnsupported)
            {
                // Example: NotSupported is set and the viewer exits after logging the
                // unsupported-adapter error. The start result is then false and the state
                // ServerUnsupported, giving a pass.
                logger.LogActionAndResult("Opening VNC Viewer in Discrete Graphics Mode", "Succeeded, VNC viewer should not open");
                testPassed = true;
            }
            else if (exeSuccess == true && (NotSupported == true || KVMDisabled == true))
            {
                // The viewer opened although a flag said it should not, so the step fails.
                logger.LogActionAndResult("Opening VNC Viewer with KVM disabled/Discrete Graphics Mode", "failed, VNC viewer should not open");
                testPassed = false;
            }
            else if (exeSuccess == false && NotSupported==false && KVMDisabled == false && (lastState == VNCViewerStatus.ConnectionTimedOut || lastState == VNCViewerStatus.ServerUnsupported))
            {
                logger.LogActionAndResult("Opening VNC Viewer", "failed, SUT is not accessible, KVM is disabled on it, or Discrete Graphics Mode is active on SUT");
                testPassed = false;
            }
            else
            {
                // Every other case fails with the status, for instance KVMDisabled with
                // ServerUnsupported, or no flags with Unknown.
                logger.LogActionAndResult("Opening VNC Viewer", "failed, VNC viewer Last Status {0}", lastState);
                testPassed = false;
            }

            logger.LogActionAndResult("Getting VNC Viewer Log", "VNC Viewer Full Log:\n{0}", KVMUtils.Logger);
            return testPassed;
        }
    }
}

/// <summary>
/// SetLastState picks this status from the viewer log, and Unknown means none of the known phrases
/// was found. Succeeded is the first member, so it is also the default value.
/// </summary>
public enum VNCViewerStatus
{
    Succeeded,
    ConnectionTimedOut,
    ConnectionClosed,
    ServerUnsupported,
    Unknown
}

/*
 * Reads sensors through a TBReadSensorsNoSV block while a stress load runs. For Cpu and Sound,
 * Exec blocks on RunStressAsync, which runs an in-process stress routine and ReadSensors as two
 * tasks and clears ContinueStress on the shared StressTool once the first of them completes. For
 * Gpu, RunStressTool starts an external program and ReadSensors then runs on the calling thread.
 * ReadSensors records its outcome in asyncReadresult, which is how the concurrent path hands its
 * result back to Exec.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Intel.PeTS.TDK;
using ISHRead.Utill.SressTool;
using Utils.ResultsLog;
using lanmeNia;

namespace PISensor
{
    [TestBlock(Name = "ReadSensorsWithStressNoSV", Description = "Read data from multiple sensors with stress applied on some system devices")]
    public class TBReadSensorsWithStressNoSV : StoppableTB, ITestBlock
    {
        private const string GPU_STRESS_TOOL = "FurMark.exe";
        private const string CPU_SOUND_STRESS_TOOL = "StressTool.exe";
        /// <summary>
        /// Kept so that ReadSensors and RunStressAsync, which take no logger parameter, can log;
        /// Exec sets it on each call.
        /// </summary>
        private IResultLogger _logger;
        private string _sutSharePath;
        /// <summary>
        /// Set by ReadSensors, which may run on a worker task, and forced false by RunStressAsync
        /// when the stress task ends first; Exec reads it only after RunStressAsync has completed.
        /// </summary>
        bool asyncReadresult;
        /// <summary>
        /// Created anew by each Exec; the stress task and RunStressAsync share it through
        /// ContinueStress.
        /// </summary>
        private ISHRead.Utill.SressTool.StressTool stressTool;
        

        public string SensorsNames { get; set; }
        public string CustomSensorsNames { get; set; }
        public bool IsPollingData { get; set; }
        public int ReadPeriod { get; set; }
        public int ReportInterval { get; set; }
        public string SutSharePath
        {
            get { return _sutSharePath; }
            set
            {
                string currentDir = Utility.GetAbsolutePath(".");
                _sutSharePath = currentDir + "\\" + value;
            }
        }
        public string LogPath { get; set; }
        public string SutShareName { get; set; }
        public bool DoNotCopyLogsToshare { get; set; }
        public string StressToolPath { get; set; }

        public enum APITYPE
        {
            Windows7,
            WinRT,
            Win10RT
        }

        /// <summary>
        /// The order differs from TBReadSensorsWithStress: Gpu is 0, Cpu 1, Sound 2. RunStressTool
        /// casts Cpu and Sound to int for the tool's mode argument, so reordering changes that
        /// argument.
        /// </summary>
        public enum StressDevices
        {
            Gpu,
            Cpu,
            Sound
        }

        public StressDevices DeviceToStress { get; set; }

        public int StressDuration { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            _logger = logger;
            bool result = false;
            stressTool = new ISHRead.Utill.SressTool.StressTool();
            try
            {
                if (!DeviceToStress.Equals(StressDevices.Gpu))
                {
                    // Wait blocks until RunStressAsync is done; it catches its own exceptions, so
                    // a failure shows up as a logged message and the field's current value, not as
                    // an exception here.
                    RunStressAsync().Wait();
                    result = asyncReadresult;
                }
                else
                {
                    if (!RunStressTool(logger))
                        return false;
                    // The external tool is started and not waited on, so the read runs under
                    // whatever load it is producing; stressTool is not used on this path.
                    result = ReadSensors();                        
                }                   

                return result;
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                if (logger.WaitingAction)
                    logger.LogResult(errorMessage);
                else
                    logger.LogActionAndResult("Error", ex.StackTrace.ToString());
                return false;
            }
        }

        private bool ReadSensors()
        {
            // Copying to the share is turned off for the inner block; LogPath is taken back from
            // it after Exec.
            TBReadSensorsNoSV sensors = new TBReadSensorsNoSV()
            {
                SensorsNames = this.SensorsNames,
                CustomSensorsNames = this.CustomSensorsNames,
                LogPath = this.LogPath,
                SutShareName = this.SutShareName,
                SutSharePath = this.SutSharePath,
                DoNotCopyLogsToshare = true,
                ReadPeriod = this.ReadPeriod,
                ReportInterval = this.ReportInterval,
                IsPollingData = this.IsPollingData
            };
            try
            {
                var isSucceeded = sensors.Exec(ref _logger);
                this.LogPath = sensors.LogPath;
                if (isSucceeded)
                {
                    _logger.LogActionAndResult("Reading sensor data", "Passed");
                    asyncReadresult = true;
                    return true;
                }
                else
                {
                    _logger.LogActionAndResult("Reading sensor data", "Failed");
                    asyncReadresult = false;
                    return false;
                }
            }
            finally
            {
                // Runs even when Exec throws; the exception then leaves ReadSensors with
                // asyncReadresult unchanged and reaches the task on the concurrent path or Exec's
                // catch on the Gpu path.
                sensors?.Dispose();
            }
        }

        private async Task RunStressAsync()
        {
            try
            {
                Task stresstask;
                // Only Sound and Cpu reach here, since Exec sends Gpu elsewhere; anything other
                // than Sound starts the CPU stress.
                if (DeviceToStress == StressDevices.Sound)
                {
                    stresstask = Task.Run(() => { stressTool.RunSoundStress(); });
                }
                else
                {
                    stresstask = Task.Run(() => { stressTool.StartCpuStress(); });
                }

                // The read starts right after the stress task, so the sensors are read while the
                // load builds; neither task waits for the other.
                Task<bool> readTask = Task.Run(() => ReadSensors());
                var all = new[] {
                            stresstask,
                            readTask
                         }.ToList();
                // The first completed task ends the loop, since both tasks are removed after it.
                // If the stress task finishes first, whether it ended or faulted, the failure is
                // logged, the read is awaited to completion and its result is overridden with
                // false. Either way ContinueStress is cleared to stop the stress routine, and the
                // stress task itself is not awaited.
                while (all.Any())
                {
                    var finished = await Task.WhenAny(all).ConfigureAwait(false);
                    if (finished != null)
                    {
                        if (finished != readTask)
                        {
                            if (_logger.WaitingAction)
                                _logger.LogResult("Failed: Read process terminated because of an error ");
                            else
                                _logger.LogActionAndResult("Read set of sensors", "Failed: Read process terminated because of an error");
                            // If the read task faulted, this await rethrows its exception into the
                            // catch below, skipping the assignment to false.
                            await readTask.ConfigureAwait(false);
                            asyncReadresult = false;
                        }
                        stressTool.ContinueStress = false;
                        all.Remove(readTask);
                        all.Remove(stresstask);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and returns normally, so Exec still returns whatever asyncReadresult holds.
                _logger.LogActionAndResult("Running Stress tool", "Failed " + ex.Message);
            }
        }

        /// <summary>
        /// Same launch logic as in TBReadSensorsWithStress; Exec calls it only for Gpu.
        /// </summary>
        private bool RunStressTool(IResultLogger logger)
        {
            try
            {
                string path = "", arguments = "";
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, this.StressToolPath);

                if (!DeviceToStress.Equals(StressDevices.Gpu))
                {
                    path = Path.Combine(path, CPU_SOUND_STRESS_TOOL);
                    arguments = string.Format("{0} {1}",
                        DeviceToStress.Equals(StressDevices.Cpu) ? (int)StressDevices.Cpu : (int)StressDevices.Sound,
                        StressDuration * 1000);
                }
                else
                {
                    path = Path.Combine(path, GPU_STRESS_TOOL);
                    arguments = String.Format("/nogui /max_time={0} /noscore /nomenubar /run_mode=1",
                        (StressDuration * 1000));
                }

                if (!File.Exists(path))
                {
                    logger.LogActionAndResult("Running {0} stress tool", "Failed. Unable to find stress tool", DeviceToStress);
                    return false;
                }

                // Disposing the Process object does not end the program; it keeps loading the GPU
                // during ReadSensors, and this block does not stop it.
                using (Process process = new Process())
                {
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    startInfo.FileName = path;
                    startInfo.Arguments = arguments;
                    process.StartInfo = startInfo;
                    process.Start();
                    logger.LogActionAndResult("Running {0} stress tool", "Succeeded", DeviceToStress);
                }
            }
            catch (Exception ex)
            {
                logger.LogActionAndResult("Running {0} stress tool", "Failed. {1}", DeviceToStress, ex.Message);
                return false;
            }
            return true;
        }
    }
}

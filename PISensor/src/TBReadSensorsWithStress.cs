/*
 * Starts an external stress program for the CPU, sound or GPU and then, without waiting for it to
 * finish, reads sensors through a TBReadSensorData block built from this block's settings.
 * RunStressTool chooses the executable and its arguments from DeviceToStress, and Exec fails
 * before any reading if the tool is missing or cannot start. The inner block runs with log copying
 * turned off, and its LogPath is copied back here after it returns.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using Intel.PeTS.TDK;
using Utils.ResultsLog;
using PIGeneral;
using lanmeNia;

namespace PISensor
{
    [TestBlock(Name = "ReadSensorsWithStress", Description = "Read data from multiple sensors with stress applied on some system devices")]
    public class TBReadSensorsWithStress : StoppableTB , ITestBlock
    {
        /// <summary>
        /// Not passed to the inner block, which keeps its own defaults of "true" and "false"
        /// whatever is set here.
        /// </summary>
        private string _isPolling = "true";
        private string _isStreaming = "false";
        private double _timeout;
        private string _sensorsName = "";
        private APITYPE _apiType;
        private string _sensorConfigFile = "";
        private string _sutSharePath;
        private string _logPath;
        private const string GPU_STRESS_TOOL = "FurMark.exe";
        private const string CPU_SOUND_STRESS_TOOL = "StressTool.exe";

        public string IsPolling
        {
            get { return _isPolling; }
            set { _isPolling = value; }
        }
        public string IsStreaming
        {
            get { return _isStreaming; }
            set { _isStreaming = value; }
        }

        public string SensorsName
        {
            get { return _sensorsName; }
            set { _sensorsName = value; }
        }      

        public double Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        public APITYPE APIType
        {
            get { return _apiType; }
            set { _apiType = value; }
        }       

        public string SensorConfigFile
        {
            get { return _sensorConfigFile; }
            set { _sensorConfigFile = value; }
        }

        public string SutSharePath
        {
            get { return _sutSharePath; }
            set {
                string currentDir = Utility.GetAbsolutePath(".");
                _sutSharePath = currentDir + "\\" + value;
            }
        }

        public string SutShareName { get; set; } 

        public string LogPath
        {
            get { return _logPath; }
            set { _logPath = value; }
        }

        public string StressToolPath { get; set; }

        /// <summary>
        /// Members are in the same order as TBReadSensorData.APITYPE; Exec converts by numeric
        /// value, so reordering either enum changes which API the inner block uses.
        /// </summary>
        public enum APITYPE
        {
            Windows7,
            WinRT,
            Win10RT
        }

        public enum StressDevices
        {
            Cpu,
            Gpu,
            Sound
        }

        public StressDevices DeviceToStress { get; set; }

        /// <summary>
        /// Multiplied by 1000 before being passed to either tool, so 60 becomes 60000; values above
        /// int.MaxValue / 1000 wrap in the default unchecked context.
        /// </summary>
        public int StressDuration { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                // Stress is started first, so a missing or failed tool ends the block before any
                // sensor is read.
                if (!RunStressTool(logger))
                    return false;

                using (TBReadSensorData sensors = new TBReadSensorData()
                {
                    APIType = (TBReadSensorData.APITYPE)this._apiType,
                    Timeout = this.Timeout,
                    LogPath = this.LogPath,
                    SensorConfigFile = this.SensorConfigFile,
                    SensorsName = this.SensorsName,                    
                    SutShareName = this.SutShareName,
                    SutSharePath = this.SutSharePath,                    
                    DoNotCopyLogsToshare = true
                })
                {
                    bool isSucceeded = sensors.Exec(ref logger);
                    // The inner block sets LogPath only when it found a non-empty log directory;
                    // otherwise this keeps the value passed in.
                    this.LogPath = sensors.LogPath;
                    if (isSucceeded)
                    {
                        logger.LogActionAndResult("Reading sensor data", "Passed");                                        
                        return true;
                    }
                    else
                    {
                        logger.LogActionAndResult("Reading sensor data", "Failed");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                // Unlike TBReadSensorData, the new "Error" entry records the stack trace, not the
                // message.
                if (logger.WaitingAction)
                    logger.LogResult(errorMessage);
                else
                    logger.LogActionAndResult("Error", ex.StackTrace.ToString());
                return false;
            }
        }

        private bool RunStressTool(IResultLogger logger)
        {
            try
            {
                string path = "", arguments = "";
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, this.StressToolPath);

                // CPU and sound share one executable: Cpu sends mode 1 and Sound mode 2, followed
                // by the duration, so Sound for 30 gives "2 30000".
                if (!DeviceToStress.Equals(StressDevices.Gpu))
                {
                    path = Path.Combine(path, CPU_SOUND_STRESS_TOOL);
                    arguments = string.Format("{0} {1}",
                        DeviceToStress.Equals(StressDevices.Cpu) ? 1 : 2,
                        StressDuration * 1000);
                }
                else
                {
                    path = Path.Combine(path, GPU_STRESS_TOOL);
                    // For a duration of 30 this yields /max_time=30000, with the other switches
                    // fixed.
                    arguments = String.Format("/nogui /max_time={0} /noscore /nomenubar /run_mode=1",
                        (StressDuration * 1000));
                }

                // Checked before launch, so a missing tool is logged as its own failure rather
                // than as an exception.
                if (!File.Exists(path))
                {
                    logger.LogActionAndResult("Running {0} stress tool", "Failed. Unable to find stress tool", DeviceToStress);
                    return false;
                }

                // Disposing the Process object releases the handle without ending the program; the
                // stress keeps running while sensors are read, and nothing here waits for it or
                // stops it.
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

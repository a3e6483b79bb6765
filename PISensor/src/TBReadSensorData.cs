/*
 * Rewrites a sensor configuration XML so that only the requested sensors are selected, runs the
 * sensor viewer executable against it, and checks the outcome from its standard output. Exec
 * drives the run: it loads the file into a static field shared by every instance and clears the
 * flags of every sensor entry. It then asks GetListofSelectedSensors to resolve the
 * comma-separated names, by Name or, on Windows7, by type code against the LUID prefix, and sets
 * flags, saves and launches the viewer. Afterwards it requires an initialization line for each
 * selected sensor and a non-empty log directory announced in the output. On success LogPath holds
 * that directory and, unless DoNotCopyLogsToshare is set, CopyLogFilesToSharedDir copies its files
 * to a Windows share.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Utils;
using Utils.ResultsLog;
using PIGeneral;
using System.Collections.Generic;
using System.Linq;
using Intel.PeTS.TDK;
using log4net;
using OSUtils;
using lanmeNia;

namespace PISensor
{
    [TestBlock(Name = "ReadSensorData", Description = "Read data from single or multiple sensors")]
    public class TBReadSensorData : StoppableTB, ITestBlock
    {
        /// <summary>
        /// Only the exact string "true" has an effect in Exec; "True", "yes" or null leave the
        /// selected sensors at the "false" written during the reset.
        /// </summary>
        private string _isPolling = "true";
        private string _isStreaming = "false";
        /// <summary>
        /// Sent to the viewer as its -timeout argument using default double formatting; not the
        /// same as CommandTimeout, which is handed to TBCMD as WaitTimeOut.
        /// </summary>
        private double _timeout;
        private string _sensorsName = "";
        private APITYPE _apiType;
        /// <summary>
        /// Static, so instances share it; each Exec replaces it with a fresh load of its own file,
        /// and two blocks running at once would work on one object.
        /// </summary>
        private static MainConfig _sensorConfigurations;
        private static readonly ILog _debugLog = LogManager.GetLogger(typeof(TBReadSensorData));
        /// <summary>
        /// Relative folder with Windows separators; Exec swaps them for the platform separator when
        /// building the launch path but passes the folder unchanged to Path.Combine for the config
        /// argument.
        /// </summary>
        private string _sensorViewerPath = "\\Extensions\\SensorViewer\\";
        private string _sensorViewerCommand = "SensorViewer.exe";
        private string _sensorConfigFile="";
        private string _sutSharePath;
        private string _logPath;
        public int CommandTimeout { get; set; } = 120000;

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
                // Stores the value under the directory returned by Utility.GetAbsolutePath(".")
                // with a backslash joiner; for example "Share" with C:\Run as that directory
                // becomes C:\Run\Share.
                string currentDir = Utility.GetAbsolutePath(".");
                _sutSharePath = currentDir + "\\" + value;
            }
        }

        public string SutShareName { get; set; }
        /// <summary>
        /// When true, Exec skips CopyLogFilesToSharedDir; LogPath is still set, so a calling block
        /// can pick up the logs itself.
        /// </summary>
        public bool DoNotCopyLogsToshare { get; set; }

        public string LogPath
        {
            get { return _logPath; }
            set { _logPath = value; }
        }

        public enum APITYPE
        {
            Windows7,
            WinRT,
            Win10RT
        }

        /// <summary>
        /// Returns false when selection throws, when any selected sensor lacks an initialization
        /// line, when no log files are found, or on any other exception; otherwise returns the
        /// viewer command's own result.
        /// </summary>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                _debugLog.DebugFormat($"starting TBReadSensorData.Exec ");
                // Path.Combine returns its second argument unchanged when that argument is rooted,
                // so after the first call the absolute path stays the same on later calls on the
                // same instance.
                SensorConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,  SensorConfigFile);
                _sensorConfigurations = XmlUtils.Deserialize<MainConfig>(SensorConfigFile);

                //reset the sensor polling and streaming to false
                foreach (SensorConfig sc in _sensorConfigurations.Sensors.SensorConfig)
                {
                    sc.IsPolling = "false";
                    sc.IsStreaming = "false";
                    // IsSelected is cleared as well, so the rewritten file marks only the sensors
                    // chosen in this run.
                    sc.IsSelected = "false";
                }
                // Entries are not trimmed here: "Barometer_Sensor, Hinge_Sensor" gives "
                // Hinge_Sensor", which the lookup trims. A trailing comma adds an empty entry that
                // the name lookup ignores but the Windows7 Enum.Parse rejects.
                var SensorsList = SensorsName.Split(',').ToList();
                List<SensorConfig> list = new List<SensorConfig>();
                // On a parse error or an unknown sensor name this throws, and the run fails.
                list = GetListofSelectedSensors(SensorsList, ref logger);

                // Win10RT is written as "Windows10" and WinRT as "Windows8"; the default branch
                // catches values outside the three members, which a numeric cast can produce.
                switch (_apiType)
                {
                    case APITYPE.Win10RT:
                        _sensorConfigurations.ApiType = "Windows10";
                        break;
                    case APITYPE.Windows7:
                        _sensorConfigurations.ApiType = "Windows7";
                        break;
                    case APITYPE.WinRT:
                        _sensorConfigurations.ApiType = "Windows8";
                        break;
                    default:
                        _sensorConfigurations.ApiType = "Windows7";
                        break;
                }
                // Forced on whatever the file says; the checks after the run look for the log
                // directory line in the output and for files inside that directory.
                _sensorConfigurations.LoggingConfig.IsLoggingEnabled = "true";
                foreach (var selectedSensor in list)
                {
                    selectedSensor.IsSelected = "true";
                    // The null check keeps Equals from throwing when the property was set to null.
                    if (!string.IsNullOrWhiteSpace(IsPolling) && IsPolling.Equals("true"))
                    {
                        selectedSensor.IsPolling = IsPolling;
                    }
                    if (!string.IsNullOrWhiteSpace(IsStreaming) && IsStreaming.Equals("true"))
                    {
                        selectedSensor.IsStreaming = IsStreaming;
                    }
                }

                //Create new configuration XML file
                var serilizer = new XmlSerializer(typeof(MainConfig));
                // Opening the writer truncates the file that was just read, so the file on disk
                // holds the edited configuration once the serializer writes and the writer is
                // closed.
                var textWriter = new StreamWriter(SensorConfigFile);
                serilizer.Serialize(textWriter, _sensorConfigurations);
                // The rules are re-applied on Windows only; Mono has no file access rules.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    File.SetAccessControl(SensorConfigFile, new System.Security.AccessControl.FileSecurity(SensorConfigFile, System.Security.AccessControl.AccessControlSections.Access));
                textWriter.Close();
                logger.LogActionAndResult("Creating new configuration file:", "New Configuration file created successfully");
                // SensorConfigFile is already absolute after the combine at the top of Exec, so
                // Path.Combine returns it as is and the viewer folder is dropped: C:\Run\cfg.xml
                // stays C:\Run\cfg.xml.
                string configFullPath = Path.Combine(_sensorViewerPath, SensorConfigFile);
                _debugLog.DebugFormat("configFullPath = {0}", configFullPath);
                using (TBCMD cmdline = new TBCMD()
                {
                    Path = AppDomain.CurrentDomain.BaseDirectory + _sensorViewerPath.Replace('\\', System.IO.Path.DirectorySeparatorChar),
                    Command = _sensorViewerCommand,
                    Arguments = string.Format("-timeout {0} -config \"{1}\"",_timeout,configFullPath), 
                    ExpectedExitCode = 0,
                    WaitTimeOut = CommandTimeout,
                    Verbose = true
                })
                {
                    // A failing command does not return here; the sensor and log checks still run,
                    // and this value only decides the result once they pass.
                    bool isSucceeded = cmdline.Exec(ref logger);
                    _debugLog.DebugFormat("command completed.result, exit code {0}", cmdline.ExitCode);
                    if(!string.IsNullOrWhiteSpace(cmdline.ErrOutput))
                    {
                        _debugLog.ErrorFormat("command error output {0}", cmdline.ErrOutput);
                    }

                    // Stays true unless a sensor misses its line, and the loop keeps going so
                    // every missing sensor is logged before failing. The match is an exact,
                    // case-sensitive substring built from the entry's configured Name, so on
                    // Windows7 that Name, not the enum name, must appear. An empty selection
                    // leaves this true.
                    bool sensorExists = true;
                    foreach (var selectedSensor in list)
                    {
                        //check if sensor gets initialized successfully  
                        if (!cmdline.StdOutput.Contains(string.Format("Sensor {0} successfull initialized", selectedSensor.Name)))
                        {
                            logger.LogActionAndResult("Getting sensor \"{0}\"", "Failed, unable to get sensor \"{0}\" either sensor does not exist or not supported", selectedSensor.Name);
                            sensorExists = false;
                        }
                        else
                        {
                            logger.LogActionAndResult("Getting sensor \"{0}\"", "Passed, sensor \"{0}\" sensor does exist", selectedSensor.Name);
                        }
                    }

                    if (!sensorExists)
                    {
                        logger.LogActionAndResult("Getting sensors", "some sensors does not exist or not supported");
                        return false;
                    }

                    //get the logdirectory path
                    string logpath = null;
                    // Every line is scanned, so if the phrase appears on several lines the last
                    // one wins; the path is the text after the first occurrence of the phrase on
                    // that line.
                    using (System.IO.StringReader reader = new System.IO.StringReader(cmdline.StdOutput))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line.Contains("Logs will be written to "))
                            {
                                logpath = line.Split(new string[] { "Logs will be written to " }, StringSplitOptions.None).ElementAt(1);
                                _debugLog.DebugFormat("logPath {0}", logpath);
                            }
                        }
                    }
                    //Check if sensor is giving logs                    
                    var no_of_files_in_log_directory = new DirectoryInfo(logpath).GetFiles();
                    // When no line matched, logpath stays null, the DirectoryInfo constructor
                    // above throws and the catch returns false. GetFiles lists only the top level,
                    // so files in subfolders do not count.
                    if(no_of_files_in_log_directory.Length <= 0)
                    {
                        logger.LogActionAndResult("Check sensor data record", "Failed, no data record from the sensor");
                        return false;
                    }

                    //configure logger's path
                    LogPath = logpath;
                    if (!DoNotCopyLogsToshare)
                    {
                        //Copy logs to shared folder
                        CopyLogFilesToSharedDir(logger, logpath);
                    }                   

                    return isSucceeded;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                _debugLog.ErrorFormat("Exception happenes {0}", ex.ToString());
                // If the logger is waiting for the result of an action already logged, the message
                // completes that action; otherwise a new "Error" action is written. Exceptions
                // rethrown by GetListofSelectedSensors end up here too.
                if (logger.WaitingAction)
                    logger.LogResult(errorMessage);
                else
                    logger.LogActionAndResult("Error", ex.Message);
                return false;
            }
            finally
            {
                _debugLog.DebugFormat($"ending TBReadSensorData.Exec ");
            }
        }

        /// <summary>
        /// Resolves the split names to configuration entries; the result keeps the order of the
        /// configuration file, not of the input, and a name repeated in the input still yields its
        /// entry once.
        /// </summary>
        private List<SensorConfig> GetListofSelectedSensors(List<string> SensorsList, ref IResultLogger logger)
        {
            List<SensorConfig> sensors = new List<SensorConfig>();
            try
            {
                if (APIType != APITYPE.Windows7)
                {
                    sensors = _sensorConfigurations.Sensors.SensorConfig.Where(
                    s => SensorsList.Any(
                            sc => s.Name == sc.Trim())
                    ).ToList();
                    // Blank entries are skipped, and other names with no matching entry are
                    // collected untrimmed: "Barometer_Sensor, Foo" throws with "Unknown sensor
                    // name(s):  Foo".
                    var unknownNames = SensorsList.Where(n => !string.IsNullOrWhiteSpace(n) && !sensors.Any(s => s.Name == n.Trim())).ToList();
                    if (unknownNames.Count > 0)
                    {
                        throw new ArgumentException("Unknown sensor name(s): " + string.Join(",", unknownNames));
                    }
                }
                else
                {
                    // Windows7 path: names become SensorTypeID values and entries are matched by
                    // type code instead of by Name, so every configured entry of a requested type
                    // is selected and codes with no entry are not reported.
                    var sensorsTypes = new List<int>();
                    //Fill sensorsTypes based on string name as input 
                    foreach (var SensorName in SensorsList)
                    {
                        // On Windows7 each name must be a SensorTypeID member; an unknown name
                        // throws and the block fails.
                        SensorTypeID sensorTypeID = (SensorTypeID)Enum.Parse(typeof(SensorTypeID), SensorName.Trim());
                        // Enum.Parse here is case-sensitive and also accepts a numeric string such
                        // as "49".
                        int sensorType = (int)sensorTypeID;
                        sensorsTypes.Add(sensorType);
                    }

                    //Searching for sensors using luid, sensor type.
                    sensors = _sensorConfigurations.Sensors.SensorConfig.Where(
                    s => sensorsTypes.Any(
                            sc => (int.Parse(s.LUID.Substring(0, 4), System.Globalization.NumberStyles.HexNumber) == sc))
                    ).ToList();
                }
                // The LUID match above reads the first four characters as hex: a LUID beginning
                // "0073" gives 0x73 = 115, which Accelerometer_Sensor requests select. A LUID
                // shorter than four characters or with non-hex digits throws, and the catch logs
                // and rethrows that exception.
                return sensors;
            }
            catch (Exception ex)
            {
                // Logs the failure and rethrows so that Exec's catch also records it and returns
                // false.
                logger.LogActionAndResult("Getting list of selected sensors ", "Failed,exception occured-Sensor name does not exist or not correct \n {0} ", ex);
                throw;
            }
        }

        private void CopyLogFilesToSharedDir(IResultLogger logger, string logPath)
        {
            string _sharePath;
            string sutname = System.Environment.MachineName;
            // If no share named SutShareName exists, the SutSharePath folder is created and
            // shared, and the share object's Path becomes the destination; otherwise files go
            // straight to SutSharePath.
            if (!WindowsShare.Exists(SutShareName))
            {
                Directory.CreateDirectory(SutSharePath);
                WindowsShare.SHARE_STATUS_CODE status;
                var winShareSUT = new WindowsShare(SutSharePath, SutShareName, WindowsShare.SHARE_TYPE.DISK_DRIVE, "", out status);
                _sharePath = winShareSUT.Path;
            }
            else
            {
                _sharePath = _sutSharePath;
            }

            // Only top-level files are copied, into a subfolder named after the log directory's
            // last segment: logs in C:\Logs\Run1 land in <share>\Run1.
            DirectoryInfo source = new DirectoryInfo(logPath);
            //Get all files
            FileInfo[] filesToCopy = source.GetFiles();
            //Get Directory Name
            string diretcoryName = new DirectoryInfo(logPath).Name;
            //Folder path to copy files to in the shared folder
            string directoryPath = Path.Combine(_sharePath, diretcoryName);
            //Create new folder 
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            //Copy all Files
            foreach (var file in filesToCopy)
            {
                // CopyTo with overwrite false throws IOException when the file is already there,
                // for example when the same log folder is copied twice; that exception reaches
                // Exec's catch and the run fails.
                string filePath = Path.Combine(directoryPath, file.Name);
                //overwrite should be false
                file.CopyTo(filePath, false);
            }

            // The logged location joins the machine name and share name, for example
            // PC1/SensorLogs, not the local folder path.
            logger.LogActionAndResult("Copy log file to the shared directory \"{0}\"", "file copied successfully", sutname + "/" + SutShareName);
        }
    }
}

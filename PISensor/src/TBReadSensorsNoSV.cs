using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using Utils.ResultsLog;
using Intel.PeTS.TDK;
using OSUtils;
using ISHRead;

namespace PISensor
{
    /// <summary>
    /// This testblock can gather all constant sensor data (i.e. all parameters except orientation vector)
    /// </summary>
    [TestBlock(Name="ReadSensorsNoSV", Description="Read data from single or multiple sensors without Sensor Viewer")]
    public class TBReadSensorsNoSV : StoppableTB, ITestBlock
    {
        #region Properties

        /// <summary>
        ///     IHS Sensors List 
        /// </summary>
        [DefaultValue("AmbientLightSensor")]
        public string SensorsNames { get; set; }

        /// <summary>
		///     The list of Custom Sensors Which don't exist in Default IHS Lib file.
		/// </summary>
		[DefaultValue("")]
		public string CustomSensorsNames { get; set; }

		/// <summary>
		///     The boolean determine if reads should be with polling time or not.
		/// </summary>
		[DefaultValue(true)]
		public bool IsPollingData { get; set; }

		/// <summary>
		///    Read period of the sensors. (Time between reads)
		/// </summary>
		[DefaultValue(1)]
		public int ReadPeriod { get; set; }

		/// <summary>
		///    How often the sensors report to the registry (checking the reg for updates).
		/// </summary>
		[DefaultValue(5)]
		public int ReportInterval { get; set; }

        /// <summary>
        ///the linux SUT Shared directory
        /// </summary>
        [DefaultValue(@"tdk")]
        private string _sutSharePath;
        /// <summary>
        /// The setter prefixes the current absolute path, so the getter never returns the value
        /// that was assigned. Assigning the property twice prefixes the path twice.
        /// </summary>
        public string SutSharePath
        {
            get
            {
                return _sutSharePath;
            }
            set
            {
                _sutSharePath = lanmeNia.Utility.GetAbsolutePath(".") + "\\" + value;
            }

        }

        /// <summary>
        /// Sensor readings log path on IHS, sensor viewer by default 
        /// </summary>
        [DefaultValue(@"Extensions\SensorViewer")]
        public string LogPath { get; set; }

        /// <summary>
        ///the linux SUT Shared directory
        /// </summary>
        [DefaultValue(@"\users\Public\Downloads")]
        public string SutShareName { get; set; }


        /// <summary>
        /// Direction whether to read create a log file and copy it or Not
        /// </summary>
        [DefaultValue(false)]
        public bool DoNotCopyLogsToshare { get; set; }

        #endregion
        #region Methods

        /// <summary>
        ///     The main function for this test block. It's the first function which is called after the object allocation.
        /// </summary>
        /// <param name="logger">
        /// The logger.
        /// </param>
        /// <returns>
        /// True in case of PASS, False if it FAIL.
        /// </returns>
        public bool Exec(ref IResultLogger logger)
        {
            var sensor = new ISHOperations();
            bool status = false;
            try
            {
                sensor.Ispolling = IsPollingData;
                // ReadPeriod is configured in seconds, and the multiplication converts it to
                // milliseconds for the library, so 1 becomes 1000. ReportInterval is passed
                // through unconverted.
                sensor.ReadPeriod = ReadPeriod * 1000;
                sensor.ReportInterval = ReportInterval;

                //read all proprties and call the library compoment
                logger.LogAction("Start read from sensors");
                //Process readings based on sensor types
                List<string> enumsensorsList = new List<string>();
                if (!string.IsNullOrEmpty(SensorsNames))
                {
                    enumsensorsList = SensorsNames.Split(new char[] { ',' }).ToList();
                }

                // parse customNamesList
                List<string> customNamesList = new List<string>();
                if (!string.IsNullOrEmpty(CustomSensorsNames))
                {
                    customNamesList = CustomSensorsNames.Split(new char[] { ',' }).ToList();
                }

                // SensorID Match checks 
                List<ISHRead.SensorID> SensorsList = new List<ISHRead.SensorID>();
                List<ISHRead.SensorID> CustomSensorsList = new List<ISHRead.SensorID>();

                //Process defined names
                foreach (var sensorenumname in enumsensorsList)
                {
                    // Names that do not parse as a defined SensorID are dropped without any log
                    // entry. Because Enum.IsDefined is case-sensitive, a differently cased name is
                    // dropped as well.
                    if (Enum.IsDefined(typeof(ISHRead.SensorID), sensorenumname.Trim()))
                    {
                        ISHRead.SensorID Convertedenum = (ISHRead.SensorID)Enum.Parse(typeof(ISHRead.SensorID), sensorenumname.Trim());
                        SensorsList.Add(Convertedenum);
                    }
                }
                //Process Custom names
                foreach (var sensorenumname in customNamesList)
                {
                    // Custom names go through the same SensorID enum check, so only names defined
                    // in that enum can appear in this list.
                    if (Enum.IsDefined(typeof(ISHRead.SensorID), sensorenumname.Trim()))
                    {
                        ISHRead.SensorID Convertedenum = (ISHRead.SensorID)Enum.Parse(typeof(ISHRead.SensorID), sensorenumname.Trim());
                        CustomSensorsList.Add(Convertedenum);
                    }
                }
                sensor.SensorsList = SensorsList;
                sensor.CustomSensorsList = CustomSensorsList;

                // Wait blocks the test thread until the read completes. A failure inside the task
                // surfaces as an AggregateException, which the catch below reports.
                sensor.RunSensorOperationAsync().Wait();
                if (sensor.ReadProcessStatus)
                {
                    //done
                    logger.LogResult("Passed \n " + sensor.Logs.ToString());
                    status = true;
                }
                else
                {
                    //Error messages are returned to the logger.                   
                    var errorMessages = sensor.Logs.ToString();
                    string.Format(errorMessages);
                    logger.LogResult("Failed \n " + errorMessages);
                    // A failed read returns at once, before any check of the log folder.
                    return false;
                }


                // Check the recorded log files
                LogPath = sensor.LogsPath;
                logger.LogActionAndResult("Logpath1:", "{0}", LogPath);
                // A successful read still fails the step if the library reports no log folder, or
                // if that folder holds no files.
                if (!string.IsNullOrEmpty(LogPath))
                {
                    var directory = new DirectoryInfo(LogPath);
                    // GetFiles throws when the reported folder does not exist, and the catch below
                    // reports the failure.
                    var Log_Files = directory.GetFiles();
                    if (Log_Files.Length <= 0)
                    {
                        logger.LogActionAndResult("Check sensor data record", "Failed, no data record from the sensor");

                        return false;
                    }
                    if (!DoNotCopyLogsToshare)
                    {
                        CopyLogFilesToSharedDir(logger, LogPath);
                    }
                }
                else
                {
                    status = false;
                    logger.LogActionAndResult("Reading record directory", "Failed, directory does not exist");
                }
                return status;
            }

            catch (Exception exception)
            {
                if (logger.WaitingAction)
                {
                    logger.LogResult("Failed \n " + sensor.Logs.ToString() + " \n " + exception.Message);
                }
                else
                {
                    logger.LogActionAndResult("Read set of sensors", "Failed \n " + sensor.Logs.ToString() + " \n " + exception.Message);
                }

                return false;
            }



        }


        private void CopyLogFilesToSharedDir(IResultLogger logger, string logPath)
        {
            string SutPath;
            string LocalPath = Environment.MachineName;

            logger.LogActionAndResult("Logpath:", "{0}", logPath);


            // The share is created only if none with this name exists. When one exists, the local
            // folder from SutSharePath is used as the copy target instead of the share's own path.
            if (!WindowsShare.Exists(SutShareName))
            {
                Directory.CreateDirectory(SutSharePath);
                WindowsShare.SHARE_STATUS_CODE status;

                SutPath = new WindowsShare(SutSharePath,
                    SutShareName,
                    WindowsShare.SHARE_TYPE.DISK_DRIVE,
                    string.Empty,
                    out status).Path;
            }
            else
            {
                SutPath = _sutSharePath;
            }



            //Move Log files  to SensorViewer path

            var directory = new DirectoryInfo(logPath);

            var Log_Files = directory.GetFiles();
            //Must copy to share library for different SUTs:
            var folderlocation = new DirectoryInfo(logPath).Name;

            // The recording folder name is kept under the share, so that recordings from separate
            // runs do not mix.
            var targetPath = Path.Combine(SutPath,
                folderlocation);
            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }


            foreach (var fi in Log_Files)
            {
                var destFileName = Path.Combine(targetPath, fi.Name);
                // overwrite is false, so copying a file name that already exists in the target
                // throws instead of replacing the existing file.
                fi.CopyTo(destFileName, overwrite: false);
            }

            logger.LogActionAndResult("Copy log file to the shared directory \"{0}\"",
                "file copied successfully", LocalPath + "/" + SutShareName);

        }
        #endregion Methods
    }
}

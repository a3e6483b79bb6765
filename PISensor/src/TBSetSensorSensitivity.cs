/*
 * Loads a sensor configuration XML from the application directory, clears every sensor's polling,
 * streaming and selection flags, then marks the named sensors as selected and writes one
 * sensitivity value into their per-axis entries. The edited configuration overwrites the same
 * file, and the viewer executable is then run against it. Its standard output must report each
 * selected sensor as initialized for the block to pass. The static configuration field carries the
 * loaded data from deserializing to serializing. Any exception is logged and turns into a false
 * result.
 */
using Intel.PeTS.TDK;
using PIGeneral;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Utils;
using Utils.ResultsLog;

namespace PISensor
{
    [TestBlock(Name = "SetSensorSensitivity", Description = "Set Sensor Sensitivity")]
    public class TBSetSensorSensitivity : StoppableTB,ITestBlock
    {
        /// <summary>
        /// Given relative to the application base directory; Exec replaces it with the combined
        /// absolute path, which a later call leaves unchanged because Path.Combine returns an
        /// absolute second part as is.
        /// </summary>
        public string SensorConfigFile { get; set; }
        public string SensorViewerPath { get; set; }
        /// <summary>
        /// Comma-separated, for example "Accel,Gyro" gives two names that must equal
        /// SensorConfig.Name exactly.
        /// </summary>
        public string SensorNamesList { get; set; }
        /// <summary>
        /// Comma-separated, but Exec reads only the first entry.
        /// </summary>
        public string SensorSensitivityValues { get; set; }
        /// <summary>
        /// True writes the value to every per-axis entry of a selected sensor; false writes only
        /// the first.
        /// </summary>
        public bool SetAllAxis { get; set; }
        private static string _sensorViewerCommand = "SensorViewer.exe";
        /// <summary>
        /// Static, so every instance shares the most recently loaded configuration; Exec reloads it
        /// on each call before editing.
        /// </summary>
        private static MainConfig _sensorConfigurations;

        public bool Exec(ref IResultLogger logger)
        {
            List<string> SensorsList = new List<string>(); ;
            List<string> SensorSensitivity = new List<string>();
            try
            {
                SensorConfigFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SensorConfigFile);
                _sensorConfigurations = XmlUtils.Deserialize<MainConfig>(SensorConfigFile);
                //reset the sensor polling and streaming to false
                foreach (SensorConfig sc in _sensorConfigurations.Sensors.SensorConfig)
                {
                    // Clearing all sensors first means only the listed ones end up selected in the
                    // written file.
                    sc.IsPolling = "false";
                    sc.IsStreaming = "false";
                    sc.IsSelected = "false";
                }

                if (!string.IsNullOrWhiteSpace(SensorNamesList))
                {
                    // An empty or whitespace value leaves the list empty, which the count check
                    // below rejects.
                    SensorsList = SensorNamesList.Split(',').ToList();
                }

                if (!string.IsNullOrWhiteSpace(SensorSensitivityValues))
                {
                    SensorSensitivity = SensorSensitivityValues.Split(',').ToList();
                }

                // Names are not trimmed here, so "A, B" matches only "A".
                List<SensorConfig> list = _sensorConfigurations.Sensors.SensorConfig.Where(s => SensorsList.Any(sc => s.Name == sc)).Distinct().ToList();                

                // Fails when no listed name matches a sensor or no sensitivity value was given.
                if ( !(list.Count> 0 ) || ! (SensorSensitivity.Count > 0))
                {
                    logger.LogActionAndResult("Input Error:", "error in \"SensorNamesList\" or in \"SensorSensitivityValues\" ");
                    return false;
                }

                foreach(var sensor in list)
                {
                    sensor.IsSelected = "true";
                    if(!SetAllAxis)
                    {
                        // Without SetAllAxis only the first per-axis entry changes; only the first
                        // sensitivity value is ever applied, to every sensor.
                        sensor.Properties.SensitivityConfig.SingleSensitivities.SingleSensitivityConfig.FirstOrDefault().Value = SensorSensitivity.FirstOrDefault();
                    }
                    else
                    {
                        foreach(var sensorsens in sensor.Properties.SensitivityConfig.SingleSensitivities.SingleSensitivityConfig)
                        {
                            // Every axis receives the same first value, for example "5,7" sets all
                            // axes to "5".
                            sensorsens.Value = SensorSensitivity.FirstOrDefault();
                        }
                    }
                }

                //Create new configuration XML file
                var serilizer = new System.Xml.Serialization.XmlSerializer(typeof(MainConfig));
                // StreamWriter on an existing path replaces its contents, so the original
                // configuration is lost from here on.
                var textWriter = new StreamWriter(SensorConfigFile);
                serilizer.Serialize(textWriter, _sensorConfigurations);
                // The rules are re-applied on Windows only; Mono has no file access rules.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    File.SetAccessControl(SensorConfigFile, new System.Security.AccessControl.FileSecurity(SensorConfigFile, System.Security.AccessControl.AccessControlSections.Access));
                // Closing flushes the XML to disk, which must happen before the viewer below reads
                // the file.
                textWriter.Close();
                logger.LogActionAndResult("Creating new configuration file:", "New Configuration file created successfully");
                // SensorConfigFile is absolute, so the combined path is just the config file.
                string configFullPath = Path.Combine(SensorViewerPath, SensorConfigFile);
                // The viewer runs from SensorViewerPath with a timeout argument of 5, and the
                // command object is disposed when the block ends.
                using (TBCMD cmdline = new TBCMD()
                {
                    Path = SensorViewerPath,
                    Command = _sensorViewerCommand,
                    Arguments = string.Format("-timeout 5 -config \"{0}\"", configFullPath),
                    ExpectedExitCode = 0,
                    Verbose = true
                })
                {
                    // The exit-code result is only returned after the output check; one selected
                    // sensor missing its line returns false first.
                    bool isSucceeded = cmdline.Exec(ref logger);
                    foreach (var selectedSensor in list)
                    {
                        //check if sensor gets initialized successfully  
                        if (!cmdline.StdOutput.Contains(string.Format("Sensor {0} successfull initialized", selectedSensor.Name)))
                        {
                            logger.LogActionAndResult("Getting sensor \"{0}\"", "Failed, unable to get sensor \"{0}\" either sensor does not exist or not supported", selectedSensor.Name);
                            return false;
                        }
                        else
                        {
                            logger.LogActionAndResult("Getting sensor \"{0}\"", "Passed, sensor \"{0}\" sensor does exist", selectedSensor.Name);
                        }
                    }
                    return isSucceeded;
                }
            }
            catch (Exception ex)
            {
                string errorMessage = ex.Message;
                // A pending action takes the message as its result; otherwise a separate "Error"
                // action is logged.
                if (logger.WaitingAction)
                    logger.LogResult(errorMessage);
                else
                    logger.LogActionAndResult("Error", errorMessage);
                return false;
            }
        }
    }
}

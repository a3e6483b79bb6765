/*
 * Test block that has SensorViewer.exe create a default settings file for the chosen sensor API.
 * On request, it also reports whether that file lists more than one sensor of a given LUID type.
 * Exec maps APIType to the text the tool's --apiType option takes and runs the tool through TBCMD.
 * The step counts as passed only when the tool's standard output contains "Settings saved to
 * file:". After that, SecondAccelerometerExist loads the file into MainConfig and counts matching
 * sensors, and the answer is stored as text in DoesSecondAccelerometerExist.
 */
using System;
using Intel.PeTS.TDK;
using PIGeneral;
using Utils.ResultsLog;
using Utils;
using System.Linq;
using System.IO;
using PISensor;

namespace PISensor
{
    [TestBlockAttribute(Name = "GenerateConfigurationFile", Description = "Creates new default settings for specified API(ApiType parameter) and saves it to specified xml file.")]
    public class TBGenerateConfigurationFile : StoppableTB, ITestBlock
    {
        /// <summary>
        /// Relative folder of the tool, written with backslashes; Exec converts them to the
        /// platform separator when building the working path.
        /// </summary>
        private string _sensorViewerPath = "\\Extensions\\SensorViewer\\";
        private string _sensorViewerCommand = "SensorViewer.exe";
        private string _configFileName = "Settings.xml"; 

        private APITYPE _apiType;

        /// <summary>
        /// The default of 120000 is handed to TBCMD as WaitTimeOut.
        /// </summary>
        public int CommandTimeout { get; set; } = 120000;
        public APITYPE APIType { get => _apiType; set => _apiType = value; }
        /// <summary>
        /// Shares _configFileName, so the name given to --createConfig and the file read back later
        /// are the same.
        /// </summary>
        public string SensorConfigFile { get => _configFileName; set => _configFileName = value; }
        public bool CheckSecondAccelerometerExistance { get; set; }
        /// <summary>
        /// Holds "True" or "False" from bool.ToString. It is set only when the check is enabled and
        /// the tool reported success, and otherwise keeps its previous value.
        /// </summary>
        public string DoesSecondAccelerometerExist { get; set; }
        public enum APITYPE
        {
            Windows7,
            WinRT,
            Win10RT
        }

        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                string apiType = null;
                bool result;
                // Only used in the success log message below.
                string sensorConfigFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _sensorViewerPath, SensorConfigFile);

                // Any value outside the three named ones falls back to "Desktop API", the same
                // text as Windows7.
                switch (_apiType)
                {
                    case APITYPE.Win10RT:
                        apiType = "Windows RT for Win10 API";
                        break;
                    case APITYPE.Windows7:
                        apiType = "Desktop API";
                        break;
                    case APITYPE.WinRT:
                        apiType = "Windows RT API";
                        break;
                    default:
                        apiType = "Desktop API";
                        break;
                }
                // Quotes are stripped from the file name so it cannot close the quoted
                // --createConfig argument early, and a null name becomes an empty argument.
                using (var svrInfo = new TBCMD
                {
                    Path = AppDomain.CurrentDomain.BaseDirectory + _sensorViewerPath.Replace('\\', System.IO.Path.DirectorySeparatorChar),
                    Command = _sensorViewerCommand,
                    Arguments = string.Format("--apiType \"{0}\" --createConfig \"{1}\"", apiType, (_configFileName ?? string.Empty).Replace("\"", string.Empty)),
                    ExpectedExitCode = 0,
                    WaitTimeOut = CommandTimeout,
                    Verbose = true
                })
                {
                    // Success is judged from the captured standard output below, not from anything
                    // this call returns.
                    svrInfo.Exec(ref logger);

                    if (svrInfo.StdOutput.Contains(string.Format("Settings saved to file:")))
                    {
                        logger.LogActionAndResult("Generating settings file:", "Passed new configuration file has been generated {0}", sensorConfigFilePath);
                        if (CheckSecondAccelerometerExistance)
                        {
                            // Receives the bare file name; the method builds the full path itself.
                            result = SecondAccelerometerExist(SensorConfigFile, ref logger);
                            DoesSecondAccelerometerExist = result.ToString();
                        }
                        return true;
                    }

                    logger.LogActionAndResult("Generating settings file:", "Failed");
                }
                // No file was generated: the step fails.
                result = false;

                return result;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                if (logger.WaitingAction) logger.LogResult(msg);
                else logger.LogActionAndResult("Error", msg);
                return false;
            }
        }

        private bool SecondAccelerometerExist(string ConfigurationFilePath, ref IResultLogger logger)
        {
            logger.LogAction("Check if Second Accelerometer Exist");
            // Only the file for the Windows7 API is parsed; for any other API the check logs
            // failure and returns false.
            if (APIType == APITYPE.Windows7)
            {
                ConfigurationFilePath = AppDomain.CurrentDomain.BaseDirectory + @"Extensions\SensorViewer\" + ConfigurationFilePath;
                // ConfigurationFilePath already starts with the absolute base directory, so
                // Path.Combine returns it unchanged.
                var XMLStreamData = XmlUtils.Deserialize<MainConfig>(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationFilePath), null);
                int sensorType = Convert.ToInt32("0x73", 16);
                // Each LUID's first four characters are parsed as hex and compared with 0x73. Two
                // sensors whose LUIDs start with "0073" give a count of 2 and return true, while a
                // single match returns false. A LUID shorter than four characters or not in hex
                // throws, and Exec catches that.
                if (XMLStreamData.Sensors.SensorConfig.Where(s => int.Parse(s.LUID.Substring(0, 4), System.Globalization.NumberStyles.HexNumber) == sensorType).ToList().Count > 1)
                {
                    logger.LogResult("Success, Second Accelerometer Sensor does exist");
                    return true;
                }
            }           
            logger.LogResult("Fail, Second Accelerometer Sensor does not exist");
            return false;

        }
     }
}

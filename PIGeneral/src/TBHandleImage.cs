/*
 * Makes sure ImagePath points at an existing image and, for a .bin, turns it into an XML file by
 * running the FIT tool. Exec first checks that the file exists and branches on its extension. For
 * a .bin it reads the FIT path from the automation parameters, has CompareVersion log how FIT's
 * version compares with the SUT firmware, and runs FIT as a child process with a timeout. It then
 * checks that the XML file exists before reporting success. Exec must set FITPath before
 * CompareVersion runs, because CompareVersion launches FIT from that path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using ConfigMe.DataStructure.Entiteis;
using Intel.PeTS.TDK;
using RemoteUtils;
using Utils;
using Utils.Configuration;
using Utils.ResultsLog;
using static Utils.MsgBoxPopup;
using ConfigCore.DataStructure.Entiteis;

namespace PIGeneral
{
    /// <summary>
    /// Makes sure ImagePath ends up pointing at an XML image: .xml is used as given, .bin is
    /// converted with FIT, anything else fails.
    /// </summary>
    [TestBlock(Name = "HandleImage", Description = "Handle Image")]
    class TBHandleImage : ITestBlock
    {
        /// <summary>
        /// Backing field for ConfigMeEntity, supplied through the ConfigMember property;
        /// CompareVersion passes it to the remote SUT helpers to get the firmware version.
        /// </summary>
        private MeEntity _configMeEntity;
        public string ImagePath { get; set; }
        /// <summary>
        /// Set only inside Exec from the "FIT"/"FITPath" automation parameter, and read by
        /// CompareVersion and the conversion process, so it has no value until Exec reaches the
        /// .bin branch.
        /// </summary>
        private string FITPath { get; set; }

        [ConfigMember]
        public MeEntity ConfigMeEntity
        {
            get

            {
                return _configMeEntity;
            }

            set
            {
                _configMeEntity = value;
            }
        }

        public bool Exec(ref IResultLogger logger)
        {


            // A relative ImagePath is resolved against the process's current directory, both for
            // the log line and for the existence check.
            logger.LogAction("Searching for " + Path.GetFullPath(ImagePath));
            if (!File.Exists(Path.GetFullPath(ImagePath)))
            {
                logger.LogResult("Failed: Image not found");
                return false;
            }
            logger.LogResult("Succeded: Image Exists");

            string extentionOfImageFromConfig = Path.GetExtension(ImagePath);


            // The extension check is case-sensitive, so ".XML" or ".BIN" is rejected.
            if (extentionOfImageFromConfig == ".xml")
            {
                logger.LogActionAndResult("Handle image", "Image was given by user");
                return true;
            }

            if (extentionOfImageFromConfig != ".bin")
            {
                logger.LogActionAndResult("Handle image", "Failed: The received Image is not with a BIN or XML extension as required.");
               
                return false;
            }

            // The FIT location is taken from configuration on each run, so a change in the
            // Automation Configuration takes effect without rebuilding the block.
            FITPath = AutomationParameters.Instance.GetValuesBySectionAndName("FIT", "FITPath");

            //run fit
            CompareVersion(ref logger);
           
           
            // The output name carries a sortable timestamp with colons replaced, so each
            // conversion writes a new file under the FIT XML folder instead of overwriting an
            // earlier one.
            string pathOfXML = Path.GetFullPath(Path.Combine(AppConfig.XmlsFromFITConstPath, "FitOutcome" + DateTime.Now.ToString("s").Replace(":", "-") + ".xml"));
            ProcessStartInfo oInfo = new ProcessStartInfo();
            // FIT runs with its own folder as working directory, which is why both the input and
            // output paths are passed as absolute, quoted paths.
            oInfo.WorkingDirectory = Path.GetDirectoryName(FITPath);
            oInfo.FileName = FITPath;
            oInfo.Arguments = " -f \"" + Path.GetFullPath(ImagePath) + "\" -save \"" + pathOfXML+"\"";
            logger.LogActionAndResult("Creating xml from bin file", oInfo.Arguments.ToString());
            oInfo.UseShellExecute = false;
            oInfo.RedirectStandardOutput = true;
            oInfo.RedirectStandardError = true;
            Process proc = Process.Start(oInfo);
            // Both redirected streams are drained asynchronously before waiting, so FIT cannot
            // stall on a full output pipe while this code waits for it to exit.
            var stdOutTask = proc.StandardOutput.ReadToEndAsync();
            var stdErrTask = proc.StandardError.ReadToEndAsync();

            logger.LogAction("Creating xml from bin file Result");
            // Waits at most 10 seconds for FIT; a longer conversion is killed and reported as a
            // timeout.
            proc.WaitForExit(10000);
            if (!proc.HasExited)
            {
                proc.Kill();
                // Reading stdErrTask.Result blocks until the error stream closes, which happens
                // once the killed process has ended.
                logger.LogResult("Failed: Creating xml from bin file. time out "+stdErrTask.Result);
                return false;
            }
            else
            {
                if (proc.ExitCode != 0)
                {
                    logger.LogResult("Failed: Creating xml from bin file. "+stdErrTask.Result);
                    return false;
                }
                else
                {
                    logger.LogResult("Succeded: Creating xml from bin file. "+stdOutTask.Result);
                }
            }
            // A zero exit code alone is not taken as proof; the XML file FIT was told to save must
            // actually exist.
            if (!File.Exists(pathOfXML))
            {
                logger.LogActionAndResult("Searching for " + Path.GetFullPath(ImagePath), "Failed");
                return false;
            }
            // On success ImagePath is replaced with the generated XML path, so later blocks read
            // the XML, not the .bin.
            ImagePath = pathOfXML;
            return true;
        }

        /// <summary>
        /// Compares FIT's version with the SUT firmware version: major, minor and build must match
        /// exactly and FIT's revision must be at least the SUT's.
        /// </summary>
        private bool CompareVersion(ref IResultLogger logger)
        {

            logger.LogAction("Check SUT Version");
            // The ME information is updated on the entity before the SUT firmware version is read
            // from it.
            RemoteSutInformation.UpdateMeInformation(_configMeEntity);
            string sutVersion = RemoteSutInformation.GetFirmwareVersionByME(ConfigMeEntity);
            logger.LogResult("SUT Version is"+ sutVersion);
            logger.LogAction("Check FIT Version");
            Process myProcess = new Process();
            myProcess.StartInfo = new ProcessStartInfo
            {
                FileName = FITPath,
                Arguments = " -ver ",
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            string fitVersion;
            // The using block disposes the Process once its output has been read.
            using (Process process = myProcess)
            {
                process.Start();
                // All of standard output is read before WaitForExit, so the wait cannot hang on a
                // filled pipe.
                fitVersion = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
            string text = "Version:";
            int startPos = fitVersion.IndexOf(text) + text.Length;
            int length = fitVersion.IndexOf("Copyright") - startPos;
            fitVersion = fitVersion.Substring(startPos, length);
            logger.LogResult("FIT Version is"+fitVersion);

            logger.LogAction("Compare the versions, FIT version should be more advanced or equal to the version of the image that is burned on the SUT, please set the correct FIT path in Automation Configuration window ");
            Version fit= new Version(fitVersion);
            Version sut= new Version(sutVersion);


            // For example FIT 15.0.20.1500 against SUT 15.0.20.1400 passes, while FIT 15.0.21.x
            // warns whatever its revision.
            if (fit.Minor!=sut.Minor || fit.Build != sut.Build || fit.Major != sut.Major)
            {
                logger.LogResult("Warning: Please update FIT version in Automation Configuration to: "+ sut.Major.ToString()+"."+sut.Minor.ToString()+"."+sut.Build.ToString()+".XXXX");
                return false;
            }
            else
            {
                if (fit.Revision >=sut.Revision)
                {
                    logger.LogResult("Succsses: FIT version is more advanced or equal to the version of the image that is burned on the SUT");
                    return true;
                }
                else
                {
                    logger.LogResult("Warning: Please update FIT version in Automation Configuration to more advanced or equal version of the image that is burned on the SUT. FIT is located in "+ FITPath);
                    return false;
                }
            }
        }
    }
}

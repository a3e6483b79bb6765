/*
 * Runs a batch script from the application's extensions\misc folder, reads the text file it is
 * expected to write, and turns the Wake On Magic Packet and Wake From Power Off settings found
 * there into an operator message. Exec only forwards to RunPROSetCL, which deletes any earlier
 * result file, runs the script through CMD, searches the file for fixed setting lines and stores
 * the outcome in OutputString. Every path, including exceptions, returns true, so the outcome
 * reaches callers only through OutputString and the log.
 */
using System;
using System.Net.NetworkInformation;
using ConfigCore.DataStructure.DevicesData;
using ConfigCore.DataStructure.Entiteis;
using log4net;
using Intel.PeTS.TDK;
using System.IO;
using Utils;
using Utils.Exceptions;
using Utils.ResultsLog;

namespace PIPower
{
    [TestBlock(Name = "GetHostWOL", Description = "Enable or disable host WOL")]
    [Obsolete("This TB is no more used, instead use TbDisableHostWake and TbEnableHostWake")]
    class GetHostWol : ITestBlock
    {
        static readonly ILog DebugLog = LogManager.GetLogger(typeof (GetHostWol));

        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        public string OutputString{ get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            return RunPROSetCL(ref logger);
        }


        private bool RunPROSetCL(ref IResultLogger logger)
        {
            string stdOutput;
            string stdError;
            // The script and result file names are appended straight to this path, so it has to
            // end with a separator.
            string path = AppDomain.CurrentDomain.BaseDirectory + @"extensions\misc\";
            string scriptName = "WOL_Output.bat";
            string resultFileName = "WolOutput.txt";
            // Cleared first so a value from an earlier run never survives into this one; every
            // branch below sets it again.
            OutputString = "";
            try
            {
                // Deleting the old result file first makes the existence check below reflect only
                // this run of the script.
                if (File.Exists(path + resultFileName))
                    File.Delete(path + resultFileName);

                logger.LogActionAndResult("Running PROSetCl to get information about WOL", "");
                bool isRun;
                using (CMD cmd = new CMD())
                {
                    // The captured standard output is not parsed; stdOutput is overwritten with
                    // the result file's text further down.
                    isRun = cmd.RunCommandLine(path, scriptName, null, null, out stdOutput, out stdError);
                }
                logger.LogActionAndResult("PROSetCl" + (isRun ? " did" : " did not") + " retrieved the information", "");

                if (isRun)
                {
                    if (File.Exists(path + resultFileName))
                    {
                        logger.LogAction("Getting information if Wake On Magic Packet and Wake From Power Off are enabled/disabled.");
                        stdOutput = File.ReadAllText(path + resultFileName);

                        // Each setting is matched in two spellings, one with padded dashes and
                        // quoted values and one with a tab, so either output format is recognised;
                        // a setting found in neither spelling leaves both its enabled and disabled
                        // flags false.
                        bool wakeOnMagicPacketEnabled = stdOutput.Contains(@"Wake On Magic Packet           - 'Enabled'") || stdOutput.Contains(@"Wake on Magic Packet	 - Enabled");
                        bool wakeOnMagicPacketDisabled = stdOutput.Contains(@"Wake On Magic Packet           - 'Disabled'") || stdOutput.Contains(@"Wake on Magic Packet	 - Disabled");
                        bool wakeFromPowerOffEnabled = stdOutput.Contains(@"Wake From Power Off            - 'Enabled'") || stdOutput.Contains(@"Wake on Magic Packet from power off state - Enabled");
                        bool wakeFromPowerOffDisabled = stdOutput.Contains(@"Wake From Power Off            - 'Disabled'") || stdOutput.Contains(@"Wake on Magic Packet from power off state - Disabled");


                        // The non-short-circuit & gives the same result as && on these bools. Only
                        // the four clear combinations get a specific message; if either setting
                        // was not found in any state, for example Magic Packet enabled but no
                        // power-off line, the final else reports that the state could not be read.
                        if (wakeOnMagicPacketEnabled & wakeFromPowerOffEnabled)
                        {
                            logger.LogResult(@"'Wake On Magic Packet' and 'Wake From Power Off' are ENABLED.");
                            OutputString = @"'Wake On Magic Packet' and 'Wake From Power Off' are ENABLED. Please configure it manually and click 'OK'";
                        }

                        else if (wakeOnMagicPacketDisabled & wakeFromPowerOffDisabled)
                        {
                            logger.LogResult(@"'Wake On Magic Packet' and 'Wake From Power Off' are DISABLED(BOTH).");
                            OutputString = @"'Wake On Magic Packet' and 'Wake From Power Off' are DISABLED(BOTH). Please configure it manually and click 'OK'";
                        }

                        else if (wakeOnMagicPacketDisabled & wakeFromPowerOffEnabled)
                        {
                            OutputString = @"'Wake On Magic Packet' is DISABLED. BUT- 'Wake From Power Off' is ENABLED. Please configure it manually and click 'OK'";
                            logger.LogResult(@"'Wake On Magic Packet' is DISABLED. BUT- 'Wake From Power Off' is ENABLED.");
                        }
                        else if (wakeOnMagicPacketEnabled & wakeFromPowerOffDisabled)
                        {
                            OutputString = @"'Wake From Power Off' is DISABLED. BUT- 'Wake On Magic Packet' is ENABLED. Please configure it manually and click 'OK'";
                            logger.LogResult(@"'Wake From Power Off' is DISABLED. BUT- 'Wake On Magic Packet' is ENABLED.");
                        }
                        else
                        {
                            OutputString = "Unable to get Wake on LAN state. Either the Intel® PROSet software is not installed correctly, or your LAN card is not an Intel LAN \n\n Please configure it manually and click 'OK'.";
                            logger.LogResult(@"Unable to get Wake on LAN state. Either the Intel® PROSet software is not installed correctly.");
                        }
                    }
                    else
                    {
                        // Reached when the script ran but left no result file behind.
                        OutputString = resultFileName + " was not created successfully, Please check OS permissions";
                        logger.LogActionAndResult(resultFileName + " was not created successfully, Please check OS permissions", "");
                    }

                }
                else
                {
                    OutputString = "PETS couldn't execute" + scriptName;
                    logger.LogActionAndResult(OutputString, "");
                  
                }
                // Returns true even when the script did not run or the state was unknown; the
                // failure is carried only in OutputString.
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions from file access or the command are logged and turned into a
                // manual-configuration message, still returning true.
                ex.ReportToDebugLog(DebugLog);
                OutputString = "Unable to set Wake on LAN state. Either the Intel® PROSet software is not installed correctly, or your LAN card is not an Intel LAN \n\n Please configure it manually and click 'OK'.";
                return true;
            }
        }
    }
}

using System;
using System.Linq;
using ConfigMe.DataStructure.Entiteis;
using Intel.Manageability;
using Intel.Manageability.BootControl;
using Intel.PeTS.TDK;
using Amt;
using Utils.ResultsLog;

namespace PIKVM
{
    /// <summary>
    /// Set next boot Options (boot mask via AMT)
    /// </summary>
    [TestBlock(Name = "SetNextBiosBootOptions", Description = "Set next boot option flags and boot source via AMT")]
    internal class TBSetNextBoot : ITestBlock
    {
        private BootSourceEnum _bootSource;
        private BootOptionsFlags _bootOptionFlags;
        private FirmwareVerbosityEnum _fwVerbosity;
        private string _outputBootOptions;
        private ushort? _bootSourceIndex;

        [ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }


        /// <summary>
        /// Boot Flag variable
        /// </summary>
        public string BootOptionFlags { get; set; }

        /// <summary>
        /// Boot source
        /// </summary>
        public string BootSource { get; set; }

        /// <summary>
        /// BootSourceIndex
        /// </summary>
        public ushort? BootSourceIndex
        {
            get { return _bootSourceIndex; }
            set { _bootSourceIndex = value; }
        }

        /// <summary>
        /// Firmware Verbosity level
        /// </summary>
        public string FWVerbosity { get; set; }

        /// <summary>
        /// Main execution flow
        /// </summary>
        /// <param name="logger"> Logging file instance </param>
        /// <returns>True if execution ended successfully, false otherwise</returns>
        public bool Exec(ref IResultLogger logger)
        {
            try
            {
                using (IAMTInstance amtInstance = AMTInstanceFactory.CreateEX(ConfigMeEntity.MeBlock.GetConnectionEx(null, false)))
                {
                    logger.LogActionAndResult("Creating AMT instance", "Succeeded");
                    // Validation runs after the connection is opened, so a connection failure is
                    // reported before any parameter error. Both end in the catch below and return
                    // false.
                    ValidateParameters();
                    
                    // With no index the BootSource is built without one, letting the firmware pick
                    // its own default instance of that device type.
                    if (BootSourceIndex != null)
                    {
                        amtInstance.BootControl.SetNextBoot(new BootSource(_bootSource, (ushort)BootSourceIndex), _bootOptionFlags, _fwVerbosity);
                    }
                    else
                    {
                        amtInstance.BootControl.SetNextBoot(new BootSource(_bootSource), _bootOptionFlags, _fwVerbosity);
                    }

                    logger.LogAction("Setting next BIOS boot Options");
                    logger.LogResult("Boot Options were set successfully to: \n\r{0}", _outputBootOptions);
                }

                return true;
            }
            catch (Exception exception)
            {
                // Any failure, whether connection, bad input or the AMT call, is logged with its
                // message only, and reported as false.
                logger.LogActionAndResult("Failed", "error details: {0}", exception.Message);
                return false;
            }
        }

        /// <summary>
        /// Validates parameters set to the test block.
        /// In case of empty parameters, the function loads default parameters
        /// </summary>
        private void ValidateParameters()
        {
            // All state is reset on each call, so a reused block never keeps values from an
            // earlier run.
            _outputBootOptions = string.Empty;

            // Load default boot Options + boot source
            _bootSource = BootSourceEnum.None;
            _bootOptionFlags = BootOptionsFlags.Default;   // no bits
            _fwVerbosity = FirmwareVerbosityEnum.Default;
            var isValidParameters = true;


            if (!string.IsNullOrEmpty(BootOptionFlags))
            {
                _outputBootOptions += "\nBoot Option Flags:";
                // Flags are comma-separated and combined with OR, e.g. "A,B" sets both bits.
                // Whitespace around a name is kept, so "A, B" fails to parse the second entry
                // unless it parses as a number.
                var flags = BootOptionFlags.Split(',').ToList();
                foreach (var flag in flags)
                {
                    var tempFlag = BootOptionsFlags.Default; // no bits

                    // Check if all flags are valid
                    isValidParameters &= Enum.TryParse(flag, true, out tempFlag);
                    // A failed TryParse leaves tempFlag at its default (zero), so an invalid entry
                    // adds no bits. The failure is still recorded and thrown at the end.
                    _bootOptionFlags |= tempFlag;
                }

                _outputBootOptions += BootOptionFlags;
            }

            // Check the boot source is valid
            if (!string.IsNullOrEmpty(BootSource))
            {
                _outputBootOptions += "\nBoot Source:";
                // On failure TryParse writes the default value into _bootSource, overwriting the
                // preset None. The exception below stops it from being sent.
                isValidParameters &= Enum.TryParse(BootSource, true, out _bootSource);
                _outputBootOptions += BootSource;
            }

            // Check firmware verbosity
            if (!string.IsNullOrEmpty(FWVerbosity))
            {
                _outputBootOptions += "\nFW Verbosity:";
                isValidParameters &= Enum.TryParse(FWVerbosity, true, out _fwVerbosity);
                _outputBootOptions += FWVerbosity;
            }

            // The "default values" text is added only when all three inputs are empty. A partial
            // set logs just the given ones.
            if (string.IsNullOrEmpty(FWVerbosity) && string.IsNullOrEmpty(BootSource)
                                                  && string.IsNullOrEmpty(BootOptionFlags))
            {
                _outputBootOptions += "default values";
            }
            
            // Check if any of the test block parameters had an invalid value
            if (!isValidParameters)
            {
                throw new Exception("Invalid parameters, please check parameters in the test block");
            }
        }
    }
}

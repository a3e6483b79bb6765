using System;
using System.Linq;
using System.IO;
using SPC.BKC;
using Intel.PeTS.TDK;
using ConfigCore.DataStructure.Entiteis;
using TestCasesLib;
using Utils.PlatfromDefinitions;
using Utils.ResultsLog;

namespace PIGeneral
{
    /// <summary>
    /// The BKC file comes from the supported platform whose ID equals the configured platform name,
    /// taking the first match. A relative path is resolved against the application's base
    /// directory.
    /// </summary>
    [TestBlock(Name = "VerifyBKC", Description = "Insures the version of the given driver matches the one in the BKC drivers list")]
    internal class TBVerifyBKC :ITestBlock
    {
        /// <summary>
        ///     The identifier of the driver to check
        /// </summary>
        public BKCDriverType Driver { get; set; }

        public string TestBlockResult { get; set; }

        /// <summary>
        ///     The system entity from the configuration
        /// </summary>
        [ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        /// <summary>
        ///     Execute the test block's logic.
        /// </summary>
        /// <param name="logger">
        ///     Used to log the results of the block's logic.
        /// </param>
        /// <returns>
        ///     Whether or not the block completed successfully.
        /// </returns>
        bool ITestBlock.Exec(ref IResultLogger logger)
        {
            // Default the results to false
            bool bSuccess = false;
            // Set before any lookup so the result reads False if anything below throws.
            TestBlockResult = bSuccess.ToString();

            // Get the bkc data source
            string bkcDataSource = (from s in SupportedPlatformsConfigurations.Instance.SupportedPlatforms where s.ID.Equals(ConfigSystemEntity.SystemBlock.PlatformData.PlatformName.ToString()) select s).FirstOrDefault()?.BKCFileSource;

            if (!String.IsNullOrEmpty(bkcDataSource))
            {
                // Path.Combine returns bkcDataSource unchanged when it is already an absolute
                // path.
                bkcDataSource = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, bkcDataSource);
            }

            // Check if it is not null          
            if (!String.IsNullOrEmpty(bkcDataSource))
            {
                // Check if the file is exist
                if (File.Exists(bkcDataSource))
                {
                    // A warning counts as a pass but flags the current test block as a warning.
                    // Any other returned value leaves bSuccess false.
                    switch (BKCUtils.GetBKCDriverValue(ref logger, bkcDataSource, Driver, ConfigSystemEntity))
                    {
                        case BKCResults.PASS:
                            bSuccess = true;
                            break;

                        case BKCResults.FAIL:
                            bSuccess = false;
                            break;

                        case BKCResults.WARNING:
                            TestCaseManager.Instance.CurrentTestBlock.isWarning = true;
                            bSuccess = true;
                            break;
                    }
                }
                else // File is not exist
                {
                    logger.LogActionAndResult("FAIL:", "Can't locate the BKC source path for the selected platform");
                    bSuccess = false;
                }
            }
            else // Null source
            {
                // A platform with no BKC source fails with the same message as a missing file.
                logger.LogActionAndResult("FAIL:", "Can't locate the BKC source path for the selected platform");
            }

            TestBlockResult = bSuccess.ToString();

            return bSuccess;
        }
    }
}

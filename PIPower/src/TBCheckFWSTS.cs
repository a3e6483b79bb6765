/*
 * Reads the ME firmware status from the SUT through the remote agent and checks it against
 * expected values taken from a per-platform XML rule file. Exec finds the supported-platform entry
 * for the configured platform, loads its rules into the static _rules, and settles
 * InputPowerPackage. It then asks GetExpectedFWSTSValues for the rules that match the current
 * trigger, package, platform size, platform type and power source. Next it polls the agent until a
 * non-empty status arrives, the timeout passes or an abort is pending, and extracts the FWSTS2
 * field. CompareValues then matches only one character of that field. _rules must be loaded before
 * GetExpectedFWSTSValues runs, which is why Exec loads them first.
 */
using System;
using Intel.PeTS.TDK;
using TDK = Intel.PeTS.TDK;
using PetsPowerDataStructure;
using PowerDataStructure;
using Utils.ResultsLog;
using ConfigMe.DataStructure.Entiteis;
using ConfigCore.DataStructure.Entiteis;
using ConfigCore.DataStructure.Blocks;
using System.Collections.Generic;
using APSCommon.General;
using Utils;
using Utils.PlatfromDefinitions;
using System.Linq;
using RemoteUtils;
using Power;
using log4net;
using System.Threading;
using Utils.MeInfo;
using System.Text;
using MePower.Engine;

namespace PIPower
{
    #region TBCheckFWSTS

    /// <summary>
    /// This test block check and verify ME's firmware status#2 after power transition
    /// </summary>
    /// <description>
    /// <para>Compare the FWSTS value and verify the check result.</para>
    /// </description>
    [TDK.TestBlock(Name = "CheckFWSTS", Description = "Check and verify SUTs firmware status#2 after power transition is in the expected status")]
    public class TBCheckFWSTS : StoppableTB, ITestBlock
    {
        #region Constants
        /// <summary>
        /// The default maximum time check power status
        /// </summary>
        private const int TIMEOUT = 30000;
        /// <summary>
        /// Pause in milliseconds between failed attempts to read the firmware status.
        /// </summary>
        private const int RETRYTIMEOUT = 100;
        /// <summary>
        /// Label handed to the parser to pick the FWSTS2 value out of the full status text.
        /// </summary>
        private const string FWSTSLABEL = "FWSTS2:";
        #endregion

        #region Private Attributes
        /// <summary>
        /// Static, so it is shared by every instance and replaced by each Exec call before it is
        /// read.
        /// </summary>
        private static List<Rule> _rules;

        /// <summary>
        /// current package
        /// </summary>
        private PowerPackage _currentPowerPackage = PowerPackage.CURRENT_POWER_PACKAGE_DC_ON;

        /// <summary>
        /// Current power package.
        /// </summary>
        public PowerPackage CurrentPowerPackage
        {
            get => this._currentPowerPackage;
            set => this._currentPowerPackage = value;
        }
        #endregion

        #region Public Attributes
        /// <summary>
        /// Gets or Sets power pacakage according to which FWSTS was determined
        /// </summary>
        public PowerPackage InputPowerPackage { get; set; }

        /// <summary>
        /// Gets or Sets Power Operation according to which FWSTS was determined
        /// </summary>
        public PowerOperation Trigger { get; set; }

        /// <summary>
        /// Get or set Max time for check SUTs power
        /// </summary>
        [TDK.StoppableTimeout]
        public int Timeout { get; set; }

        /// <summary>
        /// Gets or Sets configuration of MeEntity class.
        /// </summary>
        [TDK.ConfigMember]
        public MeEntity ConfigMeEntity { get; set; }

        /// <summary>
        /// Gets or Sets configuration of DeviceSystemEntity class.
        /// This is system device configuration element.
        /// </summary>
        [TDK.ConfigMember]
        public SystemEntity ConfigSystemEntity { get; set; }

        /// <summary>
        /// Gets or Sets configuration of ME class.
        /// This is system block configuration element.
        /// </summary>
        /// 
        [TDK.ConfigMember]
        public SystemBlock ConfigSystemBlock { get; set; }
        #endregion

        #region Private Methods
        /// <summary>
        /// Passes when any expected value has the same character at index 3 as the value read. For
        /// example, expected "ABCD1234" and read "WXYD9999" both hold 'D' there and pass. Both
        /// strings need at least four characters, or the indexer throws. The read value is logged
        /// whether or not it matches.
        /// </summary>
        private bool CompareValues(IResultLogger logger, string fwstsValue, List<string> expectedFWSTSValues)
        {
            foreach (var item in expectedFWSTSValues)
            {
                if (item[3].Equals(fwstsValue[3]))
                {
                    logger.LogResult(string.Format("Value(s) read: FWSTS2: {0}", fwstsValue));
                    return true;
                }
            }

            logger.LogResult(string.Format("Value(s) read: FWSTS2: {0}", fwstsValue));
            return false;
        }

        /// <summary>
        /// Each rule field set to its empty value (None, NOT_SET, NONE) matches anything. Otherwise
        /// the rule is skipped unless that field contains the current value as a flag. A rule that
        /// passes all five filters adds its ExpectedFWSTS, and duplicates are kept. Matching values
        /// are also joined with " or " for the log.
        /// </summary>
        private List<string> GetExpectedFWSTSValues(IResultLogger logger)
        {            
            List<string> oRetVal = new List<string>();
            StringBuilder expectedFwsts = new StringBuilder();
         
            foreach (var rule in _rules)
            {
                // Check Power Operations Match
                if (!rule.PowerOperations.Equals(PowerOperation.None))
                {
                    if ((!rule.PowerOperations.HasFlag(this.Trigger)))
                    {
                        continue;
                    }
                }

                // Check PowerPolicies Match
                if (!rule.PowerPolicies.Equals(PowerPackage.NOT_SET))
                {
                    if ((!rule.PowerPolicies.HasFlag(InputPowerPackage)))
                    {
                        continue;
                    }
                }

                // Check PlatformSizes Match
                if (!rule.PlatformSizes.Equals(PlatformSize.NONE))
                {
                    if ((!rule.PlatformSizes.HasFlag(ConfigMeEntity.MeBlock.MEPlatformSize)))
                    {
                        continue;
                    }
                }

                // Check SystemPlatformTypes Match
                if (!rule.SystemPlatformTypes.Equals(PlatformType.NONE))
                {
                    if ((!rule.SystemPlatformTypes.HasFlag(ConfigSystemEntity.SystemBlock.PlatformData.PlatformType)))
                    {
                        continue;
                    }
                }

                // Check PowerSources Match
                if (!rule.PowerSources.Equals(PowerSource.None))
                {
                    // The power source is read live from the provider for each rule, so it
                    // reflects the SUT at evaluation time rather than configuration.
                    if ((!rule.PowerSources.HasFlag(PetsPowerProvider.CurrentProvider.GetPowerSource())))
                    {
                        continue;
                    }
                }

                oRetVal.Add(rule.ExpectedFWSTS);
                expectedFwsts.AppendFormat("{0} or ", rule.ExpectedFWSTS);
            }

            // Drops the trailing separator, so "A or B or " becomes "A or B". With no matches the
            // text stays empty.
            if (expectedFwsts.ToString().EndsWith(" or "))
            {
                expectedFwsts = expectedFwsts.Remove((expectedFwsts.Length - 4), 4);
            }

            logger.LogAction("FWSTS Evaluation Criteria");
            logger.LogResult(
                string.Format(
                    "Power Source: {0}, Power Package: {1}, Power Model: {2}, Trigger: {3}, Value(s) expected: FWSTS2: {4}",
                    PetsPowerProvider.CurrentProvider.GetPowerSource().ToString().ToUpper(),
                    InputPowerPackage,
                    this.ConfigSystemEntity.SystemBlock.PlatformData.LowPower.LowPowerEnabled,
                    Trigger,
                    expectedFwsts));

            // May be empty. Exec treats an empty list as a failure before it contacts the SUT.
            return oRetVal;
        }
        #endregion

        #region ITestBlock Members
        /// <summary>
        /// This method execute all logic section of the test block.
        /// </summary>
        /// <param name="logger">Test Block logger.</param>
        /// <returns>True if expected FWSTS equals current FWSTS. False if not.</returns>
        public bool Exec(ref IResultLogger logger)
        {
            // Any Timeout set from outside is replaced here, so polling always gets up to 30000
            // ms.
            this.Timeout = TIMEOUT;

            PlatformVersion platformVersion = this.ConfigMeEntity.SystemBlock.PlatformData.Platform;

            // Matches by comparing each entry's APSPlatformVersion string with the platform
            // value's ToString text.
            SupportedPlatform currentOsSupportedPlatformConfiguration =
                SupportedPlatformsConfigurations.Instance.SupportedPlatforms.FirstOrDefault(s => s.APSPlatformVersion.Equals(platformVersion.ToString()));
            // With no matching entry, no rules can be loaded, so the block throws instead of
            // returning false.
            if (currentOsSupportedPlatformConfiguration == null)
            {
                throw new ArgumentOutOfRangeException(nameof(logger), "platformVersion is invalid");
            }

            // The rule file path comes from the matched platform entry, and the rules are reloaded
            // on every run.
            _rules = Utils.XmlUtils.Deserialize<Rules>(currentOsSupportedPlatformConfiguration.FWSTSRules.Path, null);

            // start polling with fwstsvalues to FWO error
            DateTime start = DateTime.Now;
            TimeSpan totalWaitingTime = new TimeSpan(0);
            string fwstsValues = string.Empty;
            string fwstsValue = string.Empty;

            ParseString parser = new ParseString();

            // Adjust the InputPowerPackage according to platform
            if (CurrentPowerPackage == PowerPackage.CURRENT_POWER_PACKAGE_DC_ON)
            {
                // With the default DC_ON current package, mobile platforms switch to MOBILE_ON and
                // other sizes keep the supplied InputPowerPackage. Any other CurrentPowerPackage
                // replaces the input outright.
                InputPowerPackage = ConfigMeEntity.MeBlock.MEPlatformSize == PlatformSize.PLATFORM_SIZE_MOBILE ? PowerPackage.CURRENT_POWER_PACKAGE_MOBILE_ON : InputPowerPackage;
            }
            else
            {
                InputPowerPackage = CurrentPowerPackage;
            }

            // Get Expected FWSTS values
            List<string> fwstsExpectedValues = GetExpectedFWSTSValues(logger);

            logger.LogAction("FWSTS Check [The check/compare is only on the the second nibble of the FWSTS]");

            // An empty rule match fails the block at once with no status read.
            if (fwstsExpectedValues.Count == 0)
            {
                logger.LogResult("No FWSTS Rule found for specified power trigger");
                return false;
            }

            // The elapsed time is updated only after a failed attempt. The loop therefore ends on
            // a non-empty status, on passing the timeout, or on an abort being pending.
            while ((totalWaitingTime.TotalMilliseconds <= this.Timeout) && !AbortPending)
            {
                // Get Current FWSTS values
                try
                {
                    (new PETSServicesClient(this.ConfigMeEntity)).Using<Utils.MeInfo.IMeInfo>(proxy =>
                    {
                        // The proxy is given the firmware version for this platform and the
                        // platform ID before FirmwareStatus is read.
                        proxy.UpdateFirmwareVersion(RemoteSutInformation.GetFwVersionByPlatformVersion(this.ConfigMeEntity.SystemBlock.PlatformData.Platform));
                        proxy.UpdatePlatformID(this.ConfigMeEntity.SystemBlock.PlatformData.PlatformID);
                        fwstsValues = proxy.FirmwareStatus;
                    });

                    if (!(string.IsNullOrEmpty(fwstsValues)))
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // A failed attempt is only written to the debug log. Polling carries on until
                    // the timeout.
                    _logger.Error(ex.ToString());
                }

                totalWaitingTime = DateTime.Now - start;
                // Waits through the stoppable base class between attempts rather than sleeping the
                // thread directly.
                base.Wait(RETRYTIMEOUT);

            }

            // An empty status here covers a timeout, an abort, and every attempt throwing.
            if (string.IsNullOrEmpty(fwstsValues))
            {
                logger.LogResult(errMessage);
                return false;
            }
            else
            {
                // Keeps only the value after the FWSTS2 label. If the label cannot be found, the
                // result is empty and the block fails with the same message.
                fwstsValue = parser.parseInfoOutput(fwstsValues, FWSTSLABEL);

                if (string.IsNullOrEmpty(fwstsValue))
                {
                    logger.LogResult(errMessage);
                    return false;
                }

                return CompareValues(logger, fwstsValue, fwstsExpectedValues);
            }
        }
        private string errMessage = "FWSTS information could not be collected.";


        #endregion

        private static ILog _logger = LogManager.GetLogger(typeof(TBCheckFWSTS));
    }
    #endregion
}

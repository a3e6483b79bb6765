using System;
using System.Collections.Generic;
using System.Linq;
using Intel.PeTS.TDK;
using PetsPowerDataStructure;
using PowerDataStructure;
using Utils;
using Utils.TxeInfo;
using RemoteUtils;
using ConfigTxe.DataStructures.Entities;
using ConfigTxe.DataStructure.Blocks;
using Utils.ResultsLog;
using Power;
using ConfigCore.DataStructure.Entiteis;
using Utils.PlatfromDefinitions;
using System.Text;
using log4net;

namespace PITxe
{
    [TestBlock(Name = "CheckFWSTS", Description = @"Check and verify SUTs firmware status#2 after power transition is in the expected status", Manual = false)]
    public class TBCheckFWSTS : StoppableTB, ITestBlock
    {
        static ILog _logger = LogManager.GetLogger(typeof(TBCheckFWSTS));
        private string errMessage = @"FWSTS information could not be collected.";
        private const int TIMEOUT = 30000;
        private const int RETRYTIMEOUT = 100;
        private const string FWSTSLABEL = "FWSTS2:";
        /// <summary>
        /// This field is static, so it is shared by every instance. Each Exec replaces it with the
        /// rules for the current platform.
        /// </summary>
        private static List<Rule> _rules;
       
        /// <summary>
        /// The trigger property defined what is the current power action that triggered the need to check TXE info FW Status
        /// Only the Power action that select in the rules are taken into account in the FWSTS compare 
        /// </summary>
        public PowerOperation Trigger { get; set; }

        [StoppableTimeout]
        public int Timeout { get; set; }
        
        [ConfigMember]
        public TxeEntity ConfigTxeEntity { get; set; }

        /// <summary>
        /// Description: <c>CompareValues</c> This method compare the fwstsValue to expected FWSTS values
        /// as per Plaform EPS document and see if we have a match and return true if the match else return false 
        /// </summary>
        /// <param name="fwstsValue"></param>
        /// <param name="expectedFWSTSValue"></param>
        /// <returns></returns>
        private bool CompareValues(IResultLogger logger, string fwstsValue, List<string> expectedFWSTSValue)
        {
            // Only character index 3 of each string is compared, so both strings need at least 4
            // characters or an IndexOutOfRangeException is thrown. For example "0x1F" and "0x2F"
            // match because both have 'F' at index 3.
            foreach (var fwstsValueDec in expectedFWSTSValue)
            {
                if (fwstsValueDec[3].Equals(fwstsValue[3]))
                {
                    logger.LogResult($@"Value read: FWSTS2: {fwstsValue}");
                    return true;
                }
            }
            logger.LogResult($@"Value read: FWSTS2: {fwstsValue}");
            return false;
        }

        /// <summary>
        /// Description: <c>GetExpectedFWSTSValues</c> This method build for all rule that are relevant to a given trigger and
        /// power source their expectation which it will save to a list and return to be used in the compare. An additional 
        /// function worth to note is that as an added clarity it will log the Power Source and trigger for clairty  
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        private List<string> GetExpectedFWSTSValues(IResultLogger logger)
        {
            List<string> expectedFWSTSValuesLst = new List<string>();
            StringBuilder strFwstsValue = new StringBuilder();
            int i = 0;

            foreach (Rule rule in _rules)
            {
                i += 1;
                // A rule with no operation or source set matches any trigger or source. Otherwise
                // the rule's flags must contain the current one.
                if (rule.PowerOperations.Equals(PowerOperation.None) || (rule.PowerOperations.HasFlag(Trigger)))
                {
                    if ((rule.PowerSources).Equals(PowerSource.None) || (rule.PowerSources.HasFlag(PetsPowerProvider.CurrentProvider.GetPowerSource())))
                    {
                        expectedFWSTSValuesLst.Add(rule.ExpectedFWSTS);
                        // The " or " separator is left off only after the last rule in the list.
                        // If that rule does not match, the logged text ends with a trailing " or
                        // ".
                        strFwstsValue = ((i) != _rules.Count) ? strFwstsValue.AppendFormat("{0} or ", rule.ExpectedFWSTS) : strFwstsValue.AppendFormat("{0}", rule.ExpectedFWSTS);
                    }
                        
                 }
                 
            }
            logger.LogAction("FWSTS Evaluation Criteria");
            logger.LogResult($@"Power Source: {PetsPowerProvider.CurrentProvider.GetPowerSource().ToString().ToUpper()}, Trigger: {Trigger}, Value expected: FWSTS2: {strFwstsValue}");
            return expectedFWSTSValuesLst;
        }

        /// <summary>
        /// Description: <c>Exec</c> The main method to check Firmware Status 
        /// get rules, trigger and power source and evaluates their expectations from a given xml and return the expected values get power source in a given platform
        /// then instructs the SUT to pwoll the class TXEInfoparser for a value in the fwstsValue property and parse the response to a singl -2 char value dscriped as FWSTS2
        /// Note - in the event a value is not recieved or the value is not as expected retry values are set to prevent faling a test due to Latency caused by ME handshake  
        /// </summary>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool Exec(ref IResultLogger logger)
        {
            // Overwrites any configured Timeout, so every run always gets 30 s.
            Timeout = TIMEOUT;
            var platformVersion = ConfigTxeEntity.SystemBlock.PlatformData.Platform;

            SupportedPlatform supported = SupportedPlatformsConfigurations.Instance.SupportedPlatforms.
                FirstOrDefault(s => s.APSPlatformVersion.Equals(platformVersion.ToString()));

            if (supported == null)
            {
                // A platform not in the supported list throws instead of failing the step, because
                // without a rules file there is nothing to compare against.
                throw new ArgumentOutOfRangeException(@"logger", @"platformVersion is invalid");
            }

            _rules = XmlUtils.Deserialize<Rules>(supported.FWSTSRules.Path);

            DateTime startTime = DateTime.Now;
            TimeSpan totalTime = DateTime.Now - startTime;
            ParseString parseString = new ParseString();
            string fwstsValues = string.Empty;
            string value = string.Empty;

            List<string> expectedFWSTSValueLst = GetExpectedFWSTSValues(logger);
            logger.LogAction("FWSTS Check [The check/compare is only on the second nibble of the FWSTS]");

            // No matching rule is treated as a failure, not a pass.
            if (expectedFWSTSValueLst.Count == 0)
            {
                logger.LogResult("No FWSTS Rule found for specified power trigger");
                return false;
            }
            // Retries every 100 ms until a non-empty status arrives, the timeout passes or an
            // abort is requested. Exceptions are only logged, so a slow handshake does not fail
            // the step.
            while (totalTime.TotalMilliseconds <= Timeout && !AbortPending)
            {
                try
                {
                    var remoteProxy = new PETSServicesClient(ConfigTxeEntity);
                    remoteProxy.Using((ITxeInfo proxy) =>
                    {
                        proxy.UpdateFirmwareVersion(RemoteSutInformation.GetFwVersionByPlatformVersion(ConfigTxeEntity.SystemBlock.PlatformData.Platform));
                        proxy.UpdatePlatformVersion(ConfigTxeEntity.SystemBlock.PlatformData.Platform);
                        proxy.UpdateOsBits(ConfigTxeEntity.SystemBlock.OsData.OsBits);
                        fwstsValues = proxy.FirmwareStatus;
                    });

                    if (!string.IsNullOrEmpty(fwstsValues))
                    {
                        break;
                    }

                }
                catch (Exception e)
                {
                    _logger.Error(e.Message);
                }
                // The elapsed time is measured before the wait, so the last try can start up to
                // one interval after the timeout.
                totalTime = DateTime.Now - startTime;
                Wait(RETRYTIMEOUT);
            }

            if (string.IsNullOrEmpty(fwstsValues))
            {
                logger.LogResult(errMessage);
                return false;
            }
            
            value = parseString.parseInfoOutput(fwstsValues, FWSTSLABEL);
            if (string.IsNullOrEmpty(value))
            {
                logger.LogResult(errMessage);
                return false;
            }

            return CompareValues(logger, value, expectedFWSTSValueLst);
        }
    }
}

/*
 * Predicts the expected ME and system power states for a device under test by matching its inputs
 * against rule sets. The ME signal and connectivity come from a fixed static table searched in
 * order. System and deep-sleep states come from rules deserialized from an XML file, which the
 * constructor picks for the given platform. The constructor must succeed before any
 * ExpectedPowerState method runs, since those methods iterate the loaded list; ExpectedMeState
 * uses only the static table. In each rule, a null array or a field equal to its none value acts
 * as a wildcard, and any other field matches when it contains the requested value or flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using APSCommon.General;
using ConfigMe.DataStructure.Entiteis;
using PowerDataStructure;
using Utils.PlatfromDefinitions;
using Utils;
using Power;
using PetsPowerDataStructure;
using MePower.DataStructure;


namespace MePower.Engine
{
    public class MeStateValidator
    {
        /// <summary>
        /// ExpectedMeState searches this table top to bottom and returns the first rule whose
        /// filters all pass, so where rules overlap their order decides the outcome. A missing
        /// MeOperations or SystemStates array matches any value. SystemStates entries are compared
        /// by shared bits, so the combined S0 | S0i3 entry in the last rule matches either state.
        /// </summary>
        private static readonly MeRule[] PptMeRules = { 
        
            //ME On Rules:

            new MeRule
            {                
                // This rule has no MeOperations, so under the S0ix policy it matches every
                // operation while the system is in any of the listed S0 substates.
                ExpectedMeConnectivity = MeConnectivity.ON,
                ExpectedMeSignal = MeState.ON,
                PowerPolicies = new[] { PowerPackage.S0ix },
                SystemStates = new[]{ SystemState.S0, SystemState.S0i1LPMP, SystemState.S0i1, SystemState.S0i2, SystemState.S0i3}
            },
            new MeRule  
            {
                MeOperations = new[]{ MeOperation.ME_COMMAND },
                ExpectedMeConnectivity = MeConnectivity.ON,
                ExpectedMeSignal = MeState.ON,
                PowerPolicies = new[] { PowerPackage.S3 },
            },
            new MeRule  
            {
                MeOperations = new[]{ MeOperation.ME_COMMAND },
                ExpectedMeConnectivity = MeConnectivity.ON,
                ExpectedMeSignal = MeState.ON,
                PowerPolicies = new[] { PowerPackage.S4CSME },
                SystemStates = new[]{ SystemState.S0 }
            },
            //ME Off Rules:
            new MeRule
            {
                ExpectedMeConnectivity = MeConnectivity.OFF,
                ExpectedMeSignal = MeState.OFF,
                PowerPolicies = new[] { PowerPackage.S3, PowerPackage.S4CSME},
                SystemStates = new[]{ SystemState.S3,SystemState.S4,SystemState.S5,SystemState.S0i3_4}
            },
            new MeRule
            {
                MeOperations = new[]{ MeOperation.ME_COMMAND },
                ExpectedMeConnectivity = MeConnectivity.ON,
                ExpectedMeSignal = MeState.ON,
                PowerPolicies = new[] { PowerPackage.S3, PowerPackage.S4CSME, PowerPackage.S0ix  },
                SystemStates = new[]{ SystemState.S0 | SystemState.S0i3 }
            },
        };


        /// <summary>
        /// Held per instance, so each validator keeps the rules of its own platform.
        /// </summary>
        private List<Rule> _rules;


        /// <summary>
        /// Tries each table rule in order and returns the signal and connectivity of the first rule
        /// whose operation, policy and system-state filters all accept the arguments. For example,
        /// ME_COMMAND with state S0 and policy S3 skips the first rule, whose policies hold only
        /// S0ix. It then matches the second rule, whose SystemStates is null, and returns ON and
        /// ON.
        /// </summary>
        public Tuple<MeState, MeConnectivity> ExpectedMeState(MeOperation meOperation, SystemState systemState, PowerPackage powerPolicy)
        {
            foreach (MeRule meRule in PptMeRules)
            {
                if (meRule.MeOperations == null || meRule.MeOperations.Contains(meOperation))
                {
                    if (meRule.PowerPolicies == null || meRule.PowerPolicies.Contains(powerPolicy))
                    {
                        // System states are checked by bit overlap through the helper rather than
                        // by Contains, so entries that combine several flags still match a single
                        // requested state.
                        if (meRule.SystemStates == null || IsContainingSystemState(meRule.SystemStates, systemState))
                        {
                            return new Tuple<MeState, MeConnectivity>(meRule.ExpectedMeSignal, meRule.ExpectedMeConnectivity);
                        }
                    }
                }
            }
            // Reached only when no rule accepts the combination; callers get a plain Exception,
            // whereas the power-state queries return an empty list instead.
            throw new Exception("No Rule found for specified ME trigger");  
        }

        /// <summary>
        /// Returns true as soon as one entry shares at least one bit with state, so combined
        /// entries or combined arguments match on partial overlap; an empty sequence returns false.
        /// </summary>
        private static bool IsContainingSystemState(IEnumerable<SystemState> systemStates, SystemState state)
        {
            foreach (var systempwr in systemStates)
            {
                if ((systempwr & state) != SystemState.NONE)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the configured platform whose APSPlatformVersion string equals
        /// platformVersion.ToString() and loads that platform's rule file. An unknown version
        /// throws ArgumentOutOfRangeException before any rules are loaded. FirstOrDefault means the
        /// first matching configuration wins if several share a version string.
        /// </summary>
        public MeStateValidator(PlatformVersion platformVersion)
        {
            SupportedPlatform supportedPlatform = SupportedPlatformsConfigurations.Instance.SupportedPlatforms.FirstOrDefault(s => s.APSPlatformVersion.Equals(platformVersion.ToString()));
            if (supportedPlatform == null)
                throw new ArgumentOutOfRangeException("platformVersion");
               
            // Loading here fills this instance's rule list.
            LoadPowerRules(supportedPlatform.MePowerRules.Path);
        }

        /// <summary>
        /// Replaces this instance's rule list with the rules deserialized from the given path.
        /// </summary>
        private void LoadPowerRules(string filename)
        {
            _rules = XmlUtils.Deserialize<Rules>(filename);
        }

        /// <summary>
        /// Returns every matching rule in file order, restricted to rules marked FullFunctional,
        /// and returns an empty list when none match. Each filter treats a rule field equal to its
        /// none value as a wildcard and otherwise uses HasFlag, which passes when every bit of the
        /// argument is set in the rule field. For example, a rule field of S3 combined with S4CSME
        /// accepts policy S3.
        /// </summary>
        public List<Tuple<SystemState, DeepSleepState>> ExpectedPowerStateFullFunctional(PowerOperation powerOperation, PowerPackage powerPolicy, PlatformType platformType, PlatformSize platformSize, PowerSource powerSource, LowPowerConfiguration lowPowerConfiguration, LowPowerPolicy lowPowerPolicy, PowerSource lowPowerSourcePolicy, SystemState previousSystemPowerState, PlatformVersion platformVersion)
        {
            List<Tuple<SystemState, DeepSleepState>> expectedSystemPowerStates = new List<Tuple<SystemState, DeepSleepState>>();
            foreach (var rule in _rules)
            {
                if (rule.PowerOperations.Equals(PowerOperation.None) || rule.PowerOperations.HasFlag(powerOperation))
                {
                    if (rule.PowerPolicies.Equals(default(PowerPackage)) || rule.PowerPolicies.HasFlag(powerPolicy))
                    {
                        if (rule.PlatformSizes.Equals(PlatformSize.NONE) || rule.PlatformSizes.HasFlag(platformSize))
                        {
                            if (rule.LowPowerPolicies.Equals(LowPowerPolicy.None) || rule.LowPowerPolicies.HasFlag(lowPowerPolicy))
                            {
                                // Unlike the other filters, platform type has no wildcard here:
                                // the rule must contain the platform type flag, and it must also
                                // be a full-functional rule.
                                if (rule.SystemPlatformTypes.HasFlag(platformType) && rule.FullFunctional)
                                {
                                    if (rule.LowPowerConfigurations.Equals(LowPowerConfiguration.None) || rule.LowPowerConfigurations.HasFlag(lowPowerConfiguration))
                                    {
                                        if (rule.PowerSources.Equals(PowerSource.None) || rule.PowerSources.HasFlag(powerSource))
                                        {
                                            if (rule.LowPowerSourcePolicies.Equals(PowerSource.None) || rule.LowPowerSourcePolicies.HasFlag(lowPowerSourcePolicy))
                                            {
                                                if (rule.PreviousSystemState.Equals(SystemState.NONE) || rule.PreviousSystemState.HasFlag(previousSystemPowerState))
                                                {
                                                    expectedSystemPowerStates.Add(new Tuple<SystemState, DeepSleepState>(rule.ExpectedSystemState, rule.ExpectedDeepSleepState));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return expectedSystemPowerStates;
        }
        /// <summary>
        /// Uses the same filters as the full-functional query, except that platform type allows a
        /// NONE wildcard and only non-full-functional rules count. It stops at the first match, so
        /// the returned list holds at most one entry, and rule order in the file decides which one.
        /// </summary>
        public List<Tuple<SystemState, DeepSleepState>> ExpectedPowerState(PowerOperation powerOperation, PowerPackage powerPolicy, PlatformType platformType, PlatformSize platformSize, PowerSource powerSource, LowPowerConfiguration lowPowerConfiguration, LowPowerPolicy lowPowerPolicy, PowerSource lowPowerSourcePolicy, SystemState previousSystemPowerState)
        {
            List<Tuple<SystemState, DeepSleepState>> expectedSystemPowerStates = new List<Tuple<SystemState, DeepSleepState>>();
            foreach (var rule in _rules)
            {
                if (rule.PowerOperations.Equals(PowerOperation.None) || rule.PowerOperations.HasFlag(powerOperation))
                {
                    if (rule.PowerPolicies.Equals(default(PowerPackage)) || rule.PowerPolicies.HasFlag(powerPolicy))
                    {
                        if (rule.PlatformSizes.Equals(PlatformSize.NONE) || rule.PlatformSizes.HasFlag(platformSize))
                        {
                            if (rule.LowPowerPolicies.Equals(LowPowerPolicy.None) || rule.LowPowerPolicies.HasFlag(lowPowerPolicy))
                            {
                                if (rule.SystemPlatformTypes.Equals(PlatformType.NONE) || rule.SystemPlatformTypes.HasFlag(platformType))
                                {
                                    if (rule.LowPowerConfigurations.Equals(LowPowerConfiguration.None) || rule.LowPowerConfigurations.HasFlag(lowPowerConfiguration))
                                    {
                                        if (rule.PowerSources.Equals(PowerSource.None) || rule.PowerSources.HasFlag(powerSource))
                                        {
                                            if (!rule.FullFunctional)
                                            {
                                                if (rule.LowPowerSourcePolicies.Equals(PowerSource.None) || rule.LowPowerSourcePolicies.HasFlag(lowPowerSourcePolicy))
                                                {
                                                    if (rule.PreviousSystemState.Equals(SystemState.NONE) || rule.PreviousSystemState.HasFlag(previousSystemPowerState))
                                                    {
                                                        expectedSystemPowerStates.Add(new Tuple<SystemState, DeepSleepState>(rule.ExpectedSystemState, rule.ExpectedDeepSleepState));
                                                        // The break leaves the foreach, so later rules that
                                                        // would also match are ignored.
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return expectedSystemPowerStates;
        }

        /// <summary>
        /// Serves the low-power S4 path. Like ExpectedPowerState it considers only
        /// non-full-functional rules, but it collects every match instead of stopping at the first.
        /// </summary>
        public List<Tuple<SystemState, DeepSleepState>> ExpectedPowerStateSusWellDown(PowerOperation powerOperation, PowerPackage powerPolicy, PlatformType platformType, PlatformSize platformSize, PowerSource powerSource, LowPowerConfiguration lowPowerConfiguration, LowPowerPolicy lowPowerPolicy, PowerSource lowPowerSourcePolicy, SystemState previousSystemPowerState, PlatformVersion platformVersion)
        {
            List<Tuple<SystemState, DeepSleepState>> expectedSystemPowerStates = new List<Tuple<SystemState, DeepSleepState>>();
            foreach (var rule in _rules)
            {
                if (rule.PowerOperations.Equals(PowerOperation.None) || rule.PowerOperations.HasFlag(powerOperation))
                {
                    if (rule.PowerPolicies.Equals(default(PowerPackage)) || rule.PowerPolicies.HasFlag(powerPolicy))
                    {
                        if (rule.PlatformSizes.Equals(PlatformSize.NONE) || rule.PlatformSizes.HasFlag(platformSize))
                        {
                            if (rule.LowPowerPolicies.Equals(LowPowerPolicy.None) || rule.LowPowerPolicies.HasFlag(lowPowerPolicy))
                            {
                                if (rule.SystemPlatformTypes.Equals(PlatformType.NONE) || rule.SystemPlatformTypes.HasFlag(platformType))
                                {
                                    // Here the rule field must contain every bit of the argument;
                                    // there is no separate None wildcard check, unlike the other
                                    // two queries.
                                    if (rule.LowPowerConfigurations.HasFlag(lowPowerConfiguration))
                                    {
                                        if (rule.PowerSources.Equals(PowerSource.None) || rule.PowerSources.HasFlag(powerSource))
                                        {
                                            if (!rule.FullFunctional)
                                            {
                                                if (rule.LowPowerSourcePolicies.Equals(PowerSource.None) || rule.LowPowerSourcePolicies.HasFlag(lowPowerSourcePolicy))
                                                {
                                                    if (rule.PreviousSystemState.Equals(SystemState.NONE) || rule.PreviousSystemState.HasFlag(previousSystemPowerState))
                                                    {
                                                        expectedSystemPowerStates.Add(new Tuple<SystemState, DeepSleepState>(rule.ExpectedSystemState, rule.ExpectedDeepSleepState));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The list is empty when no rule passes every filter.
            return expectedSystemPowerStates;
        }
    }
}

/*
 * Maps a power operation and power source to the expected system and deep-sleep states, using
 * rules read from the XML file configured for the platform. The rules sit in one static list, so
 * building a validator for another platform replaces them for all callers, and ExpectedState needs
 * rules loaded first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using APSCommon.General;
using PetsPowerDataStructure;
using Power;
using PowerDataStructure;
using Utils;
using Utils.PlatfromDefinitions;

namespace TxePower
{
    public class TxeStateValidator
    {
        private static List<Rule> _rules;

        public TxeStateValidator(PlatformVersion platformVersion)
        {
            // Platforms are matched by comparing each configured version string with
            // platformVersion.ToString(); an unknown version throws before any rules load.
            var supportedPlatform = SupportedPlatformsConfigurations.Instance.SupportedPlatforms.FirstOrDefault(s => s.APSPlatformVersion.Equals(platformVersion.ToString()));

            if (supportedPlatform == null)
            {
                throw new ArgumentOutOfRangeException("platformVersion");
            }

            LoadRules(supportedPlatform.MePowerRules.Path);
        }

        public static void LoadRules(string filename)
        {
            _rules = XmlUtils.Deserialize<Rules>(filename, null);
        }

        public static List<Tuple<SystemState, DeepSleepState>> ExpectedState(PowerOperation powerOperation, bool SupportG3onS4S5, PowerSource powerSource)
        {
            var result = new List<Tuple<SystemState, DeepSleepState>>();

            foreach (var rule in _rules)
            {
                // A rule whose PowerOperations is None skips both checks and matches every
                // operation and source.
                if (!rule.PowerOperations.Equals(PowerOperation.None))
                {
                    // HasFlag lets one rule cover several operations, so a rule naming two
                    // operations matches either one.
                    if (!rule.PowerOperations.HasFlag(powerOperation))
                    {
                        continue;
                    }

                    // A rule whose PowerSources is None matches any power source.
                    if (!rule.PowerSources.Equals(PowerSource.None) && !rule.PowerSources.HasFlag(powerSource))
                    {
                        continue;
                    }
                }

                result.Add(new Tuple<SystemState, DeepSleepState>(rule.ExpectedSystemState, rule.ExpectedDeepSleepState));

                // Without G3 support only the first matching rule counts, so rule order in the
                // file decides the result.
                if (!SupportG3onS4S5)
                {
                    break;
                }
            }
            return result;
        }
    }

    public static class TxeStateValidatorWrapper
    {
        static public List<Tuple<SystemState, DeepSleepState>> ExpectedState(this TxeStateValidator stateValidator, PowerOperation trigger, bool SupportG3onS4S5, out PowerSource powerSource)
        {
            // The power source is read at call time and handed back through the out parameter.
            powerSource = PetsPowerProvider.CurrentProvider.GetPowerSource();
            return TxeStateValidator.ExpectedState(trigger, SupportG3onS4S5, powerSource);
        }
    }
}

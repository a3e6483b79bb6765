/*
 * Extension methods that feed the validator's queries from a device-under-test entity and from
 * live readings taken from the current power provider. Both public entry points resolve an unset
 * power policy the same way before querying: Size2 platforms use S3, and others use the supplied
 * package. The power-state path then picks the full-functional, low-power S4 or default query
 * according to the entity's platform data, the trigger and the current power source.
 */
using System;
using System.Collections.Generic;
using ConfigMe.DataStructure.Entiteis;
using MePower.DataStructure;
using Power;
using PetsPowerDataStructure;
using PowerDataStructure;

namespace MePower.Engine
{
    public static class MeStateValidatorWrapper
    {
        /// <summary>
        /// An explicit policy overrides the derived one. With NOT_SET, a Size2 ME platform is
        /// treated as S3 whatever inputPowerPackage holds; for example, Size2 with input S0ix
        /// queries with S3.
        /// </summary>
        public static Tuple<APSCommon.General.MeState, MeConnectivity> ExpectedMeState(this MeStateValidator stateValidator, MeOperation trigger, MeEntity sut, PowerPackage inputPowerPackage, PowerPackage policy = PowerPackage.NOT_SET)
        {
            if (policy == PowerPackage.NOT_SET)
                policy = sut.MeBlock.MEPlatformSize == PlatformSize.Size2 ? PowerPackage.S3 : inputPowerPackage;

            // Resolves to the private three-argument overload, which reads the live system state.
            return ExpectedMeState(stateValidator,trigger, policy);
        }

        private static Tuple<APSCommon.General.MeState, MeConnectivity> ExpectedMeState(this MeStateValidator stateValidator, MeOperation trigger, PowerPackage policy)
        {
            SystemState systemState = PetsPowerProvider.CurrentProvider.GetSystemState();
            // Instance methods take precedence over extension methods, so this reaches the
            // validator's table lookup, which throws when no rule matches.
            return stateValidator.ExpectedMeState(trigger, systemState, policy);
        }

        /// <summary>
        /// The resolved policy is written back through ref so the caller learns which package was
        /// used. The power source read during the query comes back through out.
        /// </summary>
        public static List<Tuple<SystemState, DeepSleepState>> ExpectedPowerState(this MeStateValidator stateValidator, PowerOperation trigger, MeEntity sut, PowerPackage inputPowerPackage, SystemState previousSystemPowerState, ref PowerPackage policy, out PowerSource powerSource)
        {
            if (policy == PowerPackage.NOT_SET)
                policy = sut.MeBlock.MEPlatformSize == PlatformSize.Size2 ? PowerPackage.S3 : inputPowerPackage;
           return ExpectedPowerState(stateValidator, trigger, sut, policy, previousSystemPowerState, out powerSource);
        }

        private static List<Tuple<SystemState, DeepSleepState>> ExpectedPowerState(this MeStateValidator stateValidator, PowerOperation trigger, MeEntity sut, PowerPackage currentPowerPackage, SystemState previousSystemPowerState, out PowerSource powerSource)
        {
            // Read before branching so that the out value is set on every path, including the
            // full-functional one.
            powerSource = PetsPowerProvider.CurrentProvider.GetPowerSource();

            // Full-functional platforms get every matching full-functional rule and skip the other
            // branches.
            if (sut.SystemBlock.PlatformData.IsFullFunctional)
            {
                return stateValidator.ExpectedPowerStateFullFunctional(trigger,
                    currentPowerPackage,
                    sut.SystemBlock.PlatformData.PlatformType,
                    sut.MeBlock.MEPlatformSize,
                    powerSource,
                    sut.SystemBlock.PlatformData.LowPower.LowPowerEnabled,
                    sut.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios,
                    sut.SystemBlock.PlatformData.LowPower.LowPowerSourcePolicy,
                    previousSystemPowerState,
                    sut.SystemBlock.PlatformData.Platform);
            }

            // The low-power S4 query applies only when low power is enabled, the trigger is S4,
            // the ME platform is Size2 and the source is Battery or AC. Any other source falls
            // through to the default query.
            if (sut.SystemBlock.PlatformData.LowPower.LowPowerEnabled == LowPowerConfiguration.Enabled &&
                trigger == PowerOperation.S4 && sut.MeBlock.MEPlatformSize == PlatformSize.Size2)
            {
                if (powerSource == PowerSource.Battery || powerSource == PowerSource.AC)
                {
                    return stateValidator.ExpectedPowerStateSusWellDown(trigger,
                    currentPowerPackage,
                    sut.SystemBlock.PlatformData.PlatformType,
                    sut.MeBlock.MEPlatformSize,
                    powerSource,
                    sut.SystemBlock.PlatformData.LowPower.LowPowerEnabled,
                    sut.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios,
                    sut.SystemBlock.PlatformData.LowPower.LowPowerSourcePolicy,
                    previousSystemPowerState,
                    sut.SystemBlock.PlatformData.Platform);
                }
            }

            // The default path returns at most one state, because that query stops at its first
            // match.
            return stateValidator.ExpectedPowerState(trigger,
                currentPowerPackage,
                sut.SystemBlock.PlatformData.PlatformType,
                sut.MeBlock.MEPlatformSize,
                powerSource,
                sut.SystemBlock.PlatformData.LowPower.LowPowerEnabled,
                sut.SystemBlock.PlatformData.LowPower.LowPowerPolicyInBios,
                sut.SystemBlock.PlatformData.LowPower.LowPowerSourcePolicy,
                previousSystemPowerState);
        }


        #region Helper Wrapper Methods

        /// <summary>
        /// Helper method for calculating expected power state without parameters (e,g: without previous power state).
        /// </summary>
        public static List<Tuple<SystemState, DeepSleepState>> ExpectedPowerState(this MeStateValidator stateValidator, PowerOperation trigger, MeEntity sut, PowerPackage inputPowerPackage)
        {
            // Starting from NOT_SET lets the Size2-to-S3 substitution apply; the resolved policy
            // and the power source are both discarded after the call.
            PowerPackage policy = PowerPackage.NOT_SET;
            PowerSource powerSource;

            // NONE is what each rule's PreviousSystemState filter is matched against when no
            // previous state is supplied.
            return ExpectedPowerState(stateValidator, trigger, sut, inputPowerPackage, SystemState.NONE
                , ref policy, out powerSource);
        }


        #endregion
    }
}

/*
 * Power-cycles the system under test by pressing the power button and polling S0 through the
 * current power provider. Restart first waits for the system to leave S0, then for it to return.
 */
using APSCommon.Drivers;
using Power;
using PowerDataStructure;
using System;
using Utils.ResultsLog;

namespace PIEmulator
{
    /// <summary>
    /// Util class for Emulator
    /// </summary>
    class EmulatorUtils
    {
        /// <summary>
        /// Restart the system state
        /// </summary>
        /// <returns></returns>
        public static bool Restart(IResultLogger logger)
        {
            // The && short-circuits, so no second press is made if the system never leaves S0.
            if (MoveSUTSystemState(logger, false) && MoveSUTSystemState(logger, true))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Moves the system between states
        /// </summary>
        /// <returns></returns>
        private static bool MoveSUTSystemState(IResultLogger logger, bool S0)
        {
            IAPSDriver power = PetsPowerProvider.CurrentProvider;
            power.ShortPowerButton(); //after the action is done;
            bool isInNewState = false;
            var start = DateTime.Now;
            var elapsed = new TimeSpan();
            int timeout = 300000; // 5 minutes

            while (!isInNewState)
            {
                // Each pass compares the S0 reading with the target state, polling without delay
                // until they match or 300000 ms have elapsed.
                isInNewState = power.IsSystemInState(SystemState.S0) == S0;
                elapsed = DateTime.Now - start;
                if (timeout == 0 || isInNewState)
                    break;
                if (timeout >= 0 && elapsed.TotalMilliseconds >= timeout)
                {
                    isInNewState = false;
                    break;
                }
            }

            if (!isInNewState)
            {
                logger.LogActionAndResult("Polling system state", "Failed, SUT is{0} in S0 state", (S0) ? " not" : "");
            }
            
            return isInNewState;
        }
    }
}

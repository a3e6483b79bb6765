/*
 * Runs one check over seven fixed factor types through a fresh FactorCheckManager and keeps the
 * outcome as a bit-flag exit code. RunFactorCheck builds and initialises the manager, gives it the
 * config file name and the factor list, and stores the returned flags in ExitCode. Any exception
 * instead yields AllFail plus an indented message in errorMessage.
 */
using System;
using System.Collections.Generic;
using AuthenticateCheck.Common.Exceptions;
using FactorCheckLibrary.Checker;
using FactorCheckLibrary.Configuration;
using FactorCheckLibrary.Output;

namespace FactorCheckLibary
{
    public class FactorCheck
    {
        string _version;
        /// <summary>
        /// Bit flags, one per factor, so several can be combined: Bluetooth | Face is 0x21, and
        /// Pass (0) means no bit is set.
        /// </summary>
        [Flags]
        public enum FactorCheckFlags
        {
            Pass = 0x0,
            Bluetooth = 0x1,
            BluetoothLowEnergy = 0x2,
            AMTLocation = 0x4,
            SecureFP = 0x8,
            ProtectedPIN = 0x10,
            Face = 0x20,
            PhysicalSmartcard = 0x40,
            /// <summary>
            /// -0x1 has every bit set, so AllFail contains every flag above.
            /// </summary>
            AllFail = -0x1
        }

        public FactorCheck(string version)
        {
            _version = version;
        }

        public FactorCheckFlags ExitCode { get; private set; }
        /// <summary>
        /// Written only in the catch blocks, so a successful run leaves any earlier text in place.
        /// </summary>
        public string errorMessage;
        public FactorCheckManager factorCheckManager { get; set; }

        public void RunFactorCheck(string configFile, bool runSilent = false)
        {
            try
            {
                factorCheckManager = new FactorCheckManager();
                factorCheckManager.Init();
                factorCheckManager.ConfigFileName = configFile;
                var factors = new List<Factor.FactorType>()
                {
                    Factor.FactorType.Bluetooth,
                    Factor.FactorType.BluetoothLowEnergy,
                    Factor.FactorType.AMTLocation,
                    Factor.FactorType.SecureFP,
                    Factor.FactorType.ProtectedPIN,
                    Factor.FactorType.Face,
                    Factor.FactorType.PhysicalSmartcard
                };
                ExitCode = factorCheckManager.PerformFactorCheck(factors, runSilent);
                
            }
            catch (AuthenticateCheckException endExp)
            {
                ExitCode = FactorCheckFlags.AllFail;
                errorMessage = FactorOutputManager.INDENT + "Fatal Error: " + endExp.Message;
            }
            catch (Exception exp)
            {
                ExitCode = FactorCheckFlags.AllFail;
                errorMessage = FactorOutputManager.INDENT + "Fatal Error: " + exp.Message;
            }
        }
    }
}

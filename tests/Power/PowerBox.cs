using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using APSCommon.Drivers;
using ConfigCore.DataStructure.DevicesData;
using Power;
using PetsPowerDataStructure;
using PowerDataStructure;
using Xunit;

namespace Tests.Power
{
    /// <summary>
    /// A power box of its own for one test (the APS_Software stand-in keeps its state in the file
    /// named by APS_STATE), and the provider configured for it as the program does.
    /// </summary>
    internal sealed class PowerBox : IDisposable
    {
        private readonly string _stateFile = Path.GetTempFileName();

        public PowerBox(string state = "")
        {
            File.WriteAllText(_stateFile, state);
            Environment.SetEnvironmentVariable("APS_STATE", _stateFile);
        }

        public string State => File.ReadAllText(_stateFile);

        public static void Configure(PowerProviderType type)
        {
            APSDriverFactory.RegisterDriver(typeof(global::Power.GuiPowerProvider.GuiPowerProvider));
            PetsPowerProvider.UpdateAndConfigPowerProvider(new ApsDevice { ProviderType = type }, false);
        }

        /// <summary>
        /// The box's buttons return before the box is done, so its state is read again until it
        /// shows the expected one, as the program's polling steps do.
        /// </summary>
        public static SystemState PollSystemState(SystemState expected)
        {
            var watch = Stopwatch.StartNew();
            SystemState state;
            do
            {
                Thread.Sleep(200);
                global::Power.ApsPowerProvider.ApsPowerProvider.UpdateSystemSignals();
                state = PetsPowerProvider.CurrentProvider.GetSystemState();
            }
            while (state != expected && watch.Elapsed < TimeSpan.FromSeconds(20));
            return state;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("APS_STATE", null);
            File.Delete(_stateFile);
        }
    }

    [CollectionDefinition("PowerProvider", DisableParallelization = true)]
    public class PowerProviderCollection
    {
    }
}

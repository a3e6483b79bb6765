// Stand-in for the AMT High Level API (HLAPI): power actions are the device's
// RequestPowerStateChange with the same power state numbers; a refused change throws. The OS power
// state is the device's power state (2 on, 4 sleep, 7 hibernate, 8 off).
using HLAPI.Device;
using Intel.Manageability.Exceptions;

namespace Intel.Manageability.Power
{
    internal class PowerAdmin : IPower
    {
        private readonly AmtDevice _device;

        public PowerAdmin(AmtDevice device)
        {
            _device = device;
        }

        private void Change(int powerState, string action)
        {
            string result;
            lock (_device.Sync)
                result = _device.RequestPowerStateChange(powerState.ToString());
            if (result != "0")
                throw new ManageabilityException(action + " failed: the platform is in power state " + _device.PowerState + " (return value " + result + ")");
        }

        public void Powerup() => Change(2, "Power up");
        public void PowerDown() => Change(8, "Power down");
        public void PowerCycle() => Change(5, "Power cycle");
        public void Reset() => Change(10, "Reset");
        public void Sleep() => Change(4, "Sleep");
        public void Hibernate() => Change(7, "Hibernate");
        public void GracefulShutDown() => Change(12, "Graceful shutdown");
        public void GracefulReset() => Change(14, "Graceful reset");

        public OSPowerState CurrentOSPowerState
        {
            get
            {
                switch (_device.PowerState)
                {
                    case AmtDevice.On: return new OSPowerState(PowerState.On, PowerSavingState.FullPower);
                    case AmtDevice.Sleep: return new OSPowerState(PowerState.Sleep, PowerSavingState.Sleep);
                    case AmtDevice.Hibernate: return new OSPowerState(PowerState.Hibernate, PowerSavingState.Hibernate);
                    case AmtDevice.Off: return new OSPowerState(PowerState.Off, PowerSavingState.Off);
                    default: return new OSPowerState(PowerState.Unknown, PowerSavingState.Unknown);
                }
            }
        }
    }
}

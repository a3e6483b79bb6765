// Stand-in for the Intel AMT firmware: the platform's power state (CIM_AssociatedPowerManagementService
// PowerState: 2 on, 4 sleep, 7 hibernate, 8 off) and what a boot does to the one-time boot settings.
namespace HLAPI.Device
{
    internal partial class AmtDevice
    {
        private const string PowerClass = "CIM_AssociatedPowerManagementService";
        public const string On = "2", Sleep = "4", Hibernate = "7", Off = "8";

        public string PowerState => Get(PowerClass, "PowerState") ?? On;

        /// <summary>
        /// Changes the power state as asked (the numbers of the PowerAction/PowerState enums); the
        /// actions that start the host boot it.
        /// </summary>
        public string RequestPowerStateChange(string powerState)
        {
            switch (powerState)
            {
                case "2":
                    if (PowerState == On)
                        return "2";
                    Boot();
                    return Success;
                case "4":
                case "7":
                case "8":
                case "12":
                    if (PowerState == Off)
                        return "2";
                    Set(PowerClass, "PowerState", powerState == "12" ? Off : powerState);
                    return Success;
                case "5":
                case "10":
                case "14":
                case "17":
                    if (powerState != "5" && powerState != "17" && PowerState == Off)
                        return "2";
                    Boot();
                    return Success;
                case "11":
                    return PowerState == On ? Success : "2";
                default:
                    return InvalidParameter;
            }
        }

        /// <summary>
        /// The host starts: it is on, and the one-time boot settings are used up.
        /// </summary>
        public void Boot()
        {
            lock (Sync)
            {
                Set(PowerClass, "PowerState", On);
                OnBoot();
            }
        }

        partial void OnBoot();
    }
}

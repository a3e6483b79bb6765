using System.Collections;
using APSCommon.General;
using APSCommonUtils.Interfaces;
using PowerDataStructure;

namespace APSCommon.Drivers
{
    /// <summary>
    /// A power provider: presses the platform's buttons, switches its power source and USB key,
    /// and reports the system, ME and deep-sleep states.
    /// </summary>
    public interface IAPSDriver : IDeviceComponent
    {
        void ConfigureAPS(APSConfiguration configuration);
        void SetPowerSource(PowerSource source);
        PowerSource GetPowerSource();
        SystemState GetSystemState();
        bool IsSystemInState(SystemState state);
        MeState GetMeState();
        DeepSleepState GetDeepSleepState();
        BitArray GetPlatformSignals();
        void ShortPowerButton();
        void ShortResetButton();
        void PowerButton(int seconds);
        void UnconditionalPowerDown();
        void ClearCmos();
        void ConnectConnector(APSConnector connector);
        void DisconnectConnector(APSConnector connector);
        bool IsConnectorSet(APSConnector apsConnector);
        UsbSwitchOut GetActiveUsbSwitchOut();
        void SetActiveUsbSwitchOut(UsbSwitchOut usbSwitchOut);
        IKbeDriver GetKbeDriver();
    }
}

/*
 * Picks the IUsbManager on every read of Me: APSUsbManager when the power provider is an
 * APS3Driver and auto switch is enabled, otherwise ManualUsbManager, replacing the stored instance
 * each time.
 */
using APSCommon.Drivers;
using Power;
using Utils;
using Utils.Configuration;

namespace UsbManager
{
    public static class UsbManagerProvider
    {
        static IUsbManager _USBManager;
        public static IUsbManager Me
        {
            get
            {
                if ((PetsPowerProvider.CurrentProvider is APS3Driver) && (AppConfig.EnableAps3UsbAutoSwitch) )
                {
                    _USBManager = new APSUsbManager();
                }

                else
                {
                    _USBManager = new ManualUsbManager();
                }

                return _USBManager;
            }
        }
    }
}

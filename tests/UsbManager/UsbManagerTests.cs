using System;
using ConfigMe.DataStructure.Entiteis;
using PetsPowerDataStructure;
using Tests.Power;
using UsbManager;
using Utils;
using Xunit;

namespace Tests.UsbManagerArea
{
    /// <summary>
    /// Moving the USB key between the console (MC) and the SUT: by the operator with the manual
    /// provider, by the APS3 box's USB switch otherwise.
    /// </summary>
    [Collection("PowerProvider")]
    public class UsbManagerTests
    {
        [Fact]
        public void ManualProviderAsksTheOperatorToMoveTheKey()
        {
            string asked = null;
            Func<object, UserDialogEventArgs, DialogResponse> answer = (s, e) => { asked = e.StrMsg; return DialogResponse.OK; };
            UserDialogManager.Me.UserDialogEvent += answer;
            try
            {
                using (new PowerBox())
                {
                    // The APS3 box moves the key with its USB switch (found through WMI disk events,
                    // which Mono lacks); the manual provider leaves it to the operator.
                    PowerBox.Configure(PowerProviderType.APS3);
                    Assert.IsType<APSUsbManager>(UsbManagerProvider.Me);
                    PowerBox.Configure(PowerProviderType.GUIPowerProvider);
                    IUsbManager manager = UsbManagerProvider.Me;
                    Assert.Equal("ManualUsbManager", manager.GetType().Name);

                    manager.SwitchUsbKey(Machine.SUT);
                    Assert.StartsWith("Please unplug the USB key from the MC machine, plug it into the SUT", asked);
                    manager.DisconnectUsbKey(Machine.SUT);
                    Assert.StartsWith("Please disconnect the USB key from the SUT machine", asked);
                    Assert.Throws<NotSupportedException>(() => manager.IdentifyUSBAndAPSCables(new MeEntity()));
                }
            }
            finally
            {
                UserDialogManager.Me.UserDialogEvent -= answer;
            }
        }
    }
}

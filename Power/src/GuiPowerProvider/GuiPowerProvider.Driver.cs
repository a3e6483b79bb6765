using System.Collections;
using APSCommon.Drivers;

namespace Power.GuiPowerProvider
{
    /// <summary>
    /// The driver members of the manual provider that its static half does not give: it has no
    /// signal lines and no keyboard emulator.
    /// </summary>
    public partial class GuiPowerProvider
    {
        BitArray IAPSDriver.GetPlatformSignals()
        {
            return new BitArray(new[] { (int)GetPlatformSignals() });
        }

        IKbeDriver IAPSDriver.GetKbeDriver()
        {
            return null;
        }
    }
}

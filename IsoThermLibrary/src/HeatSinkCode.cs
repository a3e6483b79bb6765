/*
 * Names eight heat-sink settings, valued 0 through 7 in declaration order.
 */
namespace IsoThermLibrary
{
    public enum HeatSinkCode
    {
        PowerFollowEnable,
        RTDAlphaFactor,
        FanControl,
        PWMDisable,
        PIDSelectCodeLCB,
        PIDSelectCodeMCB,
        TemperatureSense,
        PowerFollowingParam
    }
}

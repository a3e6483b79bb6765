namespace PIPower
{
    /// <summary>
    /// The power transition RCOPowerTransition asks the AMT for by remote control.
    /// </summary>
    public enum PowerTransition
    {
        POWER_TRANSITION_S0,
        POWER_TRANSITION_S3,
        POWER_TRANSITION_S5,
        POWER_TRANSITION_G3
    }
}

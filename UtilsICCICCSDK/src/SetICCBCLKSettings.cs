namespace UtilsICC.ICCSDK
{
    /// <summary>
    /// Applies Settings to the BCLK (or its defaults when SetToDefault is set).
    /// </summary>
    public class SetICCBCLKSettings : ICCBaseClass
    {
        public ICCWrapper.ICC_SET_CLOCK_SETTINGSEx Settings;

        public override void RunICCSDKCommand()
        {
            SetResult(ICCWrapper.IccLibSetClockSettingsEx(ref Settings));
        }
    }
}

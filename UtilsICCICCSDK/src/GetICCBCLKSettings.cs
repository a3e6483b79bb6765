namespace UtilsICC.ICCSDK
{
    /// <summary>
    /// Reads the BCLK settings (frequency, spread, allowed range) into Settings.
    /// </summary>
    public class GetICCBCLKSettings : ICCBaseClass
    {
        public ICCWrapper.ICC_GET_CLOCK_SETTINGSEx Settings;

        public override void RunICCSDKCommand()
        {
            SetResult(ICCWrapper.IccLibGetClockSettingsEx(ref Settings));
        }
    }
}

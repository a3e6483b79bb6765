namespace UtilsICC.ICCSDK
{
    /// <summary>
    /// Reads the MPHY table's version fields (CRC, version, product, stepping) into MPHYFields.
    /// </summary>
    public class GetMPHYVersion : ICCBaseClass
    {
        public ICCWrapper.ICC_MPHY_VERSION MPHYFields;

        public override void RunICCSDKCommand()
        {
            SetResult(ICCWrapper.IccLibGetMphyVersion(ref MPHYFields));
        }
    }
}

namespace IsoThermLibrary
{
    /// <summary>
    /// PowerFollowingParam (default --> 0)
    /// 00 = Power Follow = Min  
    /// 01 = Power Follow = Max
    /// 10 = Power Follow = Avarage
    /// </summary>
    public enum ControlMode
    {
        /// <summary>
        /// Values 0, 1 and 2 match the two-bit PowerFollowingParam codes above.
        /// </summary>
        Min,
        Max,
        Avarage
    }
}

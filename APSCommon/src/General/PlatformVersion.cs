namespace APSCommon.General
{
    /// <summary>
    /// Platform generation the APS device is set up for; members run from oldest to newest, so callers compare them with &lt; and &gt;=.
    /// </summary>
    public enum PlatformVersion
    {
        None,
        Unknown,
        AnyVersion,
        WINMin,
        Pets2,
        Pets2_1,
        vPro7,
        Rangeley,
        WIN8,
        BYT,
        BSW,
        WIN10,
        SKL_Plus_Plus,
        APL,
        BXT,
        GLK,
        Gemini,
        WHL_NEW_CPUID,
        CNL,
        Comet_Lake,
        ICL,
        Piketon630,
        ExtremePeak1,
        HamiltonLake,
        WIN11,
        TigerLake,
        TGLU,
        Whitley,
        RKL,
        MTLTgl,
        MTL
    }
}

/*
 * Enumerations naming the checkable driver kinds, the check outcomes with explicit codes, and OS
 * bitness.
 */
namespace SPC.BKC
{
    public enum BKCDriverType
    {
        GFX,
        WLAN,
        LAN,
        CHIPSET,
        ME,
        MEI,
        LMS,
        SOL
    }

    public enum BKCResults
    {
        PASS=0, FAIL=1, WARNING=2
    }

    public enum WinBits
    {
        UNKNOWN,
        win64,
        win32
    }
}

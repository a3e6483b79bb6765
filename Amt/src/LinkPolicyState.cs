/*
 * Link policy states, each given an explicit numeric code so that reordering the members never
 * changes a state's value.
 */
namespace Amt
{
    public enum LinkPolicyState
    {
        DISABLED = 0x03,
        SHUT_DOWN = 0x04,
        OFFLINE = 0x06,
        TEST = 0x07,
        DEFER = 0x08,
        QUIESCE = 0x09,
        REBOOT = 0x0A,
        RESET = 0x0B,
        ENABLED_S0 = 0x8000,
        ENABLED_Sx = 0x8001
    }



}

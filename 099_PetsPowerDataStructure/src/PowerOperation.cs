using System;
namespace PetsPowerDataStructure
{
    /// <summary>
    /// Power transition a test triggers; flags, so a rule may name several. None (0) is any.
    /// </summary>
    [Flags]
    public enum PowerOperation
    {
        None = 0,
        NONE = 1 << 0,
        NOT_SET = 1 << 1,
        HOST_POWER_DOWN = 1 << 2,
        EXECUTABLE = 1 << 3,
        G3_Exit = 1 << 4,
        NetArming = 1 << 5,
        ReconnectAC = 1 << 6,
        RestartMachine = 1 << 7,
        S3_Exit = 1 << 8,
        S4 = 1 << 9,
        SleepingS4 = 1 << 10,
        S5toAC = 1 << 11,
        Sx_ENTRY = 1 << 12,
        Sx_Exit_PWRBTN = 1 << 13,
        Sx_Exit_RTCCPU = 1 << 14,
        Sx_Exit_WOW = 1 << 15
    }
}

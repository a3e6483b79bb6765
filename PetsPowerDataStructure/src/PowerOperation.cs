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
        HOST_POWER_DOWN = 1 << 0,
        EXECUTABLE = 1 << 1,
        G3_Exit = 1 << 2,
        NetArming = 1 << 3,
        ReconnectAC = 1 << 4,
        RestartMachine = 1 << 5,
        S3_Exit = 1 << 6,
        S4 = 1 << 7,
        SleepingS4 = 1 << 8,
        S5toAC = 1 << 9,
        Sx_ENTRY = 1 << 10,
        Sx_Exit_PWRBTN = 1 << 11,
        Sx_Exit_RTCCPU = 1 << 12,
        Sx_Exit_WOW = 1 << 13
    }
}

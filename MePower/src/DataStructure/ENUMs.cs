/*
 * Enumerations of ME connectivity and of the triggers used when predicting expected ME states.
 */
namespace MePower.DataStructure
{
    public enum MeConnectivity
    {
        ON = 0,
        OFF = 1
    }

    public enum MeOperation
    {
        NONE = 0,
        IDLE_TIMEOUT = 1,
        SYSTEM_STATE_CHANGE= 2,
        POWER_POLICY_CHANGE = 3,
        ME_COMMAND = 4
    }
}

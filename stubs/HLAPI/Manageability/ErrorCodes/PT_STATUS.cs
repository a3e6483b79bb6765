// Stand-in for the AMT High Level API (HLAPI): the AMT firmware's status codes.
namespace Intel.Manageability.ErrorCodes
{
    public enum PT_STATUS
    {
        PT_STATUS_SUCCESS = 0,
        PT_STATUS_INTERNAL_ERROR = 1,
        PT_STATUS_NOT_PERMITTED = 16,
        PT_STATUS_INVALID_PARAMETER = 36,
        PT_STATUS_DUPLICATE = 2058
    }
}

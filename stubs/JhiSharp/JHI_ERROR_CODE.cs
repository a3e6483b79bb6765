// Stand-in for the JHI return codes of JhiSharp (Intel DAL host interface): those this stand-in gives.
namespace Intel.Dal
{
    public enum JHI_ERROR_CODE
    {
        JHI_SUCCESS = 0,
        JHI_FILE_NOT_FOUND,
        JHI_APPLET_NOT_INSTALLED,
        JHI_INVALID_SESSION_HANDLE,
        JHI_INVALID_COMMAND
    }
}

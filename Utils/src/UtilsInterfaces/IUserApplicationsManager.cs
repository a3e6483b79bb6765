namespace UtilsInterfaces
{
    /// <summary>
    /// Knows the address of the program's agent running in each user session.
    /// </summary>
    public interface IUserApplicationsManager
    {
        string GetApplicationAddress(int sessionId);
    }
}

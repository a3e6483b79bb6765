namespace Utils
{
    /// <summary>
    /// What a notification tells the running steps and windows.
    /// </summary>
    public enum Notification
    {
        Stop,
        Abort,
        Pause,
        Resume,
        ShowPetsWindow
    }
}

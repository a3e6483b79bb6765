namespace Utils
{
    public enum ServiceStatus
    {
        INVALID,
        RUNNING,
        STOPPED
    }
}

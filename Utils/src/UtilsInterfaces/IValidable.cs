namespace UtilsInterfaces
{
    /// <summary>
    /// A service that answers a call when it is reachable; a dead endpoint throws.
    /// </summary>
    public interface IValidable
    {
        void IsAlive();
    }
}

namespace PIPower
{
    /// <summary>
    /// Time units of the steps' millisecond timeouts and delays.
    /// </summary>
    internal static class Const
    {
        public const int SECOND = 1000;
    }
}

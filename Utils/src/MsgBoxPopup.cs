namespace Utils
{
    /// <summary>
    /// The popup helpers the general test blocks import with "using static"; they call none of
    /// its members, so it holds none.
    /// </summary>
    public static class MsgBoxPopup
    {
    }
}

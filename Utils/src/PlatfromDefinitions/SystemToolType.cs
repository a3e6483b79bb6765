namespace Utils.PlatfromDefinitions
{
    /// <summary>The kinds of platform tools SupportedPlatforms.xml lists (SystemTool.Type).</summary>
    public enum SystemToolType
    {
        FIT
    }
}

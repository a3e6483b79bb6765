namespace Utils.PlatfromDefinitions
{
    /// <summary>
    /// The folder levels a platform's PackageDirectoryFormat may name, separated by the path separator.
    /// </summary>
    public enum PackageDirectoryFormatItems
    {
        SOC,
        PackageDir,
        OS,
        PlatformSku,
        PlatformType,
        NetworkInterface
    }
}

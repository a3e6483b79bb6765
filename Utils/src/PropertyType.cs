namespace Utils
{
    /// <summary>
    /// Kind of a step property shown to the user (DisplayTBPropertyInfo); no kind is named by the callers yet.
    /// </summary>
    public enum PropertyType
    {
    }
}

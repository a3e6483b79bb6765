namespace Utils.GlobalParameter
{
    /// <summary>
    /// Type of a global, package or step parameter value.
    /// </summary>
    public enum ParameterValueTypes
    {
        String,
        TimeInMS,
        Object,
        OBJ,
        CustomObject,
        OTHER,
        Void
    }
}

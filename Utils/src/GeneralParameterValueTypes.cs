namespace Utils
{
    /// <summary>
    /// Which value of a general parameter to read: the Android and Grantly values have their own
    /// column, every other kind reads the general value.
    /// </summary>
    public enum GeneralParameterValueTypes
    {
        GeneralValue,
        AndroidValue,
        Grantlyvalue,
        Seconds,
        Time,
        BaseTest,
        S0ix
    }
}

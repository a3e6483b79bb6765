namespace IsoThermLibrary
{
    /// <summary>
    /// TjSensors
    ///00 -- EMC1403
    ///01 -- LM95245
    ///10 -- EMC1043
    ///11 -- reserved
    /// </summary>
    public enum TjSensors : byte
    {
        /// <summary>
        /// Each sensor takes its own bit, giving values 1, 2 and 4.
        /// </summary>
        EMC1403 = 1, // 01
        LM95245, //  10
        EMC1043 = 4 // 100
    }
}

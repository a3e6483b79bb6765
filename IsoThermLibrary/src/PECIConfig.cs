namespace IsoThermLibrary
{
    /// <summary>
    /// Available bits:bit
    ///
    ///    0 -- PECI addres --> 0x30
    ///    1 -- PECI addres --> 0x31
    ///    2 -- HW disable PECI
    ///    3 -- SW disable PECI
    ///    4 -- PECI trigger mode
    ///    5 -- PECI mode --> 00 -- listenrt default 
    ///    6 -- PECI mode --> 01 -- master
    ///    7 -- internal vtt -- vref
    /// </summary>
    public enum PECIConfig
    {
        /// <summary>
        /// Bit positions in the PECI config byte; the mode field spans bits 5 and 6.
        /// </summary>
        PECIAddrLsb,
        PECIAddrMsb,
        HWDisablePECI,
        SWDisablePECI,
        TrigMode,
        PECIModeLsb,
        PECIModeMsb,
        IntVttReg
    }
}

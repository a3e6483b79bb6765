/*
 * Lists read command codes as bytes, numbered from 0, with no names for 26 to 31.
 */
namespace IsoThermLibrary
{
    public enum IsoThermReadCommand: byte
    {
        GetVersion,
        GetTemperatureTc,
        GetTemperatureTj,
        GetCurrent, 
        GetVoltage,
        GetPower, 
        SetTemperature, 
        SlopProcHot, 
        GetSite1TempTc,
        GetSite2TempTc,
        GetSite1TempTj,
        GetSite2TempTj,
        PECIFrequency,
        /// <summary>
        /// The explicit 13 equals the value it would get anyway after PECIFrequency at 12.
        /// </summary>
        AAOffset = 13,
        PECIConfig,
        DiodesTAUStatus,
        HeatSink,
        P,
        I,
        D,
        PWRGain,
        PWRPersistence,
        TcCalibrationOffset,
        TjCalibrationOffset,
        DTSPollingCtrl,
        DTSError,
        /// <summary>
        /// Numbering jumps here from DTSError at 25, so 26 to 31 have no name.
        /// </summary>
        TjSensorType = 32,
        TjSensorConfig,
        TempCalibLsb,
        TempCalibMsb,
        SafetyDelayCount,
        SafetyDelta // 37
    }
}

/*
 * Lists write command codes as bytes, starting at 1, so no write command is 0.
 */
namespace IsoThermLibrary
{
    public enum IsoThermWriteCommand: byte
    {
        DTSPolling = 1,
        Slop,
        ProcHot,
        PECIConfig,
        PECIFrequency,
        SetTemperature,
        DTSControl,
        /// <summary>
        /// Some codes differ from the read enum for the same name, such as AAOffset, which is 14
        /// here but 13 there.
        /// </summary>
        AAOffset = 14,
        ControlMode,
        HeatSink,
        P,
        I,
        D,
        PWRGain,
        PWRPersistence,
        TcCalibrationOffset,
        TjCalibrationOffset,
        DiodesTAUStatus = 28,
        Reset = 30,
        TjSensorConfig = 33,
        TempCalibLsb,
        TempCalibMsb,
        SafetyDelayCount,
        SafetyDelta // 37
    }
}

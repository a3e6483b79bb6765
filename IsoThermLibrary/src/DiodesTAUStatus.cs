/*
 * Names status entries valued 0 to 4, then 6 and 7.
 */
namespace IsoThermLibrary
{
    /// <summary>
    /// DiodesTAUStatus
    /// </summary>
    public enum DiodesTAUStatus
    {
        Diode1,
        Diode2,
        PECIError,
        AutoCal,
        RetModeLsb,
        /// <summary>
        /// No member takes the value 5.
        /// </summary>
        RetModeMsb = 6,
        DiodePECISelect

    }
}

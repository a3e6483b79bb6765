/*
 * Chooses between two sources: Diode is 0 and PECI is 1.
 */
namespace IsoThermLibrary
{
    public enum DiodePECISelect
    {
        Diode = 0,
        PECI
    }
}

/*
 * Names two PECI parameters, Slop (0) and ProcHot (1).
 */
namespace IsoThermLibrary
{
    public enum PECIParameters
    {
        Slop,
        ProcHot
    }
}

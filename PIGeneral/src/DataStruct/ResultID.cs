/*
 * Defines two result identifiers, BlaData and WOLData, as a plain enumeration.
 */
namespace PIGeneral.DataStruct
{
    public enum ResultID
    {
        BlaData,
        WOLData
    }
}

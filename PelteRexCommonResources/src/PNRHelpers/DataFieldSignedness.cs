/*
 * Marks whether a data field holds signed (0) or unsigned (1) values.
 */
namespace PelteRex.CommonResources.PNRHelpers
{
    public enum DataFieldSignedness
    {
        Signed = 0,
        Unsigned = 1
    }
}

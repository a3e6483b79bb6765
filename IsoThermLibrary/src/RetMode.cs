/*
 * Names five result modes, from Max at 0 through AutoAverageMin at 4.
 */
namespace IsoThermLibrary
{
    public enum RetMode
    {
        Max,
        Min,
        Average,
        AutoAverageMax,
        AutoAverageMin
    }

}

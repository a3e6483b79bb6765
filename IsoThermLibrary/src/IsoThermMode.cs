/*
 * Selects between Tcase (0) and Tjunction (1) modes.
 */
namespace IsoThermLibrary
{
    public enum IsoThermMode
    {
        Tcase,
        Tjunction
    }
}

/*
 * Names three PECI roles: Listener 0, Master 1, Translator 2.
 */
namespace IsoThermLibrary
{
    public enum PECIMode
    {
        Listener = 0,
        Master,   
        Translator
    }
}

/*
 * Names four memory space options with explicit values 0 to 3.
 */
namespace tutilities
{
    public enum MemSpaceType
    {
        Target = 0,
        Host = 1,
        None = 2,
        All = 3
    }
}

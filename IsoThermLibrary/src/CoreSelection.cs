/*
 * Lists Core0 through Core3, SA and GT as values 0 to 5.
 */
namespace IsoThermLibrary
{
    public enum CoreSelection
    {
        Core0 = 0,
        Core1,
        Core2,
        Core3,
        SA,
        GT,

        /// <summary>
        /// Max equals 6, one past GT.
        /// </summary>
        Max
    }
}

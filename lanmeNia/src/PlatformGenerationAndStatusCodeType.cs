namespace lanmeNia
{
    /// <summary>
    /// Supported plaform generations (ie All Board, Cougarpoint, Panther Point, WildCatPoint, etc) for
    ///  platform configuration extension definitions.
    /// </summary>
    public enum PlatformGeneration
    {
        /// <summary>
        /// The numeric values are explicit, so code that stores or compares them by number keeps
        /// working if members are added or reordered.
        /// </summary>
        Ibx = 0,        // for all IBX-based platforms (ie DB65, CB1000)
        Cpt = 1,        // for CPT-based platforms and their descendants (ie. S1218EVP)
        Ppt = 2,        // for PPT-based platforms and their descendants
        BayTrail = 3,   // for Bay Trail-M platforms
        Lpt = 4,        // for LincPoint
        Wpt = 5,        // for Wildcat Point
        SKYLAKE = 6     // for Sunrise Point (Skylake) and later
    }

    /// <summary>
    /// The values are fixed at 0 and 1, so a stored severity keeps its meaning.
    /// </summary>
    public enum StatusCodeType
    {
        WARNING = 0,
        ERROR = 1
    }
}    

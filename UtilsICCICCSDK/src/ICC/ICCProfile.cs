namespace UtilsICC.ICC
{
    /// <summary>
    /// One ICC profile on the flash: its name and the profile type it is based on (Standard, Adaptive, ...).
    /// </summary>
    public class ICCProfile
    {
        public string ProfileName { get; set; }

        public string ProfileBase { get; set; }
    }
}

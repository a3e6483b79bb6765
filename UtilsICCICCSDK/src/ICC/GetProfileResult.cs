using System.Collections.Generic;

namespace UtilsICC.ICC
{
    /// <summary>
    /// The ICC profiles as the clock configuration tool reports them; SelectedProfile is the active one, null when
    /// the tool gave none.
    /// </summary>
    public class GetProfileResult
    {
        public List<ICCProfile> AvailableProfiles { get; } = new List<ICCProfile>();

        public ICCProfile SelectedProfile { get; set; }

        public int number_of_icc_profiles { get; set; }

        public int failsafe_boot_profile_index { get; set; }

        public string icc_profile_is_selected_by { get; set; }
    }
}

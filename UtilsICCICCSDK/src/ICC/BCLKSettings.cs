namespace UtilsICC.ICC
{
    /// <summary>
    /// The BCLK PLL settings the clock configuration tool reports; ChangeAllowed is 1 when the PLL may be set.
    /// </summary>
    public class BCLKSettings
    {
        public int ChangeAllowed { get; set; }
    }
}

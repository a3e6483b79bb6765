namespace FactorCheckLibrary.Scanner
{
    /// <summary>
    /// Scanner role for the physical smartcard check, which needs only the host OS facts.
    /// </summary>
    public interface PhysicalSmartcardScannable : Scannable
    {
    }
}

/*
 * Adds no members; only ScannerBase's OS version and UBRRegKey lookups are available.
 */
namespace FactorCheckLibrary.Scanner
{
    public class PhysicalSmartcardScanner : ScannerBase, PhysicalSmartcardScannable
    {
    }
}

// Stand-in for the AMT High Level API (HLAPI): a field-replaceable unit asset that the firmware reports.
namespace Intel.Manageability.HardwareAssets
{
    public class FieldReplaceableUnit
    {
    }
}

// Stand-in for the AMT High Level API (HLAPI): the firmware SKU, the feature bits the AMT reports
// (CIM_SoftwareIdentity "Sku").
namespace HLAPI.GeneralInfo
{
    public class SKU
    {
        public SKU(uint value)
        {
            Value = value;
        }

        public uint Value { get; }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}

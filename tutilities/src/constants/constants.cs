/*
 * Named constants grouped in sealed classes that hold only const fields, read as for example
 * ConstantSizes.INT_NUMBER_OF_BITS without creating an instance.
 */
namespace tutilities.constants
{
    /// <summary>
    /// Bit and byte sizes of byte, int and long; each bit count is eight times the matching byte
    /// count.
    /// </summary>
    public sealed class ConstantSizes
    {
        public const  int BYTE_NUMBER_OF_BITS = 8;
        public const int INT_NUMBER_OF_BITS = 32;
        public const int LONG_NUMBER_OF_BITS = 64;

        public const  int BYTE_NUMBER_OF_BYTES = 1;
        public const int INT_NUMBER_OF_BYTES = 4;
        public const int LONG_NUMBER_OF_BYTES = 8;
    }

    /// <summary>
    /// Each identifier is a four-character const string, so it is inlined into any code that reads
    /// it.
    /// </summary>
    public sealed class DeviceIdName
    {
        public const string GOSHEN_FPGA = "82A1";
        public const string KIDRON_FPGA_1 = "82D3";
        public const string KIDRON_FPGA_2 = "82D4";
        public const string KIDRON_FPGA_3 = "82D5";
        public const string KIDRON_FPGA_4 = "82D6";
        public const string KIDRON_FPGA_5 = "82D7"; 

        public const string BLC_1_SWITCH_PORT0 = "85D6";
        public const string BLC_2_SWITCH_PORT0 = "85DB";
        public const string BLC_3_SWITCH_PORT0 = "85E1";
        public const string BLC_4_SWITCH_PORT0 = "85E6";
        public const string BLC_5_SWITCH_PORT0 = "85EB";

        public const string BLC_BRIDGE_1_8111_PORT0 = "81D3";
        public const string BLC_BRIDGE_2_8111_PORT0 = "81D4";
        public const string BLC_BRIDGE_3_8111_PORT0 = "81D5";
        public const string BLC_BRIDGE_4_8111_PORT0 = "81D6";
        public const string BLC_BRIDGE_5_8111_PORT0 = "81D7";
        
    }
    /// <summary>
    /// String keys whose values repeat their names, numbered 0 to 5.
    /// </summary>
    public sealed class BaseAddresses
    {
        public const string BASE_ADDRESS0 = "BaseAddress0";
        public const string BASE_ADDRESS1 = "BaseAddress1";
        public const string BASE_ADDRESS2 = "BaseAddress2";
        public const string BASE_ADDRESS3 = "BaseAddress3";
        public const string BASE_ADDRESS4 = "BaseAddress4";
        public const string BASE_ADDRESS5 = "BaseAddress5";
    }
}

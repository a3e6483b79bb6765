using System;
using System.Runtime.InteropServices;

namespace lanmeNia
{
    /// <summary>
    /// Message layouts for the firmware's MKHI client (kernel host interface): a 4-byte header
    /// (group, command, response bit, result) followed by the command's data.
    /// </summary>
    public static class MKHIMessages
    {
        public const string MKHI_CLIENT_GUID = "8E6A6715-9ABC-4043-88EF-9E39C6F63E0F";
        public const byte MKHI_FWCAPS_GROUP_ID = 0x03;
        public const byte MKHI_GEN_GROUP_ID = 0xFF;
        public const byte FWCAPS_GET_RULE_CMD = 0x02;
        public const byte GEN_GET_BIOS_BOOT_STATE_CMD = 0x0D;
        public const byte GEN_GLOBAL_RESET_CMD = 0x0B;
        public const uint FW_CAPABILITIES_RULE_ID = 0;
        public const uint FW_FEATURE_STATE_RULE_ID = 0x20;

        /// <summary>
        /// The BIOS boot state that the firmware reports: the BIOS sends END_OF_POST when it
        /// leaves POST, and from then on the state is POST_BOOT.
        /// </summary>
        public enum FWU_BIOS_BOOT_STATE : uint
        {
            PRE_BOOT = 0,
            IN_BOOT = 1,
            POST_BOOT = 2
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MKHI_MESSAGE_HEADER : HeciHostIF.IMessage
        {
            public uint Value;

            public MKHI_MESSAGE_HEADER(byte groupId, byte command) : this()
            {
                Value = groupId | ((uint)command << 8);
            }

            public MKHI_MESSAGE_HEADER(byte[] message, uint startIndex) : this()
            {
                SetMessage(message, startIndex);
            }

            public byte GroupId { get { return (byte)Utility.GetBitField(Value, 0, 8, 32); } }
            public byte Command { get { return (byte)Utility.GetBitField(Value, 8, 7, 32); } }
            public bool IsResponse { get { return Utility.GetBitField(Value, 15, 1, 32) == 1; } }
            public byte Result { get { return (byte)Utility.GetBitField(Value, 24, 8, 32); } }

            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Utility.Copy(message, startIndex, ref Value, 0, sizeof(uint));
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failure to convert message byte array to " + GetType().Name + " HECI message/data type due to the following:\n" + e);
                }
            }

            public byte[] GetMessage()
            {
                byte[] message = new byte[GetMessageLength()];
                Utility.Copy(Value, 0, message, 0, sizeof(uint));
                return message;
            }

            public uint GetMessageLength()
            {
                return sizeof(uint);
            }
        }

        /// <summary>
        /// One firmware capabilities rule: a bit per feature the firmware SKU has.
        /// </summary>
        public class MKHI_SKU
        {
            public uint Value { get; private set; }

            public MKHI_SKU(uint value)
            {
                Value = value;
            }

            /// <summary>Bit 21 (0x15): Dynamic Application Loader.</summary>
            public bool MEDAL { get { return Utility.GetBitField(Value, 21, 1, 32) == 1; } }
        }
    }
}

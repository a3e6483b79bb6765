/*
 * Defines the byte layouts of a request and its reply, exchanged as HECI messages, as structs that
 * implement IMessage. Each struct's SetMessage reads its fields in order from a byte array,
 * starting at a given offset and moving a cursor forward by each field's width. GetMessage writes
 * the same fields, in the same order, into a new array sized by GetMessageLength. Both methods
 * wrap any failure in a lanmeNiaException whose status code depends on the direction of the
 * conversion. The reply embeds a VERSION and passes its 8 bytes to that struct's own SetMessage
 * and GetMessage, then handles a fixed-size BIOS version array.
 */
using static lanmeNia.HeciHostIF;
using System;
using System.Runtime.InteropServices;


namespace lanmeNia
{
    public static class FWUMessages
    {
        public const string FW_UPDATE_CLIENT_GUID = "309DCDE8-CCB1-4062-8F78-600115A34327";
        /// <summary>
        /// The request constructor does not apply this value itself; callers pass it to
        /// ME_GET_FW_UPDATE_INFO_REQUEST(uint).
        /// </summary>
        public const uint ME_GET_FW_UPDATE_INFO_REQUEST_MessageID = 0x8;

        #region ME_GET_FW_UPDATE_INFO_REQUEST

        /// <summary>
        /// Sequential layout with Pack = 1 adds no padding, but serialization goes through
        /// SetMessage and GetMessage, so the wire order is the order of the Copy calls.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ME_GET_FW_UPDATE_INFO_REQUEST : IMessage
        {
            public uint MessageID;

            public ME_GET_FW_UPDATE_INFO_REQUEST(uint messageID)
            {
                MessageID = messageID;
            }

            public ME_GET_FW_UPDATE_INFO_REQUEST(byte[] message)
            {
                // A struct constructor must assign every field before it calls an instance method,
                // so the struct is zeroed first and then filled by SetMessage.
                this = default;
                SetMessage(message, 0);
            }

            public ME_GET_FW_UPDATE_INFO_REQUEST(byte[] message, uint startIndex)
            {
                this = default;
                SetMessage(message, startIndex);
            }

            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    // Reads the 4 bytes at startIndex into MessageID; any exception from an
                    // out-of-range index or a null array is caught below.
                    Utility.Copy(message, startIndex, ref MessageID, 0, 4);
                }
                catch (Exception e)
                {
                    // The inner exception's full text is appended, so callers handle a single
                    // exception type that carries a status code without losing the cause.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failure to convert message byte array to " + GetType().Name + " HECI message/data type due to the following:\n" + e);
                }
            }

            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint start = 0;
                    Utility.Copy(MessageID, 0, message, start, 4);
                    return message;
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failure to convert " + GetType().Name + " HECI message/data type to byte array due to the following:\n" + e);
                }
            }

            public uint GetMessageLength()
            {
                return 4;
            }
        }

        #endregion //ME_GET_FW_UPDATE_INFO_REQUEST

        #region FWU_GET_INFO_MSG_REPLY

        /// <summary>
        /// SetMessage always allocates and reads exactly this many bytes. GetMessage and
        /// GetMessageLength use BiosVersion.Length instead, so an array of another size assigned
        /// directly changes the serialized size.
        /// </summary>
        public const int FWU_GET_INFO_MSG_REPLY_BIOS_VERSION_ARRAY_SIZE = 20;

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VERSION : IMessage
        {
            public ushort Major;
            public ushort Minor;
            public ushort Hotfix;
            public ushort Build;

            public VERSION(byte[] message)
            {
                this = default;
                SetMessage(message, 0);
            }

            public VERSION(byte[] message, uint startIndex)
            {
                this = default;
                SetMessage(message, startIndex);
            }

            /// <summary>
            /// Reads four 2-byte fields at startIndex, +2, +4 and +6; for example, startIndex 8
            /// consumes bytes 8 through 15.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Utility.Copy(message, startIndex, ref Major, 0, 2);
                    startIndex += 2;
                    Utility.Copy(message, startIndex, ref Minor, 0, 2);
                    startIndex += 2;
                    Utility.Copy(message, startIndex, ref Hotfix, 0, 2);
                    startIndex += 2;
                    Utility.Copy(message, startIndex, ref Build, 0, 2);
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failure to convert message byte array to " + GetType().Name + " HECI message/data type due to the following:\n" + e);
                }
            }

            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint start = 0;
                    Utility.Copy(Major, 0, message, start, 2);
                    start += 2;
                    Utility.Copy(Minor, 0, message, start, 2);
                    start += 2;
                    Utility.Copy(Hotfix, 0, message, start, 2);
                    start += 2;
                    Utility.Copy(Build, 0, message, start, 2);
                    return message;
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failure to convert " + GetType().Name + " HECI message/data type to byte array due to the following:\n" + e);
                }
            }

            /// <summary>
            /// Four ushort fields of 2 bytes each.
            /// </summary>
            public uint GetMessageLength()
            {
                return 8;
            }
        }

        /// <summary>
        /// Wire layout: MessageType at bytes 0-3, Status 4-7, MEBxVersion 8-15, FlashOverridePolicy
        /// 16-19, MangeabilityMode 20-23, BiosBootState 24-27, Fields 28-31 and BiosVersion 32-51,
        /// for 52 bytes in total.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct FWU_GET_INFO_MSG_REPLY : IMessage
        {
            public uint MessageType;
            public uint Status;
            public VERSION MEBxVersion;
            public uint FlashOverridePolicy;
            public uint MangeabilityMode;
            public uint BiosBootState;
            public uint Fields;  // bit field: CryptoFuse 1 bit, FlashProtection 1 bit, FwOverrideQualifier 2 bits, MeResetReason 2 bits, FwOverrideCounter 8 bits, Reserved 18 bits.
            /// <summary>
            /// This is a reference, not inline storage, and it is null in a default struct. It must
            /// be set, by SetMessage or directly, before GetMessage or GetMessageLength read its
            /// Length.
            /// </summary>
            public byte[] BiosVersion; // BiosVersion number

            public uint CryptoFuse
            {
                // Each field begins where the previous one ends: 0+1=1, 1+1=2, 2+2=4, 4+2=6,
                // 6+8=14 and 14+18=32, so the six properties cover all 32 bits of Fields. The
                // checked cast throws OverflowException if the extracted value does not fit in a
                // uint.
                get { return checked((uint)Utility.GetBitField(Fields, 0, 1, 32)); }
                set { Utility.SetBitField(ref Fields, value, 0, 1, 32); }
            }

            public uint FlashProtection
            {
                get { return checked((uint)Utility.GetBitField(Fields, 1, 1, 32)); }
                set { Utility.SetBitField(ref Fields, value, 1, 1, 32); }
            }

            public uint FwOverrideQualifier
            {
                get { return checked((uint)Utility.GetBitField(Fields, 2, 2, 32)); }
                set { Utility.SetBitField(ref Fields, value, 2, 2, 32); }
            }

            public uint MeResetReason
            {
                get { return checked((uint)Utility.GetBitField(Fields, 4, 2, 32)); }
                set { Utility.SetBitField(ref Fields, value, 4, 2, 32); }
            }

            public uint FwOverrideCounter
            {
                // Occupies bits 6 through 13; for example, Fields = 0x00000FC0 has those bits set
                // to 0x3F, so the counter reads 63.
                get { return checked((uint)Utility.GetBitField(Fields, 6, 8, 32)); }
                set { Utility.SetBitField(ref Fields, value, 6, 8, 32); }
            }

            public uint Reserved
            {
                get { return checked((uint)Utility.GetBitField(Fields, 14, 18, 32)); }
                set { Utility.SetBitField(ref Fields, value, 14, 18, 32); }
            }

            public FWU_GET_INFO_MSG_REPLY(byte[] message)
            {
                this = default;
                SetMessage(message, 0);
            }

            public FWU_GET_INFO_MSG_REPLY(byte[] message, uint startIndex)
            {
                this = default;
                SetMessage(message, startIndex);
            }

            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Utility.Copy(message, startIndex, ref MessageType, 0, 4);
                    startIndex += 4;
                    Utility.Copy(message, startIndex, ref Status, 0, 4);
                    startIndex += 4;
                    // MEBxVersion is a field, not a property, so SetMessage fills the embedded
                    // struct in place rather than a copy. The cursor then advances by its 8 bytes.
                    MEBxVersion.SetMessage(message, startIndex);
                    startIndex += MEBxVersion.GetMessageLength();
                    Utility.Copy(message, startIndex, ref FlashOverridePolicy, 0, 4);
                    startIndex += 4;
                    Utility.Copy(message, startIndex, ref MangeabilityMode, 0, 4);
                    startIndex += 4;
                    Utility.Copy(message, startIndex, ref BiosBootState, 0, 4);
                    startIndex += 4;
                    Utility.Copy(message, startIndex, ref Fields, 0, 4);
                    startIndex += 4;
                    // A new array replaces any earlier one on every call. Array.Copy throws
                    // ArgumentException when fewer than 20 bytes remain after startIndex, and that
                    // exception is wrapped as an invalid message format.
                    BiosVersion = new byte[FWU_GET_INFO_MSG_REPLY_BIOS_VERSION_ARRAY_SIZE];
                    Array.Copy(message, startIndex, BiosVersion, 0, BiosVersion.Length);
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failure to convert message byte array to " + GetType().Name + " HECI message/data type due to the following:\n" + e);
                }
            }

            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint start = 0;
                    Utility.Copy(MessageType, 0, message, start, 4);
                    start += 4;
                    Utility.Copy(Status, 0, message, start, 4);
                    start += 4;
                    // The nested GetMessage builds its own 8-byte array, which is then copied into
                    // this buffer at the current offset.
                    Array.Copy(MEBxVersion.GetMessage(), 0, message, start, MEBxVersion.GetMessageLength());
                    start += MEBxVersion.GetMessageLength();
                    Utility.Copy(FlashOverridePolicy, 0, message, start, 4);
                    start += 4;
                    Utility.Copy(MangeabilityMode, 0, message, start, 4);
                    start += 4;
                    Utility.Copy(BiosBootState, 0, message, start, 4);
                    start += 4;
                    Utility.Copy(Fields, 0, message, start, 4);
                    start += 4;
                    // The buffer was sized from the same BiosVersion.Length, so this final copy
                    // exactly fills the remaining bytes.
                    Array.Copy(BiosVersion, 0, message, start, BiosVersion.Length);
                    return message;
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failure to convert " + GetType().Name + " HECI message/data type to byte array due to the following:\n" + e);
                }
            }

            public uint GetMessageLength()
            {
                // 24 covers the six uint fields of 4 bytes each; for example, 24 + 8 + 20 gives
                // the 52-byte reply.
                uint total = 24 + MEBxVersion.GetMessageLength() + (uint)BiosVersion.Length;
                return total;
            }
        }
        #endregion //FWU_GET_INFO_MSG_REPLY
    }
}

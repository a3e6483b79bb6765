using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace lanmeNia
{
    /// <summary>
    /// These types are binary message layouts for host-to-firmware requests and responses. Each one
    /// converts to and from a byte array in field order.
    /// </summary>
    public static class AMTHIMessages
    {
        /// <summary>
        /// A client identifier held as GUID text. Keep its characters, including the mixed letter
        /// case, exactly as declared, because the value is stored and passed on as a string rather
        /// than as a parsed Guid.
        /// </summary>
        public const string AMT_DEVICE_CONFIGURATION_CLIENT_GUID = "12F80028-B4B7-4b2d-ACA8-46E0FF65814C";
        /// <summary>
        /// The message code uses this 20 in three places: as the fixed string buffer size in the
        /// code-versions parser, and as the byte count of five 4-byte fields in the TCP/IP and FQDN
        /// length sums. Changing it changes all three layouts at once.
        /// </summary>
        public const uint AMT_FW_VERSION_TYPE_STRING_LENGTH = 20;
        /// <summary>
        /// The BIOS version block in the code-versions response has this many bytes. The parser's
        /// fixed-size read and the BiosVersion setter's length check both use it, so a change here
        /// moves VersionsCount and every version entry that follows the block.
        /// </summary>
        public const uint BIOS_VERSION_ARRAY_LENGTH = 65;
        /// <summary>
        /// Each request ID is a packed COMMAND_FMT word. Split by that struct's bit layout,
        /// 0x04000056 gives Class 0x04, IsResponse 0 and Operation 0x56, so new COMMAND_FMT(0x56,
        /// 0, 0x04).Value equals this constant.
        /// </summary>
        public const uint GET_FQDN_REQUEST_ID = 0x04000056;
        /// <summary>
        /// Same packing as the IDs around it: Class 0x04, the response bit clear and Operation
        /// 0x10.
        /// </summary>
        public const uint CFG_Unprovision_REQUEST_ID = 0x04000010;
        /// <summary>
        /// Class 0x04 with Operation 0x5E and the response bit clear.
        /// </summary>
        public const uint CFG_STOPCONFIGURATION_REQUEST_ID = 0x0400005E;
        /// <summary>
        /// Class 0x04 with Operation 0x2D. It sits next to the enumerate ID, which differs by one
        /// in the Operation field.
        /// </summary>
        public const uint CFG_GETCERTIFICATEHASHENTRY_REQUEST_ID = 0x0400002D;
        /// <summary>
        /// Class 0x04 with Operation 0x2C and the response bit clear.
        /// </summary>
        public const uint CFG_ENUMERATEHASHHANDLES_REQUEST_ID = 0x0400002C;

        /// <summary>
        /// Status codes carried as 4-byte unsigned values in responses. Parsers cast the raw number
        /// straight to this enum, and builders cast it back with (uint), so a code that no member
        /// names still passes through unchanged. Compare against named members instead of assuming
        /// a parsed status is one of them.
        /// </summary>
        public enum AMT_STATUS : uint
        {
            /// <summary>
            /// SUCCESS is the zero value. The certificate-hash and hash-handle parsers test Status
            /// == 0 to decide whether to read anything after the status.
            /// </summary>
            SUCCESS = 0x0,
            INTERNAL_ERROR = 0x1,
            NOT_READY = 0x2,
            INVALID_AMT_MODE = 0x3,
            INVALID_MESSAGE_LENGTH = 0x4,
            TABLE_FINGERPRINT_NOT_AVAILABLE = 0x5,
            INTEGRITY_CHECK_FAILED = 0x6,
            UNSUPPORTED_ISVS_VERSION = 0x7,
            INVALID_REGISTRATION_DATA = 0x9,
            APPLICATION_DOES_NOT_EXIST = 0xA,
            NOT_ENOUGH_STORAGE = 0xB,
            INVALID_NAME = 0xC,
            BLOCK_DOES_NOT_EXIST = 0xD,
            INVALID_BYTE_OFFSET = 0xE,
            INVALID_BYTE_COUNT = 0xF,
            NOT_PERMITTED = 0x10,
            NOT_OWNER = 0x11,
            BLOCK_LOCKED_BY_OTHER = 0x12,
            BLOCK_NOT_LOCKED = 0x13,
            INVALID_GROUP_PERMISSIONS = 0x14,
            GROUP_DOES_NOT_EXIST = 0x15,
            INVALID_MEMBER_COUNT = 0x16,
            MAX_LIMIT_REACHED = 0x17,
            INVALID_AUTH_TYPE = 0x18,
            AUTHENTICATION_FAILED = 0x19,
            INVALID_DHCP_MODE = 0x1A,
            INVALID_IP_ADDRESS = 0x1B,
            INVALID_DOMAIN_NAME = 0x1C,
            UNSUPPORTED_VERSION = 0x1D,
            REQUEST_UNEXPECTED = 0x1E,
            INVALID_TABLE_TYPE = 0x1F,
            INVALID_PROVISIONING_MODE = 0x20,
            UNSUPPORTED_OBJECT = 0x21,
            INVALID_TIME = 0x22,
            INVALID_INDEX = 0x23,
            INVALID_PARAMETER = 0x24,
            INVALID_NETMASK = 0x25,
            FLASH_WRITE_LIMIT_EXCEEDED = 0x26,
            INVALID_IMAGE_LENGTH = 0x27,
            INVALID_IMAGE_SIGNATURE = 0x28,
            PROPOSE_ANOTHER_VERSION = 0x29,
            INVALID_PID_FORMAT = 0x2A,
            INVALID_PPS_FORMAT = 0x2B,
            BIST_COMMAND_BLOCKED = 0x2C,
            CONNECTION_FAILED = 0x2D,
            CONNECTION_TOO_MANY = 0x2E,
            RNG_GENERATION_IN_PROGRESS = 0x2F,
            RNG_NOT_READY = 0x30,
            CERTIFICATE_NOT_READY = 0x31,
            AUDIT_RECORD_NOT_PRESENT = 0x32,
            /// <summary>
            /// The remote-access codes sit at 0x200 and 0x201, well above the low range that ends
            /// at 0x32.
            /// </summary>
            REMOTE_ACCESS_NOT_GRANTED = 0x200,
            REMOTE_ACCESS_HOST_VPN_IS_DISABLED = 0x201,
            /// <summary>
            /// NETWORK_IF_ERROR_BASE is itself a member with value 0x800, so a status of exactly
            /// 0x800 is shown under this name.
            /// </summary>
            NETWORK_IF_ERROR_BASE = 0x800,
            /// <summary>
            /// These network-interface codes are offsets from 0x800. For example, INVALID_HANDLE is
            /// 0x805 and IPV6_INTERFACE_DISABLED is 0x800 + 0x1F4 = 0x9F4.
            /// </summary>
            INVALID_HANDLE = (NETWORK_IF_ERROR_BASE + 5),
            INVALID_PASSWORD = (NETWORK_IF_ERROR_BASE + 6),
            DATA_MISSING = (NETWORK_IF_ERROR_BASE + 9),
            UNSUPPORTED = (NETWORK_IF_ERROR_BASE + 0x12),
            NOT_FOUND = (NETWORK_IF_ERROR_BASE + 0x14),
            NO_ASSOCIATION = (NETWORK_IF_ERROR_BASE + 0x18),
            AUDIT_FAIL = (NETWORK_IF_ERROR_BASE + 0x1B),
            BLOCKING_COMPONENT = (NETWORK_IF_ERROR_BASE + 0x1C),
            DESTINATION_UNREACHABLE = (NETWORK_IF_ERROR_BASE + 0x1D),
            CONTRACTS_UPDATE_NEEDED = (NETWORK_IF_ERROR_BASE + 0x1E),
            IPV6_INTERFACE_DISABLED = (NETWORK_IF_ERROR_BASE + 0x1F4),
            /// <summary>
            /// SDK_DEFINED_ERROR_BASE is 0x1000, above the highest network code, so the network
            /// range and this base do not overlap.
            /// </summary>
            SDK_DEFINED_ERROR_BASE = 0x1000
        }

        /// <summary>
        /// Byte-based, with implicit values counted from MD5 = 0: SHA1 is 1, SHA256 2, SHA384 3,
        /// SHA224 4 and SHA512 5. The numbers come from declaration order, so inserting or
        /// reordering members changes the byte that the certificate-hash response reads and writes.
        /// </summary>
        public enum CERT_HASH_ALGORITHM : byte
        {
            MD5 = 0,
            SHA1,
            SHA256,
            SHA384,
            SHA224,
            SHA512,
        }

        /// <summary>
        /// Int-based two-value flag. The certificate-hash response writes it as a 4-byte unsigned
        /// value and reads it back through a checked int cast, so a number other than 0 or 1 is
        /// kept as an unnamed value rather than turned into AMT_TRUE.
        /// </summary>
        public enum AMT_BOOLEAN
        {
            AMT_FALSE = 0,
            AMT_TRUE = 1
        }

        /// <summary>
        /// Byte-based, with values 0, 1 and 2 from declaration order.
        /// CFG_GET_END_OF_BIOS_STATE_RESPONSE keeps its mode as a plain byte, so matching that byte
        /// to a member is done by numeric value.
        /// </summary>
        public enum CFG_BIOS_MODE : byte
        {
            PRE_BOOT_MODE = 0x00,
            IN_BOOT_MODE,
            POST_BOOT_MODE
        }

        /// <summary>
        /// The enum is uint-based, so CFG_TCPIP_PARAMETERS reads and writes it as 4 bytes through
        /// Marshal.SizeOf. Changing the underlying type would change that size and shift every
        /// TCP/IP field after it.
        /// </summary>
        public enum CFG_DHCP_MODE : uint
        {
            NONE = 0,
            DISABLED = 1,
            ENABLED = 2
        }

        /// <summary>
        /// Int-based, with explicit values 0 to 3. The unprovision request carries it as a 4-byte
        /// field right after the header.
        /// </summary>
        public enum CFG_PROVISIONING_MODE
        {
            NONE = 0,
            ENTERPRISE = 1,
            SMALL_BUSINESS = 2,
            REMOTE_CONNECTIVITY_SERVICE = 3
        }

        /// <summary>
        /// uint-based, with values 0 to 2 set explicitly, so reordering the members does not change
        /// their numbers.
        /// </summary>
        public enum ME_MANAGE_MODE : uint
        {
            NONE = 0,
            AMT = 1,
            ASF = 2
        }

        /// <summary>
        /// Apart from its name, this 32 is the total bit width that COMMAND_FMT passes to
        /// Utility.GetBitField and SetBitField. Changing it changes how the command word is split.
        /// </summary>
        public const uint AMT_CERTIFICATE_NAME_MAX_LENGTH = 32;
        /// <summary>
        /// The size of the certificate hash block. The hash response allocates, reads and counts
        /// this many bytes, and HashAlgorithm and Name follow it, so a change here moves both of
        /// them.
        /// </summary>
        public const uint AMT_CERTIFICATE_HASH_LENGTH = 64;

        public const uint HASH_HANDLES_ENTRIES_MAX_COUNT = 33;

        /// <summary>
        /// A string made of a 2-byte count and the bytes that follow it. The StructLayout attribute
        /// does not drive the byte format: the offsets come from the manual copies in SetMessage
        /// and GetMessage. Because the struct holds an array reference, copying it, for example by
        /// assigning it into another message, shares the same Buffer, and a byte changed through
        /// one copy shows in the other. Length and Buffer are separate fields, and nothing here
        /// keeps them in step.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AMT_UNICODE_STRING : HeciHostIF.IMessage
        {
            public ushort Length;
            public byte[] Buffer;

            /// <summary>
            /// Stores the arguments as given, with no check that length matches buffer.Length. For
            /// example, (3, a 3-byte array) serializes to 5 bytes, and a null buffer serializes to
            /// only the 2-byte length.
            /// </summary>
            public AMT_UNICODE_STRING(ushort length,
                                      byte[] buffer) : this()
            {
                this.Length = length;
                this.Buffer = buffer;
            }

            /// <summary>
            /// Chaining to this() zero-initializes every field, which a struct constructor must do
            /// before it can call an instance method such as SetMessage. It also means Buffer
            /// starts out null, which is what a zero-length parse leaves in place.
            /// </summary>
            public AMT_UNICODE_STRING(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public AMT_UNICODE_STRING(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            /// <summary>
            /// Parses in place, so it updates the struct it is called on. Called on a field such as
            /// Description, it changes that field directly rather than a copy. It reads 2 + Length
            /// bytes and nothing beyond. startIndex is a value parameter, so callers advance their
            /// own offset afterwards by GetMessageLength.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    // The first two bytes are the string's byte count, and the string bytes follow
                    // them. For example, 03 00 'a' 'b' 'c' gives Length 3 and takes 5 bytes in
                    // total.
                    Utility.Copy(message, startIndex, ref this.Length, 0, sizeof(ushort));

                    // When Length is zero, Buffer is not touched, so it keeps its earlier value.
                    // On a freshly constructed struct that value is null.
                    if (Length != 0)
                    {
                        // If the message is too short for Length bytes, Array.Copy throws. If the
                        // start index is above int.MaxValue, the checked (int) cast throws. The
                        // catch below turns both into a format error.
                        checked
                        {
                            Buffer = new byte[Length];
                            Array.Copy(message,
                                        (int)startIndex + sizeof(ushort),
                                        Buffer,
                                        0,
                                        Buffer.Length);
                        }
                    }

                }
                catch (Exception exception)
                {
                    // Any parse failure is rethrown as a library exception. The original exception
                    // text is kept in the message.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Builds 2 + Buffer.Length bytes, with the stored Length first and then Buffer. Unlike
            /// SetMessage it has no try block, so a failure inside Utility.Copy reaches the caller
            /// as thrown, not as a lanmeNiaException.
            /// </summary>
            public byte[] GetMessage()
            {
                byte[] message = new byte[GetMessageLength()];
                Utility.Copy(this.Length, 0, message, 0, sizeof(ushort));

                if (Buffer != null)
                {
                    Array.Copy(this.Buffer,
                                0,
                                message,
                                sizeof(ushort),
                                this.Buffer.Length);
                }

                return message;
            }

            /// <summary>
            /// Callers use this both to size output arrays and to step past the string after
            /// parsing, so it must match what SetMessage consumed. After a parse with a non-zero
            /// Length the two agree at 2 + Length.
            /// </summary>
            public uint GetMessageLength()
            {
                checked
                {
                    // The size comes from the real Buffer length, not from the Length field. If
                    // the two differ, the Length written into the message no longer matches the
                    // bytes that follow it.
                    return sizeof(ushort) + (uint)((Buffer == null) ? 0 : Buffer.Length);
                }
            }
        }

        /// sfwVersion structure contains AMT version parameters
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AMT_FW_VERSION_TYPE : HeciHostIF.IMessage
        {
            /// <summary>
            /// The version record is two AMT_UNICODE_STRING values back to back, Description and
            /// then Version, each with its own 2-byte count, so its size changes with the two
            /// strings.
            /// </summary>
            public AMT_UNICODE_STRING Description;
            public AMT_UNICODE_STRING Version;

            /// <summary>
            /// The two strings are copied in by value, but their Buffer arrays stay shared with the
            /// caller's copies.
            /// </summary>
            public AMT_FW_VERSION_TYPE(AMT_UNICODE_STRING description,
                                       AMT_UNICODE_STRING version) : this()
            {
                this.Description = description;
                this.Version = version;
            }

            /// <summary>
            /// Parsing happens at construction, starting from the zeroed fields that this()
            /// provides.
            /// </summary>
            public AMT_FW_VERSION_TYPE(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public AMT_FW_VERSION_TYPE(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            /// <summary>
            /// For example, if Description has Length 4 at offset 0, it takes bytes 0 to 5 and
            /// Version is read from offset 6.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Description.SetMessage(message, startIndex);
                    // Version starts right after Description's bytes, so Description must be
                    // parsed first.
                    Version.SetMessage(message, startIndex + Description.GetMessageLength());
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Each part's GetMessage builds its own array, which is then copied into place.
            /// Version lands at offset Description.GetMessageLength(). With a 4-byte description
            /// and a 6-byte version, the result is 6 + 8 = 14 bytes.
            /// </summary>
            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    Array.Copy(Description.GetMessage(),
                                0,
                                message,
                                0,
                                Description.GetMessageLength());
                    Array.Copy(Version.GetMessage(),
                                0,
                                message,
                                Description.GetMessageLength(),
                                Version.GetMessageLength());

                    return message;
                }
                catch (Exception exception)
                {
                    // Any serialization failure is rethrown as a library exception. The original
                    // exception text is kept in the message.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// The two prefixed sizes added together. A string whose Buffer is null counts as 2
            /// bytes.
            /// </summary>
            public uint GetMessageLength()
            {
                return Description.GetMessageLength() + Version.GetMessageLength();
            }
        }

        /// <summary>
        /// A 24-byte fixed part followed by a length-prefixed domain name. Offsets: DhcpMode 0,
        /// LocalAddress 4, SubnetMask 8, DefaultGatewayAddress 12, PrimaryDnsAddress 16,
        /// SecondaryDnsAddress 20 and DomainName 24. The addresses are plain 32-bit numbers, and
        /// their byte order in the message is whatever Utility.Copy produces.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CFG_TCPIP_PARAMETERS : HeciHostIF.IMessage
        {
            public CFG_DHCP_MODE DhcpMode;
            public UInt32 LocalAddress;
            public UInt32 SubnetMask;
            public UInt32 DefaultGatewayAddress;
            public UInt32 PrimaryDnsAddress;
            public UInt32 SecondaryDnsAddress;
            public AMT_UNICODE_STRING DomainName;

            /// <summary>
            /// Assigns every field. The domain name arrives as a ready-built AMT_UNICODE_STRING,
            /// and GetMessage writes its Length as stored, so that Length must already describe its
            /// Buffer for a reader to find the string's end.
            /// </summary>
            public CFG_TCPIP_PARAMETERS(CFG_DHCP_MODE dhcpMode,
                                        uint localAddress,
                                        uint subnetMask,
                                        uint defaultGatewayAddress,
                                        uint primaryDnsAddress,
                                        uint secondaryDnsAddress,
                                        AMT_UNICODE_STRING domainName) : this()
            {
                this.DhcpMode = dhcpMode;
                this.LocalAddress = localAddress;
                this.SubnetMask = subnetMask;
                this.DefaultGatewayAddress = defaultGatewayAddress;
                this.PrimaryDnsAddress = primaryDnsAddress;
                this.SecondaryDnsAddress = secondaryDnsAddress;
                this.DomainName = domainName;
            }

            /// <summary>
            /// Parses from offset 0. The (message, startIndex) form is for a parameter block inside
            /// a larger message, as in the TCP/IP response.
            /// </summary>
            public CFG_TCPIP_PARAMETERS(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public CFG_TCPIP_PARAMETERS(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            /// <summary>
            /// Reads field by field and adds each field's size to the local startIndex. Because
            /// startIndex is a value parameter, the caller's offset does not move, and the caller
            /// adds GetMessageLength itself.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    checked
                    {
                        // The enum is read through a ulong temporary and then narrowed back to the
                        // enum. Only the first 4 bytes of the temporary are filled.
                        ulong dhcpMode = (uint)this.DhcpMode;
                        Utility.Copy(message,
                                    startIndex,
                                    ref dhcpMode,
                                    0,
                                    (uint)Marshal.SizeOf(typeof(CFG_DHCP_MODE)));
                        this.DhcpMode = (CFG_DHCP_MODE)(uint)dhcpMode;

                        // Every later field offset depends on this 4-byte advance. Changing the
                        // field order or sizes here means changing GetMessage to match.
                        startIndex += (uint)Marshal.SizeOf(typeof(CFG_DHCP_MODE));

                        // Each address is copied straight into its field through a ref, with no
                        // range or format check on the number.
                        Utility.Copy(message,
                                    startIndex,
                                    ref this.LocalAddress,
                                    0,
                                    sizeof(UInt32));

                        startIndex += sizeof(UInt32);

                        Utility.Copy(message,
                                    startIndex,
                                    ref this.SubnetMask,
                                    0,
                                    sizeof(UInt32));

                        startIndex += sizeof(UInt32);

                        Utility.Copy(message,
                                    startIndex,
                                    ref this.DefaultGatewayAddress,
                                    0,
                                    sizeof(UInt32));

                        startIndex += sizeof(UInt32);

                        Utility.Copy(message,
                                    startIndex,
                                    ref this.PrimaryDnsAddress,
                                    0,
                                    sizeof(UInt32));

                        startIndex += sizeof(UInt32);

                        Utility.Copy(message,
                                    startIndex,
                                    ref this.SecondaryDnsAddress,
                                    0,
                                    sizeof(UInt32));

                        startIndex += sizeof(UInt32);

                        // DomainName is parsed last and in place. With Length 7 it covers bytes 24
                        // to 32 after the start: two count bytes and then seven data bytes.
                        this.DomainName.SetMessage(message, startIndex);
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Mirrors SetMessage's order and sizes, with messageIndex as the running offset. The
            /// array size comes from GetMessageLength, so that sum and the sequence of writes must
            /// describe the same layout, or the final copy runs past the end and throws.
            /// </summary>
            public byte[] GetMessage()
            {
                try
                {
                    checked
                    {
                        byte[] message = new byte[GetMessageLength()];
                        uint messageIndex = 0;

                        // The enum is widened to uint and its 4 bytes are written. A value that no
                        // member names is written unchanged.
                        Utility.Copy((uint)this.DhcpMode,
                                      0,
                                      message,
                                      messageIndex,
                                      (uint)Marshal.SizeOf(typeof(CFG_DHCP_MODE)));

                        messageIndex += (uint)Marshal.SizeOf(typeof(CFG_DHCP_MODE));

                        Utility.Copy(this.LocalAddress,
                                     0,
                                     message,
                                     messageIndex,
                                     sizeof(UInt32));

                        messageIndex += sizeof(UInt32);

                        Utility.Copy(this.SubnetMask,
                                     0,
                                     message,
                                     messageIndex,
                                     sizeof(UInt32));

                        messageIndex += sizeof(UInt32);

                        Utility.Copy(this.DefaultGatewayAddress,
                                     0,
                                     message,
                                     messageIndex,
                                     sizeof(UInt32));

                        messageIndex += sizeof(UInt32);

                        Utility.Copy(this.PrimaryDnsAddress,
                                     0,
                                     message,
                                     messageIndex,
                                     sizeof(UInt32));

                        messageIndex += sizeof(UInt32);

                        Utility.Copy(this.SecondaryDnsAddress,
                                     0,
                                     message,
                                     messageIndex,
                                     sizeof(UInt32));

                        messageIndex += sizeof(UInt32);

                        // The domain name is serialized on its own and copied in at offset 24. A
                        // null DomainName.Buffer contributes only its 2-byte count.
                        Array.Copy(this.DomainName.GetMessage(),
                                    0,
                                    message,
                                    (int)messageIndex,
                                    (int)this.DomainName.GetMessageLength());


                        return message;
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// With a 7-byte domain name the total is 4 + 20 + 9 = 33 bytes.
            /// </summary>
            public uint GetMessageLength()
            {
                checked
                {
                    // For example, 4 + 20 + domain name length. The 20 equals the five 4-byte
                    // address fields.
                    return (uint)Marshal.SizeOf(typeof(CFG_DHCP_MODE)) +
                            AMT_FW_VERSION_TYPE_STRING_LENGTH +
                            DomainName.GetMessageLength();
                }
            }
        }


        /// <summary>
        /// A fixed-size character block with no count prefix. The 46 comes only from SetMessage.
        /// GetMessage and GetMessageLength use whatever length Value has.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CFG_IP_ADDR : HeciHostIF.IMessage
        {
            public char[] Value;

            /// <summary>
            /// The array is stored by reference, and its length decides the serialized size. An
            /// array with other than 46 elements therefore moves whatever follows it in
            /// GET_CONFIG_SERVER_DATA_RESPONSE's output.
            /// </summary>
            public CFG_IP_ADDR(char[] value) : this()
            {
                this.Value = value;
            }

            public CFG_IP_ADDR(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public CFG_IP_ADDR(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            /// <summary>
            /// If the message has fewer than startIndex + 46 bytes, Array.Copy throws and the catch
            /// wraps the exception. Each parse allocates a new array, so any array the caller set
            /// before is replaced.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    checked
                    {
                        // The address is always read as 46 elements, with no length prefix.
                        Value = new char[46];
                        Array.Copy(message, startIndex, Value, 0, Value.Length);
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Writes one byte per element, in Value order, by asking Utility.Copy for one byte of
            /// each char.
            /// </summary>
            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    for (int index = 0; index < this.Value.Length; index++)
                    {
                        Utility.Copy(this.Value[index], 0, message, (uint)index, 1);
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Equals Value.Length. A null Value throws NullReferenceException here, unwrapped when
            /// this is called directly. Called from GetMessage, the same exception is wrapped.
            /// </summary>
            public uint GetMessageLength()
            {
                checked
                {
                    return (uint)Value.Length;
                }
            }
        }

        /// <summary>
        /// Uses the same 2-byte count prefix as AMT_UNICODE_STRING, but the payload is held as
        /// chars that are written out one byte each. For example, Length 3 with 'a', 'b', 'c'
        /// serializes to 5 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct AMT_ANSI_STRING : HeciHostIF.IMessage
        {
            public UInt16 Length;
            public char[] Buffer;

            /// <summary>
            /// Stores length and buffer as given. GetMessage writes this Length but sizes the
            /// payload from buffer, so the two must agree for a reader to find the next field.
            /// </summary>
            public AMT_ANSI_STRING(ushort length,
                                    char[] buffer) : this()
            {
                this.Length = length;
                this.Buffer = buffer;
            }

            public AMT_ANSI_STRING(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public AMT_ANSI_STRING(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            /// <summary>
            /// The payload starts at startIndex + 2. If the message is too short for Length bytes,
            /// Array.Copy throws and the exception is wrapped below.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    // Here a zero Length gives an empty Buffer rather than leaving Buffer
                    // unchanged.
                    Utility.Copy(message, startIndex, ref this.Length, 0, sizeof(ushort));

                    checked
                    {
                        startIndex += sizeof(ushort);
                        Buffer = new char[Length];
                        Array.Copy(message, startIndex, Buffer, 0, Buffer.Length);
                    }

                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Has no try block, so failures reach the caller as thrown. A null Buffer fails
            /// earlier, in GetMessageLength, with NullReferenceException.
            /// </summary>
            public byte[] GetMessage()
            {
                checked
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    // The Length field is written as it stands. The bytes that follow come from
                    // Buffer, one byte per character.
                    Utility.Copy(this.Length, 0, message, messageIndex, sizeof(ushort));
                    messageIndex += sizeof(ushort);

                    // Each char is written as a single byte, so characters above 0xFF cannot be
                    // represented.
                    for (int index = 0; index < this.Buffer.Length; index++)
                    {
                        Utility.Copy(this.Buffer[index], 0, message, messageIndex, 1);
                        messageIndex += 1;
                    }

                    return message;
                }
            }

            /// <summary>
            /// Counted from Buffer.Length, not from Length. A null Buffer throws here.
            /// </summary>
            public uint GetMessageLength()
            {
                checked
                {
                    return sizeof(ushort) + (uint)Buffer.Length;
                }
            }
        }

        /// <summary>
        /// Two single bytes, major at offset 0 and minor at offset 1. They form the first 2 bytes
        /// of PTHI_MESSAGE_HEADER.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PTHI_VERSION : HeciHostIF.IMessage
        {
            public byte MajorNumber;
            public byte MinorNumber;

            public PTHI_VERSION(byte majorNumber,
                                byte minorNumber) : this()
            {
                this.MajorNumber = majorNumber;
                this.MinorNumber = minorNumber;
            }

            public PTHI_VERSION(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public PTHI_VERSION(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            /// <summary>
            /// Reads MajorNumber at startIndex and MinorNumber at startIndex + 1, with no check on
            /// their values.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    checked
                    {
                        Utility.Copy(message, startIndex, ref this.MajorNumber, 0, sizeof(byte));
                        Utility.Copy(message, startIndex + sizeof(byte), ref this.MinorNumber, 0, sizeof(byte));
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    Utility.Copy(this.MajorNumber, 0, message, 0, sizeof(byte));
                    Utility.Copy(this.MinorNumber, 0, message, sizeof(byte), sizeof(byte));

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Fixed at 2 whatever the contents, which lets the header compute its offsets without
            /// inspecting the version bytes.
            /// </summary>
            public uint GetMessageLength()
            {
                return sizeof(byte) + sizeof(byte);
            }
        }

        /// <summary>
        /// One 32-bit command word with three packed views. Operation, IsResponse and Class read
        /// and write bit ranges of Value through Utility.GetBitField and SetBitField, and Value
        /// alone is what goes into the message. Worked example: Operation 0x56, IsResponse 0 and
        /// Class 0x04 pack to 0x04000056. Setting IsResponse to 1 adds bit 23, which is 0x00800000,
        /// and gives 0x04800056.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct COMMAND_FMT : HeciHostIF.IMessage
        {
            public UInt32 Value;

            /// <summary>
            /// This constructor sets the only field itself, so it does not need to chain to this().
            /// </summary>
            public COMMAND_FMT(uint value)
            {
                this.Value = value;
            }

            /// <summary>
            /// Starts from Value 0 through this(), then sets the three bit ranges through the
            /// properties, so Value is built only from those three ranges.
            /// </summary>
            public COMMAND_FMT(uint operation,
                                uint isResponse,
                                uint _class) : this()
            {
                this.Operation = operation;
                this.IsResponse = isResponse;
                this.Class = _class;
            }

            public COMMAND_FMT(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public COMMAND_FMT(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            /// <summary>
            /// A 23-bit field, so the largest number it can hold is 0x7FFFFF.
            /// </summary>
            public uint Operation
            {
                get
                {
                    checked
                    {
                        // Operation is bits 0 to 22, IsResponse is bit 23 and Class is bits 24 to
                        // 31. Together they fill all 32 bits of Value. The constant passed as the
                        // last argument equals 32.
                        return (uint)Utility.GetBitField(Value, 0, 23, AMT_CERTIFICATE_NAME_MAX_LENGTH);
                    }
                }
                set
                {
                    Utility.SetBitField(ref this.Value, value, 0, 23, AMT_CERTIFICATE_NAME_MAX_LENGTH);
                }
            }
            /// <summary>
            /// A 1-bit field at bit 23, so it holds 0 or 1. As part of Value it is worth
            /// 0x00800000.
            /// </summary>
            public uint IsResponse
            {
                get
                {
                    checked
                    {
                        return (uint)Utility.GetBitField(Value, 23, 1, AMT_CERTIFICATE_NAME_MAX_LENGTH);
                    }
                }
                set
                {
                    Utility.SetBitField(ref this.Value, value, 23, 1, AMT_CERTIFICATE_NAME_MAX_LENGTH);
                }
            }
            /// <summary>
            /// An 8-bit field in the top byte. For example, Class 0x04 contributes 0x04000000 to
            /// Value.
            /// </summary>
            public uint Class
            {
                get
                {
                    checked
                    {
                        return (uint)Utility.GetBitField(Value, 24, 8, AMT_CERTIFICATE_NAME_MAX_LENGTH);
                    }
                }
                set
                {
                    Utility.SetBitField(ref this.Value, value, 24, 8, AMT_CERTIFICATE_NAME_MAX_LENGTH);
                }
            }

            /// <summary>
            /// Copies 4 bytes from startIndex straight into Value. The three views are computed
            /// from Value on each access, so no other field needs updating.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Utility.Copy(message, startIndex, ref this.Value, 0, sizeof(uint));
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    Utility.Copy(this.Value, 0, message, 0, sizeof(uint));

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Fixed at 4, which puts the header's Length field at offset 8.
            /// </summary>
            public uint GetMessageLength()
            {
                return sizeof(uint);
            }
        }


        /// <summary>
        /// The 12-byte prefix of the request and response structs that follow: Version at 0,
        /// Reserved at 2, Command at 4 and Length at 8. Length is written exactly as stored. The
        /// structs that embed the header do not recompute it from their body size, so whoever
        /// builds a request sets it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PTHI_MESSAGE_HEADER : HeciHostIF.IMessage
        {
            public PTHI_VERSION Version;
            public UInt16 Reserved;
            public COMMAND_FMT Command;
            public UInt32 Length;

            /// <summary>
            /// Every part is stored as given. Version and Command are small structs copied by
            /// value, so later changes to the caller's copies do not reach this header.
            /// </summary>
            public PTHI_MESSAGE_HEADER(PTHI_VERSION version,
                                        ushort reserved,
                                        COMMAND_FMT command,
                                        uint length) : this()
            {
                this.Version = version;
                this.Reserved = reserved;
                this.Command = command;
                this.Length = length;
            }

            public PTHI_MESSAGE_HEADER(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public PTHI_MESSAGE_HEADER(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            /// <summary>
            /// Advances by the nested types' GetMessageLength and by sizeof for the plain fields,
            /// so a change to PTHI_VERSION's or COMMAND_FMT's size shifts the header fields after
            /// it.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    checked
                    {
                        Version.SetMessage(message, startIndex);
                        // Version.GetMessageLength is the constant 2, so Reserved is read at
                        // startIndex + 2 and Command at startIndex + 4.
                        startIndex += Version.GetMessageLength();
                        Utility.Copy(message, startIndex, ref this.Reserved, 0, sizeof(ushort));

                        startIndex += sizeof(ushort);
                        Command.SetMessage(message, startIndex);
                        // Command takes 4 bytes, so Length is read from startIndex + 8 and the
                        // header ends at startIndex + 12.
                        startIndex += Command.GetMessageLength();

                        Utility.Copy(message, startIndex, ref this.Length, 0, sizeof(uint));
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Writes the four parts in the same order into a 12-byte array. Reserved is written as
            /// stored rather than forced to zero.
            /// </summary>
            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(this.Version.GetMessage(), 0, message, messageIndex, Version.GetMessageLength());
                    checked
                    {
                        messageIndex += Version.GetMessageLength();
                        Utility.Copy(this.Reserved, 0, message, messageIndex, sizeof(ushort));

                        messageIndex += sizeof(ushort);
                        Array.Copy(this.Command.GetMessage(),
                                    0,
                                    message,
                                    (int)messageIndex,
                                    (int)this.Command.GetMessageLength());

                        messageIndex += this.Command.GetMessageLength();

                        Utility.Copy(this.Length, 0, message, messageIndex, sizeof(uint));
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// The header is always 2 + 2 + 4 + 4 = 12 bytes: version, reserved, command and
            /// length.
            /// </summary>
            public uint GetMessageLength()
            {
                checked
                {
                    return Version.GetMessageLength() +
                            sizeof(ushort) +
                            Command.GetMessageLength() +
                            sizeof(uint);
                }
            }

        }


        /// <summary>
        /// A request with no body. Its bytes are the 12-byte header alone, so GetMessage returns
        /// the header's array and GetMessageLength returns 12.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CFG_REQUEST : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;

            public CFG_REQUEST(PTHI_MESSAGE_HEADER header) : this()
            {
                this.Header = header;
            }

            public CFG_REQUEST(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public CFG_REQUEST(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            public byte[] GetMessage()
            {
                try
                {
                    return this.Header.GetMessage();
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                return Header.GetMessageLength();
            }
        }

        /// <summary>
        /// Header plus a 4-byte status, 16 bytes in total, for a body that holds only a status.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CFG_RESPONSE : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;
            public AMT_STATUS Status;

            public CFG_RESPONSE(PTHI_MESSAGE_HEADER header,
                                AMT_STATUS status) : this()
            {
                this.Header = header;
                this.Status = status;
            }

            public CFG_RESPONSE(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public CFG_RESPONSE(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    // A header failure arrives already wrapped as a lanmeNiaException and is
                    // wrapped again by the catch below, so the final text contains both type
                    // names.
                    Header.SetMessage(message, startIndex);
                    startIndex += Header.GetMessageLength();

                    checked
                    {
                        // Status is 4 bytes and comes right after the 12-byte header.
                        ulong status = 0;
                        Utility.Copy(message, startIndex, ref status, 0, sizeof(uint));
                        this.Status = (AMT_STATUS)(uint)status;
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Writes the header at offset 0 and Status at offset 12. A status number that no
            /// member names is written unchanged.
            /// </summary>
            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(Header.GetMessage(),
                               0,
                               message,
                               messageIndex,
                               Header.GetMessageLength());

                    checked
                    {
                        messageIndex += Header.GetMessageLength();
                        Utility.Copy((uint)Status,
                                     0,
                                     message,
                                     messageIndex,
                                     sizeof(uint));
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                checked
                {
                    return Header.GetMessageLength() + sizeof(uint);
                }
            }

        }

        /// <summary>
        /// Header, a 4-byte status, and then the CFG_TCPIP_PARAMETERS body from offset 16. With a
        /// 7-byte domain name the whole message is 12 + 4 + 33 = 49 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CFG_GET_TCPIP_PARAMETERS_RESPONSE : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;
            public AMT_STATUS Status;
            public CFG_TCPIP_PARAMETERS TcpipParameters;

            public CFG_GET_TCPIP_PARAMETERS_RESPONSE(PTHI_MESSAGE_HEADER header,
                                                     AMT_STATUS status,
                                                     CFG_TCPIP_PARAMETERS tcpipParameters) : this()
            {
                this.Header = header;
                this.Status = status;
                this.TcpipParameters = tcpipParameters;
            }

            public CFG_GET_TCPIP_PARAMETERS_RESPONSE(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public CFG_GET_TCPIP_PARAMETERS_RESPONSE(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            /// <summary>
            /// The TCP/IP body is parsed whatever the status value is, so a message that holds only
            /// a header and a status fails in the body parse and comes back as the wrapped format
            /// error.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                    startIndex += Header.GetMessageLength();

                    checked
                    {
                        ulong status = (uint)this.Status;
                        Utility.Copy(message,
                                      startIndex,
                                      ref status,
                                      0,
                                      (uint)Marshal.SizeOf(typeof(AMT_STATUS)));
                        this.Status = (AMT_STATUS)(uint)status;
                        // The status width comes from Marshal.SizeOf of the uint-based enum, 4
                        // bytes, so the body begins at startIndex + 16.
                        startIndex += (uint)Marshal.SizeOf(typeof(AMT_STATUS));

                        TcpipParameters.SetMessage(message, startIndex);
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(Header.GetMessage(),
                                0,
                                message,
                                messageIndex,
                                Header.GetMessageLength());

                    checked
                    {
                        messageIndex += Header.GetMessageLength();
                        Utility.Copy((uint)this.Status,
                                      0,
                                      message,
                                      messageIndex,
                                      (uint)Marshal.SizeOf(typeof(AMT_STATUS)));
                        messageIndex += (uint)Marshal.SizeOf(typeof(AMT_STATUS));

                        // The body is serialized by CFG_TCPIP_PARAMETERS itself and copied in at
                        // offset 16, so its size comes from its own domain name.
                        Array.Copy(TcpipParameters.GetMessage(),
                                    0,
                                    message,
                                    (int)messageIndex,
                                    (int)this.TcpipParameters.GetMessageLength());
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                checked
                {
                    return Header.GetMessageLength() +
                            (uint)Marshal.SizeOf(typeof(AMT_STATUS)) +
                            TcpipParameters.GetMessageLength();
                }
            }
        }

        /// <summary>
        /// Header, status, a 65-byte BIOS version block, a 4-byte entry count and that many version
        /// entries. BiosVersion and Versions wrap private fields so that assignments through them
        /// are length-checked: BiosVersion must hold 65 bytes and Versions must hold VersionsCount
        /// entries.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CFG_GET_CODE_VERSIONS_RESPONSE : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;
            public AMT_STATUS Status;
            /// <summary>
            /// Null on a default instance. GetMessage and GetMessageLength read its length, so it
            /// must be set before serializing.
            /// </summary>
            private byte[] biosVersion;
            public UInt32 VersionsCount;
            /// <summary>
            /// Null on a default instance. GetMessageLength adds up its entries, so it must be set
            /// before serializing, either by SetMessage or through Versions.
            /// </summary>
            private AMT_FW_VERSION_TYPE[] versions;

            public CFG_GET_CODE_VERSIONS_RESPONSE(PTHI_MESSAGE_HEADER header,
                                                    AMT_STATUS status,
                                                    byte[] biosVersion,
                                                    uint versionsCount,
                                                    AMT_FW_VERSION_TYPE[] versions) : this()
            {
                // The order matters here. VersionsCount must be assigned before Versions, because
                // the Versions setter checks the array length against VersionsCount.
                this.Header = header;
                this.Status = status;
                this.BiosVersion = biosVersion;
                this.VersionsCount = versionsCount;
                this.Versions = versions;
            }

            public CFG_GET_CODE_VERSIONS_RESPONSE(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public CFG_GET_CODE_VERSIONS_RESPONSE(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            /// <summary>
            /// The getter returns the stored array itself, so changing its bytes changes this
            /// message's content.
            /// </summary>
            public byte[] BiosVersion
            {
                get
                {
                    return this.biosVersion;
                }
                set
                {
                    checked
                    {
                        // A null value also fails this check, because null?.Length is never equal
                        // to 65.
                        if (value?.Length != BIOS_VERSION_ARRAY_LENGTH)	//65
                        {
                            // The exception carries an invalid-parameter status, which differs
                            // from the format and conversion statuses used on the parse and build
                            // paths. When the constructor assigns BiosVersion, the exception
                            // leaves the constructor unwrapped, since the constructor has no
                            // catch.
                            throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_PARAMETER,
                                $"Byte array cannot be assigned to CFG_GET_CODE_VERSIONS_PARAMETERS_RESPONSE.BiosVersion because byte array length of {value?.Length} not equal to {BIOS_VERSION_ARRAY_LENGTH} ");
                        }
                        else
                        {
                            this.biosVersion = value;
                        }
                    }
                }
            }

            /// <summary>
            /// The check compares against VersionsCount as it is at the moment of assignment.
            /// Changing VersionsCount later does not recheck the array already stored.
            /// </summary>
            public AMT_FW_VERSION_TYPE[] Versions
            {
                get
                {
                    return this.versions;
                }
                set
                {
                    checked
                    {
                        // A null array always fails this check, because null?.Length never equals
                        // a count.
                        if (value?.Length != VersionsCount)
                        {
                            throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_PARAMETER,
                                $"AMT_FW_VERSION_TYPE array cannot be assigned to CFG_GET_CODE_VERSIONS_PARAMETERS_RESPONSE.Versions because AMT_FW_VERSION_TYPE array length of {value?.Length} not equal to CFG_GET_CODE_VERSIONS_PARAMETERS_RESPONSE.VersionsCount {VersionsCount}");
                        }
                        else
                        {
                            this.versions = value;
                        }
                    }
                }
            }

            /// <summary>
            /// Offsets after startIndex: status at 12, BIOS block at 16, VersionsCount at 81, first
            /// entry at 85, and each further entry 44 bytes after the one before.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                    startIndex += Header.GetMessageLength();
                    checked
                    {
                        ulong status = (uint)this.Status;
                        Utility.Copy(message,
                                      startIndex,
                                      ref status,
                                      0,
                                      (uint)Marshal.SizeOf(typeof(AMT_STATUS)));
                        this.Status = (AMT_STATUS)(uint)status;
                        startIndex += (uint)Marshal.SizeOf(typeof(AMT_STATUS));

                        // The BIOS version is always read as exactly 65 bytes, with no length
                        // prefix.
                        this.biosVersion = new byte[BIOS_VERSION_ARRAY_LENGTH];	//65
                        Array.Copy(message, startIndex, this.biosVersion, 0, this.biosVersion.Length);
                        startIndex += (uint)this.biosVersion.Length;

                        // VersionsCount is taken straight from the message. If the message is
                        // shorter than 85 + 44 × VersionsCount bytes, parsing fails inside the
                        // loop and is wrapped below.
                        Utility.Copy(message, startIndex, ref this.VersionsCount, 0, sizeof(UInt32));
                        startIndex += sizeof(UInt32);

                        // The array size comes straight from the VersionsCount read off the wire.
                        // The private field is assigned directly, so the Versions setter's length
                        // check is not run here.
                        this.versions = new AMT_FW_VERSION_TYPE[this.VersionsCount];
                        for (int counter = 0; counter < this.versions.Length; counter++)
                        {
                            // Each version entry is parsed as two fixed 20-byte string buffers,
                            // whatever their Length fields say. So every entry takes 2 + 20 + 2 +
                            // 20 = 44 bytes, and three entries take 132 bytes after the count.
                            this.versions[counter].Description = new AMT_UNICODE_STRING(0,
                                                                                         new byte[AMT_FW_VERSION_TYPE_STRING_LENGTH]); //20
                            // Length is read into the entry's own field, but the buffer stays 20
                            // bytes long. A parsed entry's string therefore measures 22 bytes in
                            // GetMessageLength, whatever its Length says.
                            Utility.Copy(message,
                                          startIndex,
                                          ref this.versions[counter].Description.Length,
                                          0,
                                          sizeof(ushort));
                            startIndex += sizeof(ushort);

                            Array.Copy(message,
                                        startIndex,
                                        this.versions[counter].Description.Buffer,
                                        0,
                                        AMT_FW_VERSION_TYPE_STRING_LENGTH);
                            startIndex += (uint)this.versions[counter].Description.Buffer.Length;

                            this.versions[counter].Version = new AMT_UNICODE_STRING(0,
                                                                                    new byte[AMT_FW_VERSION_TYPE_STRING_LENGTH]);
                            Utility.Copy(message,
                                          startIndex,
                                          ref this.versions[counter].Version.Length,
                                          0,
                                          sizeof(ushort));
                            startIndex += sizeof(ushort);

                            Array.Copy(message,
                                        startIndex,
                                        this.versions[counter].Version.Buffer,
                                        0,
                                        AMT_FW_VERSION_TYPE_STRING_LENGTH);
                            startIndex += AMT_FW_VERSION_TYPE_STRING_LENGTH;
                        }
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Each entry is serialized by AMT_FW_VERSION_TYPE.GetMessage, which sizes each string
            /// by its Buffer. Entries that came from SetMessage come out at 44 bytes each, matching
            /// what was consumed. Entries built by hand come out at 4 plus their two buffer
            /// lengths.
            /// </summary>
            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(Header.GetMessage(),
                                0,
                                message,
                                messageIndex,
                                Header.GetMessageLength());
                    checked
                    {
                        messageIndex += Header.GetMessageLength();
                        Utility.Copy((uint)this.Status,
                                      0,
                                      message,
                                      messageIndex,
                                      (uint)Marshal.SizeOf(typeof(AMT_STATUS)));
                        messageIndex += (uint)Marshal.SizeOf(typeof(AMT_STATUS));

                        Array.Copy(this.biosVersion, 0, message, (int)messageIndex, this.biosVersion.Length);
                        messageIndex += (uint)this.biosVersion.Length;

                        // VersionsCount is written as stored, while the loop writes
                        // versions.Length entries. The Versions setter is what keeps those two
                        // equal when the value is built by hand.
                        Utility.Copy(this.VersionsCount,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);

                        for (int counter = 0; counter < this.versions.Length; counter++)
                        {
                            Array.Copy(this.versions[counter].GetMessage(),
                                        0,
                                        message,
                                        (int)messageIndex,
                                        (int)this.versions[counter].GetMessageLength());
                            messageIndex += this.versions[counter].GetMessageLength();
                        }
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                checked
                {
                    // For example, with a 12-byte header the size is 12 + 4 + 65 + 4 = 85, plus
                    // the sum of the version entry sizes.
                    uint messageLength = Header.GetMessageLength() + (uint)Marshal.SizeOf(typeof(AMT_STATUS)) + (uint)this.biosVersion.Length + sizeof(uint);
                    // Adds each entry's own size. Two parsed entries give 85 + 2 × 44 = 173 bytes.
                    for (int counter = 0; counter < this.versions.Length; counter++)
                    {
                        messageLength += this.versions[counter].GetMessageLength();
                    }
                    return messageLength;
                }
            }
        }

        /// <summary>
        /// Header, a 4-byte status and a 1-byte BIOS mode at offset 16, 17 bytes in all. BiosMode
        /// is a raw byte rather than a CFG_BIOS_MODE, so values 0, 1 and 2 match that enum's
        /// members by number.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CFG_GET_END_OF_BIOS_STATE_RESPONSE : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;
            public AMT_STATUS Status;
            public byte BiosMode;

            public CFG_GET_END_OF_BIOS_STATE_RESPONSE(PTHI_MESSAGE_HEADER header,
                                                      AMT_STATUS status,
                                                      byte biosMode) : this()
            {
                this.Header = header;
                this.Status = status;
                this.BiosMode = biosMode;

            }

            public CFG_GET_END_OF_BIOS_STATE_RESPONSE(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public CFG_GET_END_OF_BIOS_STATE_RESPONSE(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    // A null message is rejected here with a clear message. The catch block wraps
                    // it like any other parse failure.
                    if (message == null)
                    {
                        throw new Exception("input message is null");
                    }

                    Header.SetMessage(message, startIndex);
                    startIndex += Header.GetMessageLength();
                    checked
                    {
                        ulong status = (uint)this.Status;
                        Utility.Copy(message,
                                      startIndex,
                                      ref status,
                                      0,
                                      (uint)Marshal.SizeOf(typeof(AMT_STATUS)));
                        this.Status = (AMT_STATUS)(uint)status;
                        startIndex += (uint)Marshal.SizeOf(typeof(AMT_STATUS));
                    }
                    // BiosMode is a single byte right after Status. A message that is too short
                    // throws here, and the catch block wraps that exception.
                    this.BiosMode = message[startIndex];
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// BiosMode goes into the final byte, index 16, by direct indexing rather than through
            /// Utility.Copy.
            /// </summary>
            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(Header.GetMessage(),
                                0,
                                message,
                                messageIndex,
                                Header.GetMessageLength());

                    checked
                    {
                        messageIndex += Header.GetMessageLength();
                        Utility.Copy((uint)this.Status,
                                      0,
                                      message,
                                      messageIndex,
                                      (uint)Marshal.SizeOf(typeof(AMT_STATUS)));

                        messageIndex += (uint)Marshal.SizeOf(typeof(AMT_STATUS));
                        message[messageIndex] = this.BiosMode;
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                checked
                {
                    return Header.GetMessageLength() + (uint)Marshal.SizeOf(typeof(AMT_STATUS)) + sizeof(byte);
                }
            }
        }

        #region HashHandles

        /// <summary>
        /// Header followed by a 4-byte handle, 16 bytes in total. It has no byte-array constructor,
        /// so it is built from a header and a handle. SetMessage still reads the same layout into
        /// an existing value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CFG_GETCERTIFICATEHASH_REQUEST : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;
            public UInt32 Handle;

            public CFG_GETCERTIFICATEHASH_REQUEST(PTHI_MESSAGE_HEADER header,
                                        UInt32 handle) : this()
            {
                this.Header = header;
                this.Handle = handle;

            }

            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(Header.GetMessage(),
                                0,
                                message,
                                messageIndex,
                                Header.GetMessageLength());

                    checked
                    {
                        messageIndex += Header.GetMessageLength();
                        Utility.Copy(this.Handle,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));

                        return message;
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                checked
                {
                    return Header.GetMessageLength() + sizeof(uint);
                }
            }

            /// <summary>
            /// Handle is read at startIndex + 12, right after the header.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                    startIndex += Header.GetMessageLength();
                    checked
                    {
                        Utility.Copy(message,
                              startIndex,
                              ref this.Handle,
                              0,
                              sizeof(uint));
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

        }

        /// <summary>
        /// On success the layout is: status at 12, IsDefault at 16, IsActive at 20, the 64-byte
        /// hash at 24, the algorithm byte at 88 and an AMT_ANSI_STRING name at 89. After a
        /// non-success parse, CertificateHash and Name.Buffer are null, so GetMessage then fails
        /// and reports the wrapped conversion error. Only a byte-array constructor exists, and it
        /// parses from offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CFG_GETCERTIFICATEHASH_RESPONSE : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;
            public AMT_STATUS Status;
            public AMT_BOOLEAN IsDefault;
            public AMT_BOOLEAN IsActive;
            /// <summary>
            /// GetMessageLength counts 64 bytes for the hash whatever its actual length, while
            /// GetMessage copies CertificateHash.Length bytes. A 64-byte array keeps the two
            /// consistent.
            /// </summary>
            public byte[] CertificateHash;
            public CERT_HASH_ALGORITHM HashAlgorithm;
            public AMT_ANSI_STRING Name;

            public CFG_GETCERTIFICATEHASH_RESPONSE(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            /// <summary>
            /// The two flags are widened to uint and written as 4 bytes each. The hash and the name
            /// follow in the same order that SetMessage reads them.
            /// </summary>
            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(Header.GetMessage(),
                                0,
                                message,
                                (int)messageIndex,
                                (int)Header.GetMessageLength());

                    checked
                    {
                        messageIndex += Header.GetMessageLength();
                        Utility.Copy((uint)this.Status,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));

                        messageIndex += sizeof(uint);
                        Utility.Copy((uint)this.IsDefault,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));

                        messageIndex += sizeof(uint);
                        Utility.Copy((uint)this.IsActive,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));

                        messageIndex += sizeof(uint);
                        Array.Copy(this.CertificateHash,
                                    0,
                                    message,
                                    messageIndex,
                                    this.CertificateHash.Length);

                        messageIndex += (uint)this.CertificateHash.Length;
                        // The hash algorithm takes a single byte on the wire, which holds values 0
                        // to 5.
                        Utility.Copy((byte)this.HashAlgorithm,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(byte));

                        messageIndex += sizeof(byte);
                        Array.Copy(this.Name.GetMessage(),
                                    0,
                                    message,
                                    (int)messageIndex,
                                    (int)this.Name.GetMessageLength());
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// With a 5-character name the total is 89 + 7 = 96 bytes.
            /// </summary>
            public uint GetMessageLength()
            {
                checked
                {
                    // For example, 12 + 4 + 4 + 4 + 64 + 1 = 89 bytes, plus the length of the name
                    // string.
                    return Header.GetMessageLength() + sizeof(uint) + sizeof(uint) + sizeof(uint) + AMT_CERTIFICATE_HASH_LENGTH + sizeof(byte) + Name.GetMessageLength();
                }
            }

            /// <summary>
            /// The header and the status are read in every case, and for a non-zero status parsing
            /// stops there. A failure response therefore needs only 16 bytes from startIndex.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                    startIndex += Header.GetMessageLength();
                    checked
                    {
                        ulong status = 0;
                        Utility.Copy(message,
                                              startIndex,
                                              ref status,
                                              0,
                                              sizeof(uint));
                        this.Status = (AMT_STATUS)(uint)status;
                        // The remaining fields are parsed only when Status is SUCCESS. Otherwise
                        // they keep their defaults, and CertificateHash and Name.Buffer stay null.
                        if (this.Status == 0)
                        {
                            startIndex += sizeof(uint);
                            status = 0;
                            Utility.Copy(message,
                                              startIndex,
                                              ref status,
                                              0,
                                              sizeof(uint));
                            // The checked (int) cast throws if the copied value is above
                            // int.MaxValue, and the catch turns that into a format error. The
                            // values 0 and 1 map to the named members.
                            this.IsDefault = (AMT_BOOLEAN)(int)status;

                            startIndex += sizeof(uint);
                            status = 0;
                            Utility.Copy(message,
                                              startIndex,
                                              ref status,
                                              0,
                                              sizeof(uint));
                            this.IsActive = (AMT_BOOLEAN)(int)status;

                            startIndex += sizeof(uint);

                            // The hash is always read as 64 bytes, whichever algorithm is
                            // reported.
                            this.CertificateHash = new byte[AMT_CERTIFICATE_HASH_LENGTH];
                            Array.Copy(message,
                                            startIndex,
                                            this.CertificateHash,
                                            0,
                                            this.CertificateHash.Length);
                            startIndex += (uint)this.CertificateHash.Length;

                            status = 0;
                            Utility.Copy(message,
                                              startIndex,
                                              ref status,
                                              0,
                                              sizeof(byte));
                            // A number above 5 is kept as an unnamed algorithm value rather than
                            // rejected.
                            this.HashAlgorithm = (CERT_HASH_ALGORITHM)(byte)status;

                            startIndex += sizeof(byte);
                            // The name is parsed in place, 89 bytes after startIndex. A Length of
                            // 0 leaves Name.Buffer as an empty char array.
                            this.Name.SetMessage(message, startIndex);
                        }
                    }

                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }
        }

        /// <summary>
        /// Header, status at 12, EntriesCount at 16, and then EntriesCount 4-byte handles from
        /// offset 20. Like the certificate-hash response, it has only a byte-array constructor and
        /// reads past the status only when the status is zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CFG_ENUMERATEHASHHANDLES_RESPONSE : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;
            public AMT_STATUS Status;
            public UInt32 EntriesCount;
            /// <summary>
            /// Null until a successful parse or an assignment. GetMessage and GetMessageLength both
            /// use Handles.Length, so it must be set before serializing.
            /// </summary>
            public uint[] Handles;

            public CFG_ENUMERATEHASHHANDLES_RESPONSE(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            /// <summary>
            /// The count and the handles are written separately: EntriesCount as stored, and then
            /// Handles.Length values. After a successful parse the two agree.
            /// </summary>
            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(Header.GetMessage(),
                                0,
                                message,
                                (int)messageIndex,
                                (int)Header.GetMessageLength());

                    checked
                    {
                        messageIndex += Header.GetMessageLength();
                        Utility.Copy((uint)this.Status,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));

                        messageIndex += sizeof(uint);
                        Utility.Copy(EntriesCount,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));

                        messageIndex += sizeof(uint);

                        for (int counter = 0; counter < this.Handles.Length; counter++)
                        {
                            Utility.Copy(this.Handles[counter],
                                          0,
                                          message,
                                          messageIndex,
                                          sizeof(uint));
                            messageIndex += sizeof(uint);
                        }
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                checked
                {
                    // For example, 3 handles give 12 + 4 + 4 + 12 = 32 bytes.
                    return Header.GetMessageLength() + sizeof(uint) + sizeof(uint) + (sizeof(uint) * (uint)Handles.Length);
                }
            }

            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                    startIndex += Header.GetMessageLength();
                    checked
                    {
                        ulong status = 0;
                        Utility.Copy(message,
                                              startIndex,
                                              ref status,
                                              0,
                                              sizeof(uint));
                        this.Status = (AMT_STATUS)(uint)status;
                        // The count and handles are parsed only when Status is SUCCESS. Otherwise
                        // EntriesCount stays 0 and Handles stays null.
                        if (this.Status == 0)
                        {
                            startIndex += sizeof(uint);
                            Utility.Copy(message,
                                              startIndex,
                                              ref this.EntriesCount,
                                              0,
                                              sizeof(uint));
                            startIndex += sizeof(uint);

                            // The number of handles read comes from EntriesCount on the wire, at 4
                            // bytes per handle.
                            this.Handles = new uint[this.EntriesCount];

                            // Each handle is read into a local, stored, and the offset advances 4
                            // bytes. Three handles occupy bytes 20 to 31 after startIndex.
                            for (int counter = 0; counter < EntriesCount; counter++)
                            {
                                uint handle = 0;
                                Utility.Copy(message,
                                                  startIndex,
                                                  ref handle,
                                                  0,
                                                  sizeof(uint));
                                this.Handles[counter] = handle;
                                startIndex += sizeof(uint);
                            }

                        }
                    }

                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }
        }

        #endregion HashHandles

        /// <summary>
        /// The unprovision request is the header followed by the 4-byte provisioning mode.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CFG_UNPROVISION_REQUEST : HeciHostIF.IMessage
        {
            /// <summary>
            /// Both fields are set by the constructor. There is no byte-array constructor, but
            /// SetMessage reads the same 16-byte layout into an existing value.
            /// </summary>
            public PTHI_MESSAGE_HEADER Header;
            public CFG_PROVISIONING_MODE Mode;

            public CFG_UNPROVISION_REQUEST(PTHI_MESSAGE_HEADER header,
                                            CFG_PROVISIONING_MODE mode) : this()
            {
                this.Header = header;
                this.Mode = mode;
            }

            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[this.GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(this.Header.GetMessage(),
                                0,
                                message,
                                (int)messageIndex,
                                (int)this.Header.GetMessageLength());

                    checked
                    {
                        messageIndex += this.Header.GetMessageLength();
                        // The int-based enum goes through a checked (uint) cast here, so a
                        // negative Mode throws and is wrapped as a conversion error.
                        Utility.Copy((uint)this.Mode,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + this.GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                checked
                {
                    return this.Header.GetMessageLength() +
                            sizeof(uint);
                }
            }

            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    this.Header.SetMessage(message, startIndex);
                    startIndex += this.Header.GetMessageLength();
                    checked
                    {
                        // The checked (int) cast throws for a copied value above int.MaxValue,
                        // which the catch reports as a format error.
                        ulong mode = 0;
                        Utility.Copy(message,
                                      startIndex,
                                      ref mode,
                                      0,
                                      sizeof(uint));
                        // The mode is carried as a 4-byte value and cast directly. Unknown numbers
                        // are kept as they are, not rejected.
                        this.Mode = (CFG_PROVISIONING_MODE)(int)mode;
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + this.GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }
        }

        /// <summary>
        /// Header, status, five 4-byte fields from offset 16, and a length-prefixed name from
        /// offset 36. HostNameLength is a separate field from FQDN.Length, and nothing here ties
        /// the two together. For a 9-character name the message is 36 + 2 + 9 = 47 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct CS_GET_FQDN_RESPONSE : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;
            public AMT_STATUS Status;
            /// <summary>
            /// Built as 1 or 0 by the constructor, but a number read from a message is kept as it
            /// is.
            /// </summary>
            public UInt32 SharedFQDN;
            public UInt32 DDNSUpdateEnabled;
            public UInt32 DDNSPeriodicUpdateInterval;
            public UInt32 DDNSTTL;
            public UInt32 HostNameLength;
            public AMT_UNICODE_STRING FQDN;

            public CS_GET_FQDN_RESPONSE(PTHI_MESSAGE_HEADER header,
                                        AMT_STATUS status,
                                        bool sharedFQDN,
                                        bool ddnsUpdateEnabled,
                                        uint ddnsPeriodicUpdateInterval,
                                        uint ddnsTTL,
                                        uint hostNameLength,
                                        string fqdn) : this()
            {
                this.Header = header;
                this.Status = status;
                // The booleans are stored as 1 or 0 in 4-byte fields.
                this.SharedFQDN = (uint)(sharedFQDN ? 1 : 0);
                this.DDNSUpdateEnabled = (uint)(ddnsUpdateEnabled ? 1 : 0);
                this.DDNSPeriodicUpdateInterval = ddnsPeriodicUpdateInterval;
                this.DDNSTTL = ddnsTTL;
                this.HostNameLength = hostNameLength;
                // The string is ASCII-encoded, one byte per character. The checked cast throws if
                // the encoded string is longer than 65535 bytes.
                byte[] fqdnBuffer = Encoding.ASCII.GetBytes(fqdn);
                // GetBytes on the line above maps characters outside ASCII to '?', and a null fqdn
                // makes it throw ArgumentNullException. This constructor catches neither.
                this.FQDN = new AMT_UNICODE_STRING(checked((ushort)fqdnBuffer.Length), fqdnBuffer);
            }

            public CS_GET_FQDN_RESPONSE(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public CS_GET_FQDN_RESPONSE(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            /// <summary>
            /// The body is read whatever the status value is. FQDN is replaced by a newly built
            /// string rather than parsed in place, so a zero Length leaves Buffer null instead of
            /// keeping any earlier array.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                    startIndex += Header.GetMessageLength();

                    checked
                    {
                        ulong status = (uint)this.Status;
                        Utility.Copy(message,
                                      startIndex,
                                      ref status,
                                      0,
                                      (uint)Marshal.SizeOf(typeof(AMT_STATUS)));
                        this.Status = (AMT_STATUS)(uint)status;
                        startIndex += (uint)Marshal.SizeOf(typeof(AMT_STATUS));

                        Utility.Copy(message,
                                      startIndex,
                                      ref this.SharedFQDN,
                                      0,
                                      sizeof(UInt32));
                        startIndex += sizeof(UInt32);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.DDNSUpdateEnabled,
                                      0,
                                      sizeof(UInt32));
                        startIndex += sizeof(UInt32);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.DDNSPeriodicUpdateInterval,
                                      0,
                                      sizeof(UInt32));
                        startIndex += sizeof(UInt32);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.DDNSTTL,
                                      0,
                                      sizeof(UInt32));
                        startIndex += sizeof(UInt32);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.HostNameLength,
                                      0,
                                      sizeof(UInt32));
                        startIndex += sizeof(UInt32);
                    }

                    // The FQDN begins right after the five 4-byte fields, at offset 12 + 4 + 20 =
                    // 36 from startIndex.
                    this.FQDN = new AMT_UNICODE_STRING(message, startIndex);
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Writes the five numeric fields in declaration order from offset 16, then the name at
            /// 36. The flag fields are written as their stored numbers, so a value other than 0 or
            /// 1 passes through.
            /// </summary>
            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(Header.GetMessage(),
                                0,
                                message,
                                messageIndex,
                                Header.GetMessageLength());

                    checked
                    {
                        messageIndex += Header.GetMessageLength();
                        Utility.Copy((uint)this.Status,
                                      0,
                                      message,
                                      messageIndex,
                                      (uint)Marshal.SizeOf(typeof(AMT_STATUS)));

                        messageIndex += (uint)Marshal.SizeOf(typeof(AMT_STATUS));
                        Utility.Copy(this.SharedFQDN,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));

                        messageIndex += sizeof(uint);
                        Utility.Copy(this.DDNSUpdateEnabled,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));

                        messageIndex += sizeof(uint);
                        Utility.Copy(this.DDNSPeriodicUpdateInterval,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));

                        messageIndex += sizeof(uint);
                        Utility.Copy(this.DDNSTTL,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));

                        messageIndex += sizeof(uint);
                        Utility.Copy(this.HostNameLength,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));

                        messageIndex += sizeof(uint);
                        Array.Copy(this.FQDN.GetMessage(),
                                    0,
                                    message,
                                    (int)messageIndex,
                                    (int)this.FQDN.GetMessageLength());
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// The 20 covers SharedFQDN through HostNameLength, five 4-byte fields.
            /// </summary>
            public uint GetMessageLength()
            {
                checked
                {
                    return Header.GetMessageLength() +
                            (uint)Marshal.SizeOf(typeof(AMT_STATUS)) +
                            AMT_FW_VERSION_TYPE_STRING_LENGTH +
                            FQDN.GetMessageLength();
                }
            }
        }

        /// <summary>
        /// Header followed by a Reserved block sized by the caller. With a 40-byte Reserved the
        /// request is 52 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct GET_LOCAL_SYSTEM_ACCOUNT_REQUEST : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;
            public byte[] Reserved;

            public GET_LOCAL_SYSTEM_ACCOUNT_REQUEST(PTHI_MESSAGE_HEADER header,
                                                    byte[] reserved) : this()
            {
                this.Header = header;
                // The array is stored by reference, and a later SetMessage fills that same array
                // in place.
                this.Reserved = reserved;
            }

            public GET_LOCAL_SYSTEM_ACCOUNT_REQUEST(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public GET_LOCAL_SYSTEM_ACCOUNT_REQUEST(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                    startIndex += Header.GetMessageLength();
                    checked
                    {
                        // Reserved is not allocated here. Its existing length decides how many
                        // bytes are read, so when Reserved is null, parsing fails with the wrapped
                        // exception.
                        Array.Copy(message, startIndex, Reserved, 0, Reserved.Length);
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(Header.GetMessage(),
                                0,
                                message,
                                messageIndex,
                                Header.GetMessageLength());
                    checked
                    {
                        messageIndex += Header.GetMessageLength();
                        // Reserved is copied whole at offset 12, and its bytes are sent as they
                        // are.
                        Array.Copy(Reserved, 0, message, messageIndex, Reserved.Length);
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                checked
                {
                    // The message size depends on the length of the caller-supplied Reserved
                    // array.
                    return Header.GetMessageLength() + (uint)Reserved.Length;
                }
            }
        }

        /// <summary>
        /// Header, status at 12, and then two fixed 33-element blocks, UserName from offset 16 and
        /// Password from offset 49.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct GET_LOCAL_SYSTEM_ACCOUNT_RESPONSE : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;
            public AMT_STATUS Status;
            public char[] UserName;
            public char[] Password;

            public GET_LOCAL_SYSTEM_ACCOUNT_RESPONSE(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            /// <summary>
            /// Both blocks are read whatever the status is, so the message must reach startIndex +
            /// 82 for the parse to succeed.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                    startIndex += Header.GetMessageLength();

                    checked
                    {
                        ulong status = (uint)this.Status;
                        Utility.Copy(message,
                                      startIndex,
                                      ref status,
                                      0,
                                      sizeof(uint));
                        this.Status = (AMT_STATUS)(uint)status;
                        startIndex += sizeof(uint);
                        // The user name and password are each read as a fixed block of 33
                        // elements.
                        this.UserName = new char[33];
                        Array.Copy(message, startIndex, this.UserName, 0, this.UserName.Length);
                        startIndex += (uint)this.UserName.Length;
                        this.Password = new char[33];
                        Array.Copy(message, startIndex, this.Password, 0, this.Password.Length);
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Each char is written as one byte: UserName from offset 16, and Password right after
            /// it at 16 + UserName.Length.
            /// </summary>
            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(Header.GetMessage(),
                                0,
                                message,
                                messageIndex,
                                Header.GetMessageLength());

                    checked
                    {
                        messageIndex += Header.GetMessageLength();
                        Utility.Copy((uint)this.Status,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));

                        messageIndex += sizeof(uint);
                        for (int index = 0; index < this.UserName.Length; index++)
                        {
                            Utility.Copy(this.UserName[index], 0, message, messageIndex + (uint)index, 1);
                        }

                        messageIndex += (uint)this.UserName.Length;
                        for (int index = 0; index < this.Password.Length; index++)
                        {
                            Utility.Copy(this.Password[index], 0, message, messageIndex + (uint)index, 1);
                        }
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                checked
                {
                    return Header.GetMessageLength() +
                            sizeof(uint) +
                            132;
                }
            }
        }

        /// <summary>
        /// A header-only request of 12 bytes, serialized and parsed entirely by
        /// PTHI_MESSAGE_HEADER.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct GET_CONFIG_SERVER_DATA_REQUEST : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;

            public GET_CONFIG_SERVER_DATA_REQUEST(PTHI_MESSAGE_HEADER header) : this()
            {
                this.Header = header;
            }

            public GET_CONFIG_SERVER_DATA_REQUEST(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public GET_CONFIG_SERVER_DATA_REQUEST(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            public byte[] GetMessage()
            {
                try
                {
                    return this.Header.GetMessage();
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                return this.Header.GetMessageLength();
            }
        }

        /// <summary>
        /// Header, status at 12, a 2-byte port at 16, the 46-element address at 18 and a
        /// length-prefixed FQDN at 64. With a 10-character FQDN the message is 64 + 2 + 10 = 76
        /// bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct GET_CONFIG_SERVER_DATA_RESPONSE : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;
            public AMT_STATUS Status;
            public UInt16 ServerPort;
            public CFG_IP_ADDR ServerAddr;
            public AMT_ANSI_STRING FQDN;

            public GET_CONFIG_SERVER_DATA_RESPONSE(PTHI_MESSAGE_HEADER header,
                                                     AMT_STATUS status,
                                                     ushort serverPort,
                                                     CFG_IP_ADDR serverAddr,
                                                     AMT_ANSI_STRING fqdn) : this()
            {
                this.Header = header;
                this.Status = status;
                this.ServerPort = serverPort;
                this.ServerAddr = serverAddr;
                this.FQDN = fqdn;
            }

            public GET_CONFIG_SERVER_DATA_RESPONSE(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public GET_CONFIG_SERVER_DATA_RESPONSE(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            /// <summary>
            /// The nested address and name are parsed in place into this struct's fields, in order,
            /// because each offset depends on the size of the part before it.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                    startIndex += Header.GetMessageLength();

                    checked
                    {
                        ulong status = (uint)this.Status;
                        Utility.Copy(message,
                                      startIndex,
                                      ref status,
                                      0,
                                      sizeof(uint));
                        this.Status = (AMT_STATUS)(uint)status;
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.ServerPort,
                                      0,
                                      sizeof(UInt16));
                        startIndex += sizeof(UInt16);
                        // ServerAddr.SetMessage allocates a new 46-element Value, which replaces
                        // any array set before.
                        this.ServerAddr.SetMessage(message, startIndex);
                        // The offset moves past the address by Value.Length, which is 46, right
                        // after SetMessage has allocated it.
                        startIndex += (uint)this.ServerAddr.Value.Length;
                        this.FQDN.SetMessage(message, startIndex);
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(Header.GetMessage(),
                                0,
                                message,
                                messageIndex,
                                Header.GetMessageLength());

                    checked
                    {
                        messageIndex += Header.GetMessageLength();
                        Utility.Copy((uint)this.Status,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));

                        messageIndex += sizeof(uint);
                        Utility.Copy(this.ServerPort,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(UInt16));

                        messageIndex += sizeof(UInt16);
                        Array.Copy(this.ServerAddr.GetMessage(),
                                    0,
                                    message,
                                    (int)messageIndex,
                                    (int)this.ServerAddr.GetMessageLength());

                        messageIndex += this.ServerAddr.GetMessageLength();
                        // The FQDN bytes come from AMT_ANSI_STRING.GetMessage, which has no try
                        // block of its own. Its failures are caught and wrapped here instead.
                        Array.Copy(this.FQDN.GetMessage(),
                                    0,
                                    message,
                                    (int)messageIndex,
                                    (int)this.FQDN.GetMessageLength());
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Uses ServerAddr.GetMessageLength rather than a fixed 46, so a hand-built address of
            /// another length changes the total.
            /// </summary>
            public uint GetMessageLength()
            {
                checked
                {
                    return Header.GetMessageLength() +
                            sizeof(uint) +
                            (uint)Marshal.SizeOf(typeof(UInt16)) +
                            ServerAddr.GetMessageLength() +
                            FQDN.GetMessageLength();
                }
            }
        }

        /// <summary>
        /// A header-only request of 12 bytes. It has the same shape as
        /// GET_CONFIG_SERVER_DATA_REQUEST, and the two differ only in name here.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct GET_CONTROL_MODE_REQUEST : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;

            public GET_CONTROL_MODE_REQUEST(PTHI_MESSAGE_HEADER header) : this()
            {
                this.Header = header;
            }

            public GET_CONTROL_MODE_REQUEST(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public GET_CONTROL_MODE_REQUEST(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            public byte[] GetMessage()
            {
                try
                {
                    return this.Header.GetMessage();
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                return this.Header.GetMessageLength();
            }
        }

        /// <summary>
        /// Header, status at 12 and a 4-byte ControlMode at 16, 20 bytes in all. ControlMode is
        /// kept as a raw number with no enum.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct GET_CONTROL_MODE_RESPONSE : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;
            public AMT_STATUS Status;
            public UInt32 ControlMode;

            public GET_CONTROL_MODE_RESPONSE(PTHI_MESSAGE_HEADER header,
                                                     AMT_STATUS status,
                                                     uint controlMode) : this()
            {
                this.Header = header;
                this.Status = status;
                this.ControlMode = controlMode;
            }

            public GET_CONTROL_MODE_RESPONSE(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public GET_CONTROL_MODE_RESPONSE(byte[] message, uint startIndex) : this()
            {
                this.SetMessage(message, startIndex);
            }

            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                    startIndex += Header.GetMessageLength();

                    checked
                    {
                        ulong status = (uint)this.Status;
                        Utility.Copy(message,
                                      startIndex,
                                      ref status,
                                      0,
                                      sizeof(uint));
                        this.Status = (AMT_STATUS)(uint)status;
                        startIndex += sizeof(uint);

                        Utility.Copy(message,
                                      startIndex,
                                      ref this.ControlMode,
                                      0,
                                      sizeof(UInt32));
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(Header.GetMessage(),
                                0,
                                message,
                                messageIndex,
                                Header.GetMessageLength());

                    checked
                    {
                        messageIndex += Header.GetMessageLength();
                        Utility.Copy((uint)this.Status,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));

                        messageIndex += sizeof(uint);
                        Utility.Copy(this.ControlMode,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(UInt32));
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                checked
                {
                    return Header.GetMessageLength() +
                            sizeof(uint) +
                            sizeof(UInt32);
                }
            }
        }

        /// <summary>
        /// A header-only request of 12 bytes. There is no (message, startIndex) constructor, so
        /// parsing at an offset goes through SetMessage.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct GET_CONFIGURATION_INFO_REQUEST : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;

            public GET_CONFIGURATION_INFO_REQUEST(PTHI_MESSAGE_HEADER header) : this()
            {
                this.Header = header;
            }

            public GET_CONFIGURATION_INFO_REQUEST(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            public byte[] GetMessage()
            {
                try
                {
                    return this.Header.GetMessage();
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + this.GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                return this.Header.GetMessageLength();
            }

            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    this.Header.SetMessage(message, startIndex);
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + this.GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }
        }

        /// <summary>
        /// Header, status, and 25 consecutive 4-byte fields read and written in declaration order:
        /// ProvisioningMode at 16, ProvisioningState at 20 and so on, up to Reserved at 112. Adding
        /// or moving a field means changing SetMessage, GetMessage and the 25 in GetMessageLength
        /// together.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct GET_CONFIGURATION_INFO_RESPONSE : HeciHostIF.IMessage
        {
            public PTHI_MESSAGE_HEADER Header;
            public AMT_STATUS Status;
            public UInt32 ProvisioningMode;
            public UInt32 ProvisioningState;
            public UInt32 MEBXPasswordChanged;
            public UInt32 NetworkPasswordChanged;
            public UInt32 UnprovisionInProcess;
            public UInt32 TimeSet;
            public UInt32 UUIDSet;
            public UInt32 PSKSet;
            public UInt32 UnconfigurationInProcess;
            public UInt32 RemoteConfigurationEnabled;
            public UInt32 ActiveCertificateHashExists;
            public UInt32 SelfSignedCertificateSet;
            public UInt32 RemainingProvisioningPeriodInHours;
            public UInt32 RequiredProvisionigRetries;
            public UInt32 AttemptedProvisionigRetries;
            public UInt32 TimeUntilNextProvisioningRetry;
            public UInt32 TLSEnabled;
            public UInt32 TLSWorkingInPSKMode;
            public UInt32 TLSWorkingInCertificateHashPKIMode;
            public UInt32 CertificateDateEnforced;
            public UInt32 LocalMutualAuthenticationEnabled;
            public UInt32 RemoteMutualAuthenticationEnabled;
            public UInt32 NonSecureLocalConnectionEnabled;
            public UInt32 NonSecureRemoteConnectionEnabled;
            public UInt32 Reserved;

            public GET_CONFIGURATION_INFO_RESPONSE(byte[] message) : this()
            {
                this.SetMessage(message, 0);
            }

            /// <summary>
            /// The body is read whatever the status value is. The message must hold 116 bytes from
            /// startIndex for the final read of Reserved.
            /// </summary>
            public void SetMessage(byte[] message, uint startIndex)
            {
                try
                {
                    this.Header.SetMessage(message, startIndex);
                    startIndex += this.Header.GetMessageLength();
                    checked
                    {
                        ulong status = 0;
                        Utility.Copy(message,
                                      startIndex,
                                      ref status,
                                      0,
                                      sizeof(uint));
                        this.Status = (AMT_STATUS)(uint)status;
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.ProvisioningMode,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.ProvisioningState,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.MEBXPasswordChanged,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.NetworkPasswordChanged,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.UnprovisionInProcess,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.TimeSet,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.UUIDSet,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.PSKSet,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.UnconfigurationInProcess,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.RemoteConfigurationEnabled,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.ActiveCertificateHashExists,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.SelfSignedCertificateSet,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.RemainingProvisioningPeriodInHours,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.RequiredProvisionigRetries,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.AttemptedProvisionigRetries,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                              startIndex,
                              ref this.TimeUntilNextProvisioningRetry,
                              0,
                              sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.TLSEnabled,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.TLSWorkingInPSKMode,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.TLSWorkingInCertificateHashPKIMode,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.CertificateDateEnforced,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.LocalMutualAuthenticationEnabled,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.RemoteMutualAuthenticationEnabled,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.NonSecureLocalConnectionEnabled,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.NonSecureRemoteConnectionEnabled,
                                      0,
                                      sizeof(uint));
                        startIndex += sizeof(uint);
                        Utility.Copy(message,
                                      startIndex,
                                      ref this.Reserved,
                                      0,
                                      sizeof(uint));
                    }
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT,
                        "Failed to convert message byte array to " + GetType().Name + " HECI message/data type" +
                        " due to the following:\n" + exception);
                }
            }

            /// <summary>
            /// Writes the fields in the same order SetMessage reads them. Each is a raw number, so
            /// a flag other than 0 or 1 passes through unchanged.
            /// </summary>
            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    uint messageIndex = 0;

                    Array.Copy(Header.GetMessage(),
                                0,
                                message,
                                messageIndex,
                                Header.GetMessageLength());

                    checked
                    {
                        messageIndex += Header.GetMessageLength();
                        Utility.Copy((uint)this.Status,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);

                        Utility.Copy(this.ProvisioningMode,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.ProvisioningState,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.MEBXPasswordChanged,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.NetworkPasswordChanged,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.UnprovisionInProcess,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.TimeSet,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.UUIDSet,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.PSKSet,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.UnconfigurationInProcess,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.RemoteConfigurationEnabled,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.ActiveCertificateHashExists,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.SelfSignedCertificateSet,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.RemainingProvisioningPeriodInHours,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.RequiredProvisionigRetries,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.AttemptedProvisionigRetries,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.TimeUntilNextProvisioningRetry,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.TLSEnabled,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.TLSWorkingInPSKMode,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.TLSWorkingInCertificateHashPKIMode,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.CertificateDateEnforced,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.LocalMutualAuthenticationEnabled,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.RemoteMutualAuthenticationEnabled,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.NonSecureLocalConnectionEnabled,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.NonSecureRemoteConnectionEnabled,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                        messageIndex += sizeof(uint);
                        Utility.Copy(this.Reserved,
                                      0,
                                      message,
                                      messageIndex,
                                      sizeof(uint));
                    }

                    return message;
                }
                catch (Exception exception)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED,
                        "Failed to convert " + GetType().Name + " HECI message/data type to byte array" +
                        " due to the following:\n" + exception);
                }
            }

            public uint GetMessageLength()
            {
                checked
                {
                    // For example, 12 + 4 + 25 × 4 = 116 bytes. The 25 covers every field from
                    // ProvisioningMode through Reserved.
                    return Header.GetMessageLength() + (uint)Marshal.SizeOf(typeof(AMT_STATUS)) + (25 * sizeof(uint));
                }
            }
        }
    }
}

/*
 * Defines the ICC command, status, clocking-mode and profile-type codes, plus the message structs
 * that convert a get-profile exchange to and from flat byte arrays for HECI. Each struct
 * implements HeciHostIF.IMessage with three matching members: SetMessage reads fields starting at
 * a given offset, GetMessage writes them into a buffer sized by GetMessageLength, and
 * GetMessageLength reports the byte count. Composite structs call these members on their nested
 * parts and advance a running offset by each part's length, so changing one part's length shifts
 * every later field. Exceptions raised inside these conversions are rethrown as lanmeNiaException
 * with an invalid-format or conversion-failed status.
 */
using System;
using System.Linq;

namespace lanmeNia
{
    /// <summary>
    /// Holds only constants, enums and nested value types, and keeps no state between calls, so
    /// every struct value carries its own data.
    /// </summary>
    public static class ICCClientMessages
    {
        /// <summary>
        /// Equals 0x10, the same number as ICC_GET_PROFILE_COMMAND.
        /// ICC_MESSAGE_HEADER.GetMessageLength also adds it as the byte count of its four 4-byte
        /// fields.
        /// </summary>
        public const uint ICC_GET_PROFILE_CMD_ID = 16;
        /// <summary>
        /// Fixed byte widths of the name and base fields in ICC_PROFILE_DESC. SetMessage allocates
        /// arrays of these sizes and GetMessage copies exactly this many bytes, so together with
        /// the two 4-byte enums each descriptor is 24 + 16 + 4 + 4 = 48 bytes.
        /// </summary>
        public const int IccProfileNameLength = 24;
        public const int IccProfileBaseLength = 16;

        /// <summary>
        /// Sent and received as the 4-byte CommandId of ICC_MESSAGE_HEADER. The numbering has gaps,
        /// and a value parsed from bytes is cast without any check, so CommandId can hold a number
        /// that has no name here.
        /// </summary>
        public enum ICC_COMMAND_ID : int
        {
            ICC_GET_DEBUG_DATA_COMMAND = 0x0,
            ICC_READ_FROM_MPHY_COMMAND = 0xA,
            ICC_GET_PROFILE_COMMAND = 0x10,
            ICC_SET_PROFILE_COMMAND = 0x11,
            ICC_GET_CLOCK_CAPABILITIES_COMMAND = 0x14,
            ICC_GET_MPHY_SETTINGS_COMMAND = 0x18,
            ICC_SET_MPHY_SETTINGS_COMMAND = 0x19,
            ICC_GET_CLOCK_SETTINGS_COMMAND = 0x1A,
            ICC_SET_CLOCK_SETTINGS_COMMAND = 0x1B,
            ICC_SET_FIA_MUX_CONFIG_COMMAND = 0x1E,
            ICC_GET_FIA_MUX_CONFIG_COMMAND = 0x1F,
            ICC_SET_REGISTER_COMMAND = 0x24,
            ICC_GET_REGISTER_COMMAND = 0x25,
            ICC_REVERT_ICC_TO_DEFUALT_COMMAND = 0x26,
            ICC_SET_SOFT_STRAP_COMMAND = 0x27,
            ICC_GET_SOFT_STRAP_COMMAND = 0x28,
        };

        /// <summary>
        /// Carried in the header's Status field. As with the command enum, SetMessage casts
        /// whatever 4-byte number arrives, so unnamed values survive a round trip unchanged.
        /// </summary>
        public enum ICC_STATUS : int
        {
            SUCCESS = 0x0,
            FAILURE = 0x1,
            INCORRECT_API_VERSION = 0x2,
            INVALID_FUNCTION = 0x3,
            INVALID_BUFFER_LENGTH = 0x4,
            INVALID_PARAMS = 0x5,
            FLASH_WEAR_OUT_VIOLATION = 0x6,
            FLASH_CORRUPTION = 0x7,
            PROFILE_NOT_SELECTABLE_BY_BIOS = 0x8,
            TOO_LARGE_PROFILE_INDEX = 0x9,
            NO_SUCH_PROFILE_IN_FLASH = 0xA,
            CMD_NOT_SUPPORTED_AFTER_END_OF_POST = 0xB,
            NO_SUCH_RECORD = 0xC,
            FILE_NOT_FOUND = 0xD,
            INVALID_RECORD_FORMAT = 0xE,
            TOO_LARGE_UOB_RECORD = 0xF,
            CLOCK_NOT_CONFIGURABLE = 0x10,
            REGISTER_IS_LOCKED = 0x11,
            NO_VALID_PRE_UOB = 0x12,
            NO_VALID_PERM_UOB = 0x13,
            NO_DATA_FOR_THIS_CLOCK = 0x14,
            PROFILE_INDEX_IS_CURRENT = 0x15,
            NO_BCLK_ADJUSTMENT_FOUND = 0x16,
            WARM_RESET_RAMP_NOT_SUPPORTED = 0x17,
            UOB_RECORD_IS_ALREADY_INVALID = 0x18,
            NO_PROFILES_EXIST = 0x19,
            AUTH_FAILURE = 0x1A,
            ERROR_READING_FILE = 0x1B,
            RANGE_VIOLATION_FREQ_TOO_HIGH = 0x1C,
            HW_VIOLATION_FREQ_TOO_HIGH = 0x1D,
            PENDING_REVERT_TO_DEFAULT = 0x1E,
            PENDING_SET_PROFILE = 0x1F,
            UNVALID_PROFILE = 0x20,
            UNVALID_OEM_DATA = 0x21,
            ERROR_READING_DYNAMIC_RECORD = 0x22,
            RESERVED35 = 0x23,
            RANGE_VIOLATION_FREQ_TOO_LOW = 0x24,
            HW_VIOLATION_FREQ_TOO_LOW = 0x25,
            GET_REGISTER_NO_SUCH_REG = 0x26,
            RESERVED39 = 0x27,
            RESERVED40 = 0x28,
            RESERVED41 = 0x29,
            RESERVED42 = 0x2A,
            RESERVED43 = 0x2B,
            SSC_MODE_CHANGE_NOT_SUPPORTED = 0x2C,
            RANGE_VIOLATION_SSC_TOO_HIGH = 0x2D,
            RESERVED46 = 0x2E,
            RESERVED47 = 0x2F,
            RESERVED48 = 0x30,
            RESERVED49 = 0x31,
            SURVIVABILITY_SYNC_DISABLED = 0x32,
            WARM_RESET_FREQ_TOO_LOW = 0x33,
            NO_SUCH_TARGET_ID = 0x34,
            NO_SUCH_REGISTER = 0x35,
            INVALIDATE_SUCCESSFUL = 0x36,
            BUFFER_TOO_SMALL = 0x37,
            VALID_UOB_ALREADY_PRESENT = 0x38,
            WAITING_FOR_POWER_CYCLE = 0x39,
            SURVIVABILITY_TABLE_ACCESS_VIOLATION = 0x3A,
            SURVIVABILITY_TABLE_TOO_LARGE = 0x3B,
            NO_SUCH_EID = 0x3C,
            SUCCESS_TRANSLATE_ONLY = 0x3D,
            CMD_NOT_SUPPORTED_BEFORE_DID = 0x40,
            FIA_MUX_CONFIG_SKU_MISMATCH = 0x41,
            FIA_MUX_NO_CONFIG_FOUND = 0x42,
            MAX_BUNDLES_PER_RECORD_REACHED = 0x500,
            PLL_UNSUPPORTED = 0x501,
            DATA_ITEM_UNSUPPORTED = 0x502,
            OEM_PROFILE_CRDR_VIOLATION = 0x503,
            UNSPECIFIED_ERROR = 0xFFFF,
        }

        /// <summary>
        /// Stored as a 4-byte field of ICC_PROFILE_DESC; the numbering jumps from 2 to 0x8.
        /// </summary>
        public enum ICC_PLATFORM_CLOCKING_MODE : int
        {
            INTERNAL = 0,
            HYBRID = 1,
            EXTERNAL = 2,
            INVALID = 0x8,
        }

        /// <summary>
        /// Also a 4-byte field of ICC_PROFILE_DESC. No member has the value 0, so a
        /// zero-initialised descriptor holds a ProfileType that matches no name.
        /// </summary>
        public enum ICC_PROFILE_TYPE : int
        {
            STANDARD = 0x1,
            ADAPTIVE = 0x2,
            OVERCLOCKING = 0x3,
        }

        //Messages
        #region Header

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct ICC_MESSAGE_HEADER : HeciHostIF.IMessage
        {

            /// <summary>
            /// Written and read in declaration order. ApiVersion, CommandId, Status and
            /// BufferLength take 4 bytes each at offsets 0, 4, 8 and 12, and Flags follows at
            /// offset 16.
            /// </summary>
            public UInt32 ApiVersion;
            public ICC_COMMAND_ID CommandId;
            public ICC_STATUS Status;
            public UInt32 BufferLength;
            public ICC_CMD_FLAGS Flags;

            public ICC_MESSAGE_HEADER(uint apiVersion, ICC_COMMAND_ID commandId, ICC_STATUS status, uint bufferLength, ICC_CMD_FLAGS flags)
            {
                // Assigning a zeroed value first means any field this constructor does not set
                // afterwards is zero.
                this = new ICC_MESSAGE_HEADER();
                this.ApiVersion = apiVersion;
                this.CommandId = commandId;
                this.Status = status;
                this.BufferLength = bufferLength;
                this.Flags = flags;
            }
            /// <summary>
            /// Same as the two-argument form with startIndex 0.
            /// </summary>
            public ICC_MESSAGE_HEADER(byte[] message)
            {
                //By Default this function will read data from byte array assuming it begins at 0 location of the array
                this = new ICC_MESSAGE_HEADER(); //This will make sure all uninitialized elements of the structure are set t0 0
                SetMessage(message, 0);
            }
            public ICC_MESSAGE_HEADER(byte[] message, uint startIndex)
            {
                //This function will read data from byte array assuming it begins at startIndex location of the array
                this = new ICC_MESSAGE_HEADER(); //This will make sure all uninitialized elements of the structure are set t0 0
                SetMessage(message, startIndex);
            }

            /// <summary>
            /// Reads five 4-byte values from startIndex onward, so the array needs at least 20
            /// bytes past startIndex. Any exception from the copies is rethrown as
            /// HECI_STATUS_INVALID_MESSAGE_FORMAT.
            /// </summary>
            public void SetMessage(byte[] message, UInt32 startIndex)
            {
                try
                {
                    Utility.Copy(message, startIndex, ref ApiVersion, 0, sizeof(UInt32));
                    startIndex += sizeof(UInt32);
                    // A ref argument must have exactly the parameter's type, so each enum field is
                    // read through a UInt32 local and then cast back.
                    UInt32 commandId = (UInt32)CommandId;
                    Utility.Copy(message, startIndex, ref commandId, 0, sizeof(UInt32));
                    CommandId = (ICC_COMMAND_ID)commandId;
                    startIndex += sizeof(UInt32);
                    UInt32 status = (UInt32)Status;
                    Utility.Copy(message, startIndex, ref status, 0, sizeof(UInt32));
                    Status = (ICC_STATUS)status;
                    startIndex += sizeof(UInt32);
                    Utility.Copy(message, startIndex, ref BufferLength, 0, sizeof(UInt32));
                    startIndex += sizeof(UInt32);
                    // Flags parses its own 4 bytes at offset 16 from the original start. An
                    // exception there is wrapped by Flags and then wrapped a second time here.
                    Flags.SetMessage(message, startIndex);
                }
                catch (Exception e)
                {
                    // The inner exception's full text, including its stack trace, is appended, so
                    // nested conversions produce nested descriptions.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT, "Failed to convert message byte array to " + this.GetType().Name + " HECI message/data type due to the following:\n" + e);
                }
            }
            public byte[] GetMessage()
            {
                try
                {
                    // Sized at 20 bytes by GetMessageLength and filled front to back, with
                    // startIndex advancing by each field's size.
                    byte[] message = new byte[GetMessageLength()];
                    UInt32 startIndex = 0;
                    Utility.Copy(ApiVersion, 0, message, startIndex, sizeof(UInt32));
                    startIndex += sizeof(UInt32);
                    Utility.Copy((UInt32)CommandId, 0, message, startIndex, sizeof(UInt32));
                    startIndex += sizeof(UInt32);
                    Utility.Copy((UInt32)Status, 0, message, startIndex, sizeof(UInt32));
                    startIndex += sizeof(UInt32);
                    Utility.Copy(BufferLength, 0, message, startIndex, sizeof(UInt32));
                    startIndex += sizeof(UInt32);
                    // Flags serialises itself, and its array fills the last 4 bytes, offsets 16 to
                    // 19.
                    Array.Copy(Flags.GetMessage(), 0, message, startIndex, Flags.GetMessageLength());
                    return message;
                }
                catch (Exception e)
                {
                    // Serialisation failures use a different status from parsing failures, so a
                    // caller can tell which direction failed.
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED, "Failed to convert " + this.GetType().Name + " HECI message/data type to byte array due to the following:\n" + e);
                }
            }
            public UInt32 GetMessageLength()
            {
                // ICC_GET_PROFILE_CMD_ID is 16, which also equals the byte count of the four
                // UInt32 fields before Flags. Adding the 4 bytes of Flags gives 20, and the
                // structs that contain this header start their own payload at that offset.
                return ICC_GET_PROFILE_CMD_ID + Flags.GetMessageLength();
            }

        }
        #endregion
        #region Flags
        /// <summary>
        /// Sequential layout with Pack = 1 affects only marshalling; every struct here builds and
        /// parses its byte image by hand in GetMessage and SetMessage.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct ICC_CMD_FLAGS : HeciHostIF.IMessage
        {
            /// <summary>
            /// The whole 4-byte flags word. NoResponse and Reserved are views onto parts of it
            /// rather than separate storage, so setting either one changes Value.
            /// </summary>
            public UInt32 Value;

            public ICC_CMD_FLAGS(UInt32 value)
            {
                this = new ICC_CMD_FLAGS();
                this.Value = value;
            }
            public ICC_CMD_FLAGS(UInt32 noResponse, UInt32 reserved)
            {
                // The property setters below write into Value, so the zeroed value must be in
                // place before they run.
                this = new ICC_CMD_FLAGS();
                NoResponse = noResponse;
                Reserved = reserved;
            }
            public ICC_CMD_FLAGS(byte[] message)
            {
                //By Default this function will read data from byte array assuming it begins at 0 location of the array
                this = new ICC_CMD_FLAGS(); //This will make sure all uninitialized elements of the structure are set t0 0
                SetMessage(message, 0);
            }
            public ICC_CMD_FLAGS(byte[] message, uint startIndex)
            {
                //This function will read data from byte array assuming it begins at startIndex location of the array
                this = new ICC_CMD_FLAGS(); //This will make sure all uninitialized elements of the structure are set t0 0
                SetMessage(message, startIndex);
            }
            public UInt32 NoResponse
            {
                // Extracted from Value by Utility.GetBitField with the arguments 0 and 1 against a
                // width of 32. Reserved uses 1 and 31, so the two properties together span 1 + 31
                // = 32 bits of Value.
                get => (UInt32)Utility.GetBitField(Value, 0, 1, 32);
                set => Utility.SetBitField(ref Value, value, 0, 1, 32);
            }
            public UInt32 Reserved
            {
                get => (UInt32)Utility.GetBitField(Value, 1, 31, 32);
                set => Utility.SetBitField(ref Value, value, 1, 31, 32);
            }
            public void SetMessage(byte[] message, UInt32 startIndex)
            {
                try
                {
                    // Only the 4 raw bytes are read; the bit-field properties derive from Value on
                    // each access, so nothing else needs decoding.
                    Utility.Copy(message, startIndex, ref Value, 0, sizeof(UInt32));
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT, "Failed to convert message byte array to " + this.GetType().Name + " HECI message/data type due to the following:\n" + e);
                }
            }
            public byte[] GetMessage()
            {
                try
                {
                    byte[] message = new byte[GetMessageLength()];
                    Utility.Copy(Value, 0, message, 0, sizeof(UInt32));
                    return message;
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED, "Failed to convert " + this.GetType().Name + " HECI message/data type to byte array due to the following:\n" + e);
                }
            }
            public UInt32 GetMessageLength()
            {
                // Always 4, whatever the flag contents, which keeps the header length fixed at 20.
                return sizeof(UInt32);
            }

        }
        #endregion
        #region Index Type

        /// <summary>
        /// Profile index used inside GET_Profile_RESPONSE. It reports a length of 1, so the
        /// response places its Reserved byte directly after IccProfileId.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct ICC_PROFILE_INDEX_TYPE : HeciHostIF.IMessage
        {

            public byte IccProfileId;
            public byte Reserved;

            public ICC_PROFILE_INDEX_TYPE(byte iccProfileId, byte reserved)
            {
                this = new ICC_PROFILE_INDEX_TYPE();
                IccProfileId = iccProfileId;
                Reserved = reserved;
            }


            public ICC_PROFILE_INDEX_TYPE(byte[] message)
            {
                //By Default this function will read data from byte array assuming it begins at 0 location of the array
                this = new ICC_PROFILE_INDEX_TYPE(); //This will make sure all uninitialized elements of the structure are set t0 0
                SetMessage(message, 0);
            }
            public ICC_PROFILE_INDEX_TYPE(byte[] message, uint startIndex)
            {
                //This function will read data from byte array assuming it begins at startIndex location of the array
                this = new ICC_PROFILE_INDEX_TYPE(); //This will make sure all uninitialized elements of the structure are set t0 0
                SetMessage(message, startIndex);
            }


            public void SetMessage(byte[] message, UInt32 startIndex)
            {
                try
                {
                    Utility.Copy(message, startIndex, ref IccProfileId, 0, sizeof(byte));
                    Utility.Copy(message, startIndex, ref Reserved, 0, sizeof(byte));
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT, "Failed to convert message byte array to " + this.GetType().Name + " HECI message/data type due to the following:\n" + e);
                }
            }
            public byte[] GetMessage()
            {
                try
                {
                    // Produces a single byte holding IccProfileId, matching the length reported
                    // below; Reserved is not part of the output.
                    byte[] message = new byte[GetMessageLength()];
                    Utility.Copy(IccProfileId, 0, message, 0, sizeof(byte));
                    return message;
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED, "Failed to convert " + this.GetType().Name + " HECI message/data type to byte array due to the following:\n" + e);
                }
            }
            public UInt32 GetMessageLength()
            {
                return sizeof(byte);
            }

        }

        #endregion 
        #region Profile Types


        /// <summary>
        /// One 48-byte profile record: 24 name bytes, 16 base bytes, then the clocking mode and the
        /// profile type as 4 bytes each.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct ICC_PROFILE_DESC : HeciHostIF.IMessage
        {

            /// <summary>
            /// Raw fixed-width byte fields, not strings. SetMessage replaces them with new arrays
            /// of exactly IccProfileNameLength and IccProfileBaseLength bytes.
            /// </summary>
            public Byte[] IccProfileName;
            public Byte[] IccProfileBase;
            public ICC_PLATFORM_CLOCKING_MODE ClockingMode;
            public ICC_PROFILE_TYPE ProfileType;

            public ICC_PROFILE_DESC(byte[] iccProfileName, byte[] iccProfileBase, ICC_PLATFORM_CLOCKING_MODE clockingMode, ICC_PROFILE_TYPE profileType)
            {
                this = new ICC_PROFILE_DESC();
                // The caller's arrays are stored by reference, so later edits to them show up in
                // this descriptor's GetMessage output.
                IccProfileName = iccProfileName;
                IccProfileBase = iccProfileBase;
                ClockingMode = clockingMode;
                ProfileType = profileType;
            }


            public ICC_PROFILE_DESC(byte[] message)
            {
                //By Default this function will read data from byte array assuming it begins at 0 location of the array
                this = new ICC_PROFILE_DESC(); //This will make sure all uninitialized elements of the structure are set t0 0
                SetMessage(message, 0);
            }
            public ICC_PROFILE_DESC(byte[] message, uint startIndex)
            {
                //This function will read data from byte array assuming it begins at startIndex location of the array
                this = new ICC_PROFILE_DESC(); //This will make sure all uninitialized elements of the structure are set t0 0
                SetMessage(message, startIndex);
            }


            public void SetMessage(byte[] message, UInt32 startIndex)
            {
                try
                {
                    // Offsets relative to startIndex: name at 0–23, base at 24–39, clocking mode
                    // at 40–43 and profile type at 44–47.
                    IccProfileName = new Byte[IccProfileNameLength];
                    Array.Copy(message, startIndex, IccProfileName, 0, IccProfileNameLength);
                    startIndex += IccProfileNameLength;
                    IccProfileBase = new Byte[IccProfileBaseLength];
                    Array.Copy(message, startIndex, IccProfileBase, 0, IccProfileBaseLength);
                    startIndex += IccProfileBaseLength;
                    UInt32 clockingMode = (UInt32)ClockingMode;
                    Utility.Copy(message, startIndex, ref clockingMode, 0, sizeof(UInt32));
                    ClockingMode = (ICC_PLATFORM_CLOCKING_MODE)clockingMode;
                    startIndex += sizeof(UInt32);
                    UInt32 profileType = (UInt32)ProfileType;
                    Utility.Copy(message, startIndex, ref profileType, 0, sizeof(UInt32));
                    ProfileType = (ICC_PROFILE_TYPE)profileType;
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT, "Failed to convert message byte array to " + this.GetType().Name + " HECI message/data type due to the following:\n" + e);
                }
            }
            public byte[] GetMessage()
            {
                try
                {
                    UInt32 startIndex = 0;
                    byte[] message = new byte[GetMessageLength()];
                    // Exactly 24 and 16 bytes are copied. A shorter or null array makes Array.Copy
                    // throw, which is reported as HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED, and any
                    // bytes beyond those lengths are left out.
                    Array.Copy(IccProfileName, 0, message, startIndex, IccProfileNameLength);
                    startIndex += IccProfileNameLength;
                    Array.Copy(IccProfileBase, 0, message, startIndex, IccProfileBaseLength);
                    startIndex += IccProfileBaseLength;
                    // The enums are written as their raw UInt32 values with no range check, so any
                    // number stored in the field is emitted.
                    Utility.Copy((UInt32)ClockingMode, 0, message, startIndex, sizeof(UInt32));
                    startIndex += sizeof(UInt32);
                    Utility.Copy((UInt32)ProfileType, 0, message, startIndex, sizeof(UInt32));
                    return message;
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED, "Failed to convert " + this.GetType().Name + " HECI message/data type to byte array due to the following:\n" + e);
                }
            }
            public UInt32 GetMessageLength()
            {
                // Depends only on constants, so a default-constructed descriptor reports the same
                // 48 bytes as a filled one; GET_Profile_RESPONSE relies on this to size its
                // buffer.
                return IccProfileNameLength +
                       IccProfileBaseLength +
                       sizeof(UInt32) +
                       sizeof(UInt32);
            }

        }


        #endregion

        #region ICC_GET_PROFILE_Types

        /// <summary>
        /// Get-profile request. Its only field is the header, and GetMessage returns exactly the
        /// header's bytes.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct GET_Profile_REQUEST : HeciHostIF.IMessage
        {
            public ICC_MESSAGE_HEADER Header;

            /// <summary>
            /// Stores the header as given; the caller chooses its command, status, buffer length
            /// and flags.
            /// </summary>
            public GET_Profile_REQUEST(ICC_MESSAGE_HEADER header)
            {
                this = new GET_Profile_REQUEST();
                Header = header;
            }

            public GET_Profile_REQUEST(byte[] message)
            {
                //By Default this function will read data from byte array assuming it begins at 0 location of the array
                this = new GET_Profile_REQUEST(); //This will make sure all uninitialized elements of the structure are set t0 0
                SetMessage(message, 0);
            }
            public GET_Profile_REQUEST(byte[] message, uint startIndex)
            {
                //This function will read data from byte array assuming it begins at startIndex location of the array
                this = new GET_Profile_REQUEST(); //This will make sure all uninitialized elements of the structure are set t0 0
                SetMessage(message, startIndex);
            }

            /// <summary>
            /// Parses only the header; no bytes after it are read.
            /// </summary>
            public void SetMessage(byte[] message, UInt32 startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT, "Failed to convert message byte array to " + this.GetType().Name + " HECI message/data type due to the following:\n" + e);
                }
            }
            public byte[] GetMessage()
            {
                try
                {
                    return Header.GetMessage();
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED, "Failed to convert " + this.GetType().Name + " HECI message/data type to byte array due to the following:\n" + e);
                }
            }
            public UInt32 GetMessageLength()
            {
                // Adds 1 + 24 + 16 + 4 + 4 + 1 + 3 = 53 to the 20-byte header, giving 73.
                return Header.GetMessageLength() + 1 + 24 + 16 + 4 + 4 + 1 + 3;
            }

        }

        /// <summary>
        /// Get-profile response: a header, three single bytes around a one-byte profile index, then
        /// IccNumOfProfiles descriptors of 48 bytes each.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
        public struct GET_Profile_RESPONSE : HeciHostIF.IMessage
        {
            public ICC_MESSAGE_HEADER Header;
            public Byte IccNumOfProfiles;
            public Byte OemParams;
            public ICC_PROFILE_INDEX_TYPE CurrentlyActiveProfileIndex;
            public Byte Reserved;
            /// <summary>
            /// Keep its length equal to IccNumOfProfiles. SetMessage sizes the array from that
            /// byte, while GetMessage and GetMessageLength use the array length, so a response
            /// reads back the same records only when the two agree.
            /// </summary>
            public ICC_PROFILE_DESC[] IccProfileDesc;

            public GET_Profile_RESPONSE(ICC_MESSAGE_HEADER header, Byte iccNumOfProfiles, Byte oemParams, ICC_PROFILE_INDEX_TYPE currentlyActiveProfileIndex, Byte reserved, ICC_PROFILE_DESC[] iccProfileDesc)
            {
                this = new GET_Profile_RESPONSE();
                Header = header;
                IccNumOfProfiles = iccNumOfProfiles;
                OemParams = oemParams;
                CurrentlyActiveProfileIndex = currentlyActiveProfileIndex;
                Reserved = reserved;
                IccProfileDesc = iccProfileDesc;
            }

            public GET_Profile_RESPONSE(byte[] message)
            {
                //By Default this function will read data from byte array assuming it begins at 0 location of the array
                this = new GET_Profile_RESPONSE(); //This will make sure all uninitialized elements of the structure are set t0 0
                SetMessage(message, 0);
            }
            public GET_Profile_RESPONSE(byte[] message, uint startIndex)
            {
                //This function will read data from byte array assuming it begins at startIndex location of the array
                this = new GET_Profile_RESPONSE(); //This will make sure all uninitialized elements of the structure are set t0 0
                SetMessage(message, startIndex);
            }

            public void SetMessage(byte[] message, UInt32 startIndex)
            {
                try
                {
                    Header.SetMessage(message, startIndex);
                    // Offsets from startIndex: header at 0–19, IccNumOfProfiles at 20, OemParams
                    // at 21, the profile index at 22, Reserved at 23, and descriptors from 24.
                    startIndex += Header.GetMessageLength();
                    Utility.Copy(message, startIndex, ref IccNumOfProfiles, 0, sizeof(Byte));
                    startIndex += sizeof(Byte);
                    Utility.Copy(message, startIndex, ref OemParams, 0, sizeof(Byte));
                    startIndex += sizeof(Byte);
                    CurrentlyActiveProfileIndex.SetMessage(message, startIndex);
                    startIndex += CurrentlyActiveProfileIndex.GetMessageLength();
                    Utility.Copy(message, startIndex, ref Reserved, 0, sizeof(Byte));
                    startIndex += sizeof(Byte);
                    // The count byte decides how many descriptors are parsed: zero gives an empty
                    // array and skips the loop, and at most 255 records can follow. For a count of
                    // 2 the message must hold 24 + 2 × 48 = 120 bytes past startIndex.
                    IccProfileDesc = new ICC_PROFILE_DESC[IccNumOfProfiles];
                    for (int i = 0; i < IccProfileDesc.Length; i++)
                    {
                        // Each element starts as a default struct and fills itself from the
                        // current offset; the offset then advances by 48 bytes.
                        IccProfileDesc[i].SetMessage(message, startIndex);
                        startIndex += IccProfileDesc[i].GetMessageLength();
                    }
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_INVALID_MESSAGE_FORMAT, "Failed to convert message byte array to " + this.GetType().Name + " HECI message/data type due to the following:\n" + e);
                }
            }
            public byte[] GetMessage()
            {
                try
                {
                    UInt32 startIndex = 0;
                    // The buffer is sized from GetMessageLength, which counts the entries in
                    // IccProfileDesc.
                    byte[] iccGetProfileResponseMessage = new byte[GetMessageLength()];
                    // Uses the same sequence of offsets as SetMessage, so parsing this output
                    // reads back the same fields.
                    Array.Copy(Header.GetMessage(), 0, iccGetProfileResponseMessage, startIndex, Header.GetMessageLength());
                    startIndex += Header.GetMessageLength();
                    Utility.Copy(IccNumOfProfiles, 0, iccGetProfileResponseMessage, startIndex, sizeof(Byte));
                    startIndex += sizeof(Byte);
                    Utility.Copy(OemParams, 0, iccGetProfileResponseMessage, startIndex, sizeof(Byte));
                    startIndex += sizeof(Byte);
                    // The index contributes one byte, as its GetMessageLength reports, so Reserved
                    // lands at offset 23.
                    Array.Copy(CurrentlyActiveProfileIndex.GetMessage(), 0, iccGetProfileResponseMessage, startIndex, CurrentlyActiveProfileIndex.GetMessageLength());
                    startIndex += CurrentlyActiveProfileIndex.GetMessageLength();
                    Utility.Copy(Reserved, 0, iccGetProfileResponseMessage, startIndex, sizeof(Byte));
                    startIndex += sizeof(Byte);
                    // A null IccProfileDesc writes no records, which matches GetMessageLength,
                    // where a null array also counts as zero.
                    for (int i = 0; i < (IccProfileDesc?.Length ?? 0); i++)
                    {
                        Array.Copy(IccProfileDesc[i].GetMessage(), 0, iccGetProfileResponseMessage, startIndex, IccProfileDesc[i].GetMessageLength());
                        startIndex += IccProfileDesc[i].GetMessageLength();
                    }
                    return iccGetProfileResponseMessage;
                }
                catch (Exception e)
                {
                    throw new lanmeNiaException(lanmeNiaStatusCodes.HECI_STATUS_CONVERT_STRUC_TO_MSG_FAILED, "Failed to convert " + this.GetType().Name + " HECI message/data type to byte array due to the following:\n" + e);
                }
            }
            /// <summary>
            /// For two descriptors the length is 20 + 3 + 1 + 48 × 2 = 120 bytes.
            /// </summary>
            public UInt32 GetMessageLength()
            {
                // The 3 counts the single bytes IccNumOfProfiles, OemParams and Reserved. The
                // descriptor total is the size of one descriptor times the count, because
                // every descriptor has the same fixed size of 48 bytes.
                return Header.GetMessageLength() +
                       3 +
                       CurrentlyActiveProfileIndex.GetMessageLength() +
                       (new ICC_PROFILE_DESC().GetMessageLength() * (uint)(IccProfileDesc?.Length ?? 0));
            }
        }
        #endregion
    }
}

/*
 * Reads SMBIOS structures and the ACPI ASF! description table from memory, measures them, splits
 * their string sets, compares them, and writes raw table bytes to binary files. GetSmbiosTable
 * builds a typed structure at a virtual address, sized by GetSmbiosTableSize, which adds the
 * header's Length (the formatted area) to the string-set length that GetDimiStrucBufferLength
 * finds by scanning for two consecutive null bytes. The text-string helpers split that same string
 * set into an array, and GetSmbiosTableTextString indexes into it by a 1-based string number. Most
 * methods catch any failure and rethrow it as a lanmeNiaException whose status message carries the
 * inner exception text.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using System.Security.AccessControl;
using System.IO;

namespace lanmeNia
{
    /// <summary>
    ///  Provides lookup of and structures for BIOS Tables:
    ///  - SMBIOS Structure Tables
    ///  - ASF! ACPI Description Tables
    /// </summary>

    public static partial class BiosTables
    {

        /// <summary>
        /// The remaining SMBIOS Structure Tables are defined in the SMBIOS 3.3 Architecture Specifications.
        /// This includes both DWORD and String structures, with the addition of pseudo table of Dimi Struct Buffer. 
        /// Refer to http://www.dmtf.org/standards/smbios for defintion. 
        /// Unused SMBIOS Structure Table values are set to
        /// one of the following:  
        /// Var       - String Number     00h
        /// Var       - Handle             0
        /// Var       - Value              0
        /// Var[2]  - Reserved           0
        /// </summary>
        

        public static Object GetSmbiosTable(SMBIOS_TABLE_TYPE type, IntPtr virtualAddress, uint boundaryLength)
        {
            try
            {
                // Every supported case passes the constructor the full structure span (formatted
                // area plus string set), so the constructor can read past the header into the
                // strings; an unsupported type reaches default, whose exception is caught below
                // and rethrown as SMBIOS_TABLE_NOT_FOUND.
                switch (type)
                {
                    
                    case SMBIOS_TABLE_TYPE.BIOS_INFORMATION:
                        return new SMBIOS_BIOS_INFORMATION(virtualAddress, GetSmbiosTableSize(virtualAddress, boundaryLength));
                    case SMBIOS_TABLE_TYPE.SYSTEM_INFORMATION:
                        return new SMBIOS_SYSTEM_INFORMATION(virtualAddress, GetSmbiosTableSize(virtualAddress, boundaryLength));
                    case SMBIOS_TABLE_TYPE.BASE_BOARD_INFORMATION:
                        return new SMBIOS_BASE_BOARD_INFORMATION(virtualAddress, GetSmbiosTableSize(virtualAddress, boundaryLength));
                    case SMBIOS_TABLE_TYPE.SYSTEM_ENCLOSURE:
                        return new SMBIOS_SYSTEM_ENCLOSURE(virtualAddress, GetSmbiosTableSize(virtualAddress, boundaryLength));
                    case SMBIOS_TABLE_TYPE.PROCESSOR_INFORMATION:
                        return new SMBIOS_PROCESSOR_INFORMATION(virtualAddress, GetSmbiosTableSize(virtualAddress, boundaryLength));
                    case SMBIOS_TABLE_TYPE.MEMORY_DEVICE:
                        return new SMBIOS_MEMORY_DEVICE(virtualAddress, GetSmbiosTableSize(virtualAddress, boundaryLength));
                    case SMBIOS_TABLE_TYPE.MEMORY_ERROR_INFORMATION:
                        return new SMBIOS_MEMORY_ERROR_INFORMATION(virtualAddress, GetSmbiosTableSize(virtualAddress, boundaryLength));
                    case SMBIOS_TABLE_TYPE.MEMORY_ARRAY_MAPPED_ADDRESS:
                        return new SMBIOS_MEMORY_ARRAY_MAPPED_ADDRESS(virtualAddress, GetSmbiosTableSize(virtualAddress, boundaryLength));
                    case SMBIOS_TABLE_TYPE.PORTABLE_BATTERY:
                        return new SMBIOS_PORTABLE_BATTERY(virtualAddress, GetSmbiosTableSize(virtualAddress, boundaryLength));
                    case SMBIOS_TABLE_TYPE.COOLING_DEVICE:
                        return new SMBIOS_COOLING_DEVICE(virtualAddress, GetSmbiosTableSize(virtualAddress, boundaryLength));
                    case SMBIOS_TABLE_TYPE.SYSTEM_POWER_SUPPLY:
                        return new SMBIOS_POWER_SUPPLY(virtualAddress, GetSmbiosTableSize(virtualAddress, boundaryLength));
                    case SMBIOS_TABLE_TYPE.INTEL_ASF:
                        return new SMBIOS_INTEL_ASF(virtualAddress, GetSmbiosTableSize(virtualAddress, boundaryLength));
                    case SMBIOS_TABLE_TYPE.INTEL_AMT:
                        return new SMBIOS_INTEL_AMT(virtualAddress, GetSmbiosTableSize(virtualAddress, boundaryLength));
                    case SMBIOS_TABLE_TYPE.INTEL_VPRO:
                        return new SMBIOS_INTEL_VPRO(virtualAddress, GetSmbiosTableSize(virtualAddress, boundaryLength));
                    default:
                        throw new Exception("SMBIOS Structure Table not supported.");
                }
            }
            catch (Exception e)
            {
                StatusCode status = lanmeNiaStatusCodes.SMBIOS_TABLE_NOT_FOUND;
                // The message names the requested type twice: {0} gives the enum member name and
                // {1} its numeric value through the byte cast.
                status.message += string.Format(" Unable to get SMBIOS Structure Table {0} (Type {1}) due to the following:\n" +
                    e.Message, type, (byte)type);
                throw new lanmeNiaException(status);
            }
        }

        /// <summary>
        /// Physical-address overload: reads only the header, then copies boundaryLength -
        /// header.Length bytes starting right after the formatted area and measures the string set
        /// there. boundaryLength must be at least header.Length, because that unsigned difference
        /// sizes the copy. For example, Length 0x18 followed by "AB\0C\0\0" returns 24 + 6 = 30.
        /// </summary>
        public static uint GetSmbiosTableSize(ulong physicalAddress, uint boundaryLength)
        {
            SMBIOS_TABLE_HEADER header;

            try
            {
                // Only header-sized bytes are read first, so Length is known before the rest of
                // the structure is touched.
                header = new SMBIOS_TABLE_HEADER(physicalAddress, (uint)Marshal.SizeOf(default(SMBIOS_TABLE_HEADER)));
                uint dimiStrucBufferLength = GetDimiStrucBufferLength(
                    Utility.ConvertPhysicalMemoryToByteArray((physicalAddress + header.Length),
                    (boundaryLength - header.Length)));
                return (header.Length + dimiStrucBufferLength);
            }
            catch (Exception e)
            {
                throw new lanmeNiaException(lanmeNiaStatusCodes.GET_SMBIOS_TABLE_SIZE_FAILED,
                    "The failure is due to the following:\n" + e.ToString());
            }
        }

        // For SMBIOS tables with OEMSpecific information, StringMapped approach is not supported, must send actual pointer address
        // EfiChassisInformationGuid and EfiSystemManagementBiosGuid are examples of configuration tables that have OEMSpecific information.
        public static uint GetSmbiosTableSize(IntPtr virtualAddress, uint boundaryLength)
        {
            SMBIOS_TABLE_HEADER header;
            try
            {
                header = new SMBIOS_TABLE_HEADER(virtualAddress, (uint)Marshal.SizeOf(default(SMBIOS_TABLE_HEADER)));
                uint dimiStrucBufferLength = GetDimiStrucBufferLength(
                    Utility.ConvertPtrToByteArray(new IntPtr(virtualAddress.ToInt64() + header.Length),
                    0, (boundaryLength - header.Length)));
                return (header.Length + dimiStrucBufferLength);
            }
            catch (Exception e)
            {
                StatusCode status = lanmeNiaStatusCodes.GET_SMBIOS_TABLE_SIZE_FAILED;
                status.message += " Failure is due to the following:\n" + e.ToString();
                throw new lanmeNiaException(status);
            }
        }

        /// <summary>
        /// Measures an already-marshalled structure by copying its bytes to unmanaged memory and
        /// reusing the IntPtr overload, with the whole array length as the boundary.
        /// </summary>
        public static uint GetSmbiosTableSize(object smbiosTable)
        {
            IntPtr tablePtr = new IntPtr();

            try
            {
                byte[] dimi = Utility.ConvertStructureToByteArray(smbiosTable);
                tablePtr = Marshal.AllocHGlobal(dimi.Length);
                Marshal.Copy(dimi, 0, tablePtr, dimi.Length);
                return GetSmbiosTableSize(tablePtr, (uint)dimi.Length);
            }
            catch (Exception e)
            {
                StatusCode status = lanmeNiaStatusCodes.GET_SMBIOS_TABLE_SIZE_FAILED;
                status.message += " Failure is due to the following:\n" + e.ToString();
                throw new lanmeNiaException(status);
            }
            finally
            {
                // This runs even if AllocHGlobal was never reached; tablePtr is then still
                // IntPtr.Zero, which FreeHGlobal ignores.
                Marshal.FreeHGlobal(tablePtr);
            }
        }

        // Note: Special characters and Extended-ASCII characters are not supported. Extended-ASCII will include one byte UTF-8, however, they will still be returned as one ASCII character.
        public static string[] GetSmbiosTableTextStrings(object smbiosTable, int tableLength)
        {
            try
            {
                // tableLength is the formatted-area length, and every byte after it belongs to the
                // string set. A tableLength larger than the marshalled size makes the array size
                // negative, and that exception is wrapped below.
                byte[] headerBytes = Utility.ConvertStructureToByteArray(smbiosTable);
                //Extract just the text strings from the buffer by skipping the table length
                byte[] textStringBytes = new byte[(headerBytes.Length - tableLength)];
                Array.Copy(headerBytes, tableLength, textStringBytes, 0, textStringBytes.Length);
                return GetSmbiosTableTextStrings(textStringBytes);
            }
            catch (Exception e)
            {
                StatusCode status = lanmeNiaStatusCodes.GET_SMBIOS_TEXT_STRINGS_FAILED;
                status.message += " Failure is due to the following:\n" + e.ToString();
                throw new lanmeNiaException(status);
            }
        }

        // Note: Special characters and Extended-ASCII characters are not supported. Extended-ASCII will include one byte UTF-8, however, they will still be returned as one ASCII character.
        public static string[] GetSmbiosTableTextStrings(byte[] dimiStrucBuffer)
        {
            try
            {
                if (dimiStrucBuffer == null)
                    throw new ArgumentNullException("dimiStrucBuffer");

                // The minimum valid string set is two bytes, "00 00", which means the structure
                // has no strings.
                if (dimiStrucBuffer.Length < 2)
                    throw new Exception("The SMBIOS Structure Table's dimiStrucBuffer length is less than 2; buffer is terminated with two null (00h) bytes.");

                // A zero first byte is accepted only as the empty set "00 00", so a set cannot
                // begin with an empty string.
                if (dimiStrucBuffer[0] == 0 && dimiStrucBuffer[1] != 0)
                    throw new Exception("First byte in the SMBIOS Structure Table's dimiStrucBuffer cannot equal to null (00h) if the second byte is not null (00h).");

                bool isTermenatedWithTwoNullBytes = false;
                // The array has a fixed capacity of MAX_NUM_SMBIOS_TEXT_STRINGS. A set with more
                // strings than that throws on the index and is wrapped below.
                string[] textStrings = new string[MAX_NUM_SMBIOS_TEXT_STRINGS];
                StringBuilder textString = new StringBuilder();
                int index = 0;

                // Trace for "41 42 00 43 00 00": A and B are appended, the zero at index 2 stores
                // "AB", C is appended, and the zero at index 4 stores "C". The double-null check
                // then breaks the loop, giving ["AB", "C"].
                for (int i = 0; i < dimiStrucBuffer.Length; i++)
                {
                    // The i != 0 guard applies only to the "00 00" set. Its first zero is appended
                    // as '\0' and never stored, because the double-null check breaks the loop at i
                    // = 0 with index still 0, so the result is an empty array.
                    if (dimiStrucBuffer[i] == 0 && i != 0)
                    {
                        textStrings[index] = textString.ToString();
                        textString.Clear();
                        index++;
                    }
                    else
                    {
                        // Each byte becomes the char with the same code point (U+0000 to U+00FF),
                        // so one byte always yields one character.
                        textString.Append((char)dimiStrucBuffer[i]);
                    }
                    //Break out of the loop if SMBIOS Table structure is terminated with double Null bytes
                    if ((i + 1) < dimiStrucBuffer.Length && dimiStrucBuffer[i] == 0 && dimiStrucBuffer[(i + 1)] == 0)
                    {
                        // The current zero has already stored its string before this point, so the
                        // last string is kept, and the second terminating null is never processed.
                        isTermenatedWithTwoNullBytes = true;
                        break;
                    }
                }

                if (!isTermenatedWithTwoNullBytes)
                    throw new Exception("The last two bytes in the SMBIOS Structure Table's dimiStrucBuffer are not of value null (00h).");

                //Eliminate remnant but empty elements in the array by resizing it to the number of elements in the array
                Array.Resize(ref textStrings, index);
                return textStrings;

            }
            catch (Exception e)
            {
                StatusCode status = lanmeNiaStatusCodes.GET_SMBIOS_TEXT_STRINGS_FAILED;
                status.message += " Failure is due to the following:\n" + e.ToString();
                throw new lanmeNiaException(status);
            }
        }

        /// <summary>
        /// Returns the byte count of the string set, counting through the second terminating null.
        /// It uses the same validation rules as the text-string parser, so the two methods agree on
        /// what a well-formed set is.
        /// </summary>
        public static uint GetDimiStrucBufferLength(byte[] dimiStrucBuffer)
        {
            try
            {
                if (dimiStrucBuffer == null)
                    throw new ArgumentNullException("dimiStrucBuffer");

                if (dimiStrucBuffer.Length < 2)
                    throw new Exception("The SMBIOS Structure Table's dimiStrucBuffer length is less than 2; buffer is terminated with two null (00h) bytes.");

                if (dimiStrucBuffer[0] == 0 && dimiStrucBuffer[1] != 0)
                    throw new Exception("First byte in the SMBIOS Structure Table's dimiStrucBuffer cannot equal to null (00h) if the second byte is not null (00h).");

                uint dimiStrucBufferLength = 0;
                bool isTermenatedWithTwoNullBytes = false;

                // When the pair is found at position k, the increment still runs once, so the
                // counter leaves the loop as k + 1. For "41 42 00 43 00 00", k = 4 and the loop
                // ends at 5.
                for (; dimiStrucBufferLength < dimiStrucBuffer.Length && !isTermenatedWithTwoNullBytes; dimiStrucBufferLength++)
                {

                    //Break out of the loop if SMBIOS Table structure is terminated with double Null bytes
                    if ((dimiStrucBufferLength + 1) < dimiStrucBuffer.Length && dimiStrucBuffer[dimiStrucBufferLength] == 0 && dimiStrucBuffer[(dimiStrucBufferLength + 1)] == 0)
                    {
                        isTermenatedWithTwoNullBytes = true;
                    }

                }

                if (!isTermenatedWithTwoNullBytes)
                    throw new Exception("The last two bytes in the SMBIOS Structure Table's dimiStrucBuffer are not of value null (00h).");

                // Adding one counts the second null: k + 2 gives 6 for the example above and 2 for
                // an empty set "00 00".
                return dimiStrucBufferLength + 1;
            }
            catch (Exception e)
            {
                StatusCode status = lanmeNiaStatusCodes.GET_SMBIOS_DIMI_STRUC_BUFFER_LENGTH_FAILED;
                status.message += " Failure is due to the following:\n" + e.ToString();
                throw new lanmeNiaException(status);
            }
        }

        /// <summary>
        /// String numbers are 1-based indexes into the array from GetSmbiosTableTextStrings. For
        /// example, number 2 on ["AB", "C"] returns "C".
        /// </summary>
        public static string GetSmbiosTableTextString(string[] textStrings, uint textStringNumber)
        {
            try
            {
                if (textStrings == null)
                    throw new ArgumentNullException("textStrings");

                // The missing and out-of-range cases return readable text instead of throwing, so
                // callers get a message in place of the field value; only a null array throws.
                if (textStringNumber == 0)
                    return "WARNING: String not provided."; //The field contains a null string (String Number 00h)

                if (textStringNumber > textStrings.Length)
                    return string.Format("ERROR: Unable to obtain string from the SMIBOS Structure Table's dimiStrucBuffer field. The specified String Number, {0}, out of bounds in dimiStrucBuffer.", textStringNumber);

                //Subtract the string number by 1 to get array index
                return textStrings[(textStringNumber - 1)];
            }
            catch (Exception e)
            {
                StatusCode status = lanmeNiaStatusCodes.GET_SMBIOS_TEXT_STRINGS_FAILED;
                status.message += " Failure is due to the following:\n" + e.ToString();
                throw new lanmeNiaException(status);
            }
        }

        /// <summary>
        /// ASF! Description Table
        /// An ACPI Table Header contains the signature and length of the entire table including the table header.
        /// Thus, allocate database buffer with valid non-zero ACPI Table length.
        /// Refer to "ACPI Specification June 2016, Revision 6.1 - Table 2-30 System Description Table Header Fields, Length"
        /// </summary>
        public static void WriteAsfDescTableFile(string binFileName)
        {
            IntPtr buffer = new IntPtr();
            try
            {
                // Looks up the physical address of the table whose ACPI signature is
                // ASF_SIGNATURE.
                uint physicalAddress = GetAcpiTableAddress(ASF_SIGNATURE);
                // Only the header is read first, because its Length covers the entire table,
                // header included, and is needed to size the full read.
                ASF_DESCRIPTION_TABLE_HEADER header = new ASF_DESCRIPTION_TABLE_HEADER(physicalAddress, (uint)Marshal.SizeOf(default(ASF_DESCRIPTION_TABLE_HEADER)));

                buffer = Marshal.AllocHGlobal((int)header.Length);
                // Copies the whole table, header and body, from physical memory into the buffer.
                KernelMemorySpace.ReadProtectedPhysicalMemory(buffer, physicalAddress, header.Length);

                // File.Create overwrites an existing file of the same name.
                using (FileStream asfDatabaseFileStream = File.Create(binFileName))
                {
                    using (BinaryWriter asfDatabaseBinaryWriter = new BinaryWriter(asfDatabaseFileStream))
                    {
                        //Restrict admin user from accessing the asf database binary file - thereby, SYSTEM has full control, admin have no access!
                        // Windows file ACLs; Mono has none to set.
                        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                            File.SetAccessControl(binFileName, new FileSecurity(binFileName, AccessControlSections.Access));
                        // The file holds the Length value followed by the raw table bytes, so a
                        // reader can size its buffer before reading the table.
                        asfDatabaseBinaryWriter.Write(header.Length);
                        asfDatabaseBinaryWriter.Write(Utility.ConvertPtrToByteArray(buffer, 0, header.Length));
                    }
                }
            }
            catch (Exception e)
            {
                StatusCode status = lanmeNiaStatusCodes.WRITE_ASF_FILE_FAILED;
                status.message += " Failure is due to the following:\n" + e.ToString();
                throw new lanmeNiaException(status);
            }
            finally
            {
                // buffer is still zero if the failure happened before allocation, and then there
                // is nothing to free.
                if (buffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// Converts WMI output, which holds one decimal byte value per line, into raw bytes written
        /// to binFileName. This method has no try/catch, so parse and IO exceptions propagate
        /// unwrapped.
        /// </summary>
        public static void WriteSmbiosFile(string binFileName, string WMIOutput)
        {
            if (String.IsNullOrEmpty(WMIOutput))
                throw new ArgumentNullException("WMIOutput");

            // Only Environment.NewLine separates values, so every element, including a last one
            // after a trailing newline, must parse as an integer.
            string[] decimalValues = WMIOutput.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

            for (int i = 0; i < decimalValues.Length; i++)
            {
                int dec = int.Parse(decimalValues[i]);
                // Each value becomes two lowercase hex digits, for example 0, 26 and 255 become
                // "00", "1a" and "ff".
                decimalValues[i] = dec.ToString("x2");
            }
            // The joined string, for example "001aff", is decoded back to bytes 00 1A FF by
            // StringToByteArray.
            string hexValues = String.Join("", decimalValues);

            using (FileStream smbiosDatabaseFileStream = File.Create(binFileName))
            {
                using (BinaryWriter smbiosDatabaseBinaryWriter = new BinaryWriter(smbiosDatabaseFileStream))
                {
                    //Restrict admin user from accessing the asf database binary file - thereby, SYSTEM has full control, admin have no access!
                    // Windows file ACLs; Mono has none to set.
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                        File.SetAccessControl(binFileName, new FileSecurity(binFileName, AccessControlSections.Access));
                    smbiosDatabaseBinaryWriter.Write(StringToByteArray(hexValues));
                }
            }
        }

        /// <summary>
        /// Decodes pairs of hex characters into bytes, reading them in order from the string.
        /// </summary>
        static byte[] StringToByteArray(string hex)
        {
            int lengthOfString = hex.Length;
            // The shift halves the length, so an odd final character is ignored; for example,
            // "001aff" yields 3 bytes.
            int length = lengthOfString >> 1;
            byte[] byte_array = new byte[length];
            using (StringReader reader = new StringReader(hex))
            {
                for (int i = 0; i < length; ++i)
                {
                    // The two Read calls are evaluated left to right, so the high nibble comes
                    // first.
                    byte_array[i] = Convert.ToByte(new string(new char[2] { (char)reader.Read(), (char)reader.Read() }), 16);
                }
            }
            return byte_array;
        }


        /// <summary>
        /// Decodes a packed ASCII signature stored low byte first, for example 0x4241 gives 'A'
        /// then 'B', which is "AB". Decoding stops at the first zero byte or after eight bytes.
        /// </summary>
        public static string ConvertSignatureToString(ulong signature)
        {
            const Byte BYTE_MAX_VALUE = 255;
            ulong mask = BYTE_MAX_VALUE;
            StringBuilder asciiOutput = new StringBuilder();
            for (int i = 0; i < 8; i++)
            {
                // Despite its name, mask holds the byte extracted at position i, not a bit mask.
                mask = (signature >> (i * 8)) & BYTE_MAX_VALUE;
                if (mask == 0)
                    break;
                asciiOutput.Append((char)mask);
            }
            return asciiOutput.ToString();
        }

        /// <summary>
        /// Returns the first entry whose Value matches. When no entry matches, it returns a new
        /// entry with value 0 and an empty description.
        /// </summary>
        public static ENUM_VALUE_DESC GetEnumValueDesc(ENUM_VALUE_DESC[] enumValueDescs, uint value)
        {
            try
            {
                if (enumValueDescs == null)
                    throw new ArgumentNullException("enumValueDescs");

                for (int i = 0; i < enumValueDescs.Length; i++)
                {
                    if (value == enumValueDescs[i].Value)
                        return enumValueDescs[i];
                }

                return new ENUM_VALUE_DESC(0, "");

            }
            catch (Exception e)
            {
                StatusCode status = lanmeNiaStatusCodes.GET_FAILED;
                // Unlike most handlers in this class, this one replaces the status message instead
                // of appending to it.
                status.message = string.Format(
                    "Failed to get description of enumeration value, 0x{0:X8}. Unexpected failure is due to the following:\n" + e.ToString(), value);
                throw new lanmeNiaException(status);
            }
        }

        // Used to get description of WMI SMBIOS enumeration types and values
        public static string GetEnumDesc(ENUM_VALUE_DESC[] enumValueDescs, uint value)
        {
            try
            {
                if (enumValueDescs == null)
                    throw new ArgumentNullException("enumValueDescs");


                // A match gives the value in uppercase hex with its description, for example 26
                // becomes "0x1A (description)". A miss gives the same hex with a note that the
                // value is undefined.
                for (int i = 0; i < enumValueDescs.Length; i++)
                {
                    if (value == enumValueDescs[i].Value)
                        return string.Format("0x{0:X} ({1})", value, enumValueDescs[i].Description);
                }
                return string.Format("0x{0:X} (NOTE: Value not defined in specification)", value);
            }
            catch (Exception e)
            {
                StatusCode status = lanmeNiaStatusCodes.GET_FAILED;
                status.message = string.Format(
                    "Failed to get description of enumeration value, 0x{0:X8}. Unexpected failure is due to the following:\n" + e.ToString(), value);
                throw new lanmeNiaException(status);
            }
        }

        /// <summary>
        /// Two tables are equal when their measured sizes match and every marshalled byte of the
        /// first equals the byte at the same position in the second.
        /// </summary>
        public static bool CompareSmbiosTable(object smbiosTable1, object smbiosTable2)
        {
            try
            {
                // The size check rejects tables whose formatted area or string set differ in
                // length before any byte comparison is done.
                uint sizeTable1 = GetSmbiosTableSize(smbiosTable1);
                uint sizeTable2 = GetSmbiosTableSize(smbiosTable2);

                if (sizeTable1 != sizeTable2)
                    return false;

                // This compares the complete marshalled structures, which includes any bytes
                // beyond the string-set terminator.
                byte[] dimiTable1 = Utility.ConvertStructureToByteArray(smbiosTable1);
                byte[] dimiTable2 = Utility.ConvertStructureToByteArray(smbiosTable2);
                for (int j = 0; j < dimiTable1.Length; j++)
                {
                    if (dimiTable1[j] != dimiTable2[j])
                        return false;
                }



                return true;
            }
            catch (Exception e)
            {
                StatusCode status = lanmeNiaStatusCodes.COMPARE_SMBIOS_TABLE_FAILED;
                status.message += " Failure is due to the following:\n" + e.ToString();
                throw new lanmeNiaException(status);
            }
        }
        /// <summary>
        /// Does a linear search with CompareSmbiosTable and returns true on the first match. Each
        /// comparison marshals both tables again.
        /// </summary>
        public static bool ExistSmbiosTable(object smbiosTable, ArrayList smbiosTables)
        {
            try
            {
                if (smbiosTables == null)
                    throw new ArgumentNullException("smbiosTables");
                for (int i = 0; i < smbiosTables.Count; i++)
                {
                    if (CompareSmbiosTable(smbiosTable, smbiosTables[i]))
                        return true;
                }

                return false;
            }
            catch (Exception e)
            {
                StatusCode status = lanmeNiaStatusCodes.EXIST_SMBIOS_TABLE_FAILED;
                status.message += " Failure is due to the following:\n" + e.ToString();
                throw new lanmeNiaException(status);
            }
        }

        /// <summary>
        /// Returns the index of the first type-131 table whose StructureIdentifier equals
        /// VPRO_SPECIFIC_TABLE_STRUCTURE_IDENTIFIER, or -1 if there is none.
        /// </summary>
        public static int GetVproSpecificTableIndex(ArrayList type131Tables)
        {
            if (type131Tables == null)
                throw new ArgumentNullException("type131Tables");
            for (int i = 0; i < type131Tables.Count; i++)
            {
                // Each element must be an SMBIOS_INTEL_VPRO, otherwise the cast throws. There is
                // no wrapping handler here, so that exception reaches the caller as is.
                if (((SMBIOS_INTEL_VPRO)type131Tables[i])._tableData.StructureIdentifier == VPRO_SPECIFIC_TABLE_STRUCTURE_IDENTIFIER)
                    return i;
            }
            return -1;
        }
    }



}

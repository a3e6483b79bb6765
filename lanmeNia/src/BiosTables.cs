using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Collections;

namespace lanmeNia
{
    //===========================================================================*
    /// <summary>
    /// Contains all structures, classes, methods, and packing directives for BIOS Tables to be accessed.
    /// </summary>
    //===========================================================================*
    public static partial class BiosTables
    {
        
        /// <summary>
        /// Max SMBIOS text strings as set by the SMBIOS specification.
        /// </summary>
        /// 
        public const Int32 MAX_NUM_SMBIOS_TEXT_STRINGS = 20;     
        
        //*============================================*
        /// <summary>
        /// Defines the maximum size that any single SMBIOS Text Strings can be.
        /// </summary>
        /// <remarks>
        /// SMBIOS Text Strings are NULL terminated ANSI strings with a 64 character string
        /// length limit. This is set by the SMBIOS specification.
        /// </remarks>
        //*============================================*
        public const Int32 MAX_SMBIOS_TEXT_STRING_LENGTH = 65;

        /// <summary>
        /// This define determines the max size that can be allocated for a single SMBIOS structure.
        /// </summary>
        public const Int32 MAX_SMBIOS_DMI_STRUC_BUFFER_LENGTH = 400;

        /// <summary>
        /// Indicates the start address of the BIOS physical address space.
        /// </summary>
        public const UInt32 BIOS_BASE_ADDRESS = 0xE0000;  // 896KB

        /// <summary>
        /// Indicates the end address of the BIOS physical address space.
        /// </summary>
        public const UInt32 BIOS_BOUNDARY_ADDRESS = 0xFFFFF;  // 1024KB
        /// <summary>
        /// Indicates the offset to the end address of the BIOS physical address space.
        /// </summary>
        public const UInt32 BIOS_MAX_OFFSET = 0x1FFFF;  // 128KB

        /// <summary>
        /// Indicates to the ASCII characters 'R','S','D',' ','P', 'T', 'R',' '
        /// </summary>
        /// <remarks>Constant value will be in Least Significant Byte (LSB)
        /// first order.
        /// </remarks>
        public const UInt64 RSDP_SIGNATURE = 0x2052545020445352;  /* 'RSD PTR ' */

        /// <summary>
        /// Indicates to the ASCII characters 'R','S','D','T'
        /// </summary>
        /// <remarks>Constant value will be in Least Significant Byte (LSB)
        /// first order.
        /// </remarks>
        public const UInt32 RSDT_SIGNATURE = 0x54445352;  /* 'RSDT' */

        /// <summary>
        /// Indicates to the ASCII characters 'A','S','F','!'
        /// </summary>
        /// <remarks>Constant value will be in Least Significant Byte (LSB)
        /// first order.
        /// </remarks>
        public const UInt32 ASF_SIGNATURE = 0x21465341;  /* 'ASF!' */

        /// <summary>
        /// Indicates to the ASCII characters '_','S','M','_'
        /// </summary>
        /// <remarks>Constant value will be in Least Significant Byte (LSB)
        /// first order.
        /// </remarks>
        public const UInt32 SMBIOS_SIGNATURE = 0x5F4D535F;  /* '_SM_' */

        /// <summary>
        /// Indicates to the ASCII characters 'S','P','C','R'
        /// </summary>
        /// <remarks>Constant value will be in Least Significant Byte (LSB)
        /// first order.
        /// </remarks>
        public const UInt32 SPCR_SIGNATURE = 0x52435053;  /* 'SPCR' */

       /// <summary>
        /// The max number of ASF! Information Record Types set by the DMTF ASF! Specification.
        /// </summary>
        public const Int32 ASF_INFO_RECORD_TYPE_MAX_COUNT = 0x5;  

       
        /// <summary>
        /// The max number of SMBIOS Structure (Table) Types set by the DMTF SMBIOS Specification.
        /// </summary>
        public const Int32 SMBIOS_TABLE_TYPE_MAX_COUNT = 0x84;

        /// <summary>
        /// Indicates to the ASCII characters 'v','P','r','o'
        /// </summary>
        /// <remarks>Constant value will be in Least Significant Byte (LSB)
        /// first order.
        /// </remarks>
        public const UInt32 VPRO_SPECIFIC_TABLE_STRUCTURE_IDENTIFIER = 0x6F725076;  /* 'vPro' */

        /// <summary>
        /// Gets physical address of ACPI Table.
        /// </summary>
        /// <remarks>
        /// Method will walk thru all entries in the Root System 
        /// Description Table (RSDT) in order to find a match.
        /// Method will first ascertain the RSDT physical address      
        /// by finding the Root System Description Pointer (RSDP) physical address
        /// in the physical address space.
        /// </remarks>
        /// <param name="signature">Table Header signature 
        /// to find match for.</param>
        /// <returns>Physical address of ACPI table.</returns>
        /// <exception cref="System.OutOfMemoryException">
        /// Thrown when unable to allocate memory to store RSDP header.
        /// </exception>
        /// <exception cref="System.Exception">
        /// Thrown when unable to locate RSDT.
        /// </exception>
        public static UInt32 GetAcpiTableAddress(UInt32 signature)
        {
            // The pointer starts at zero so the finally block can tell whether an allocation
            // happened. It frees only when one did.
            IntPtr buf = new IntPtr(0); // allocated buffer
            try
            {
                UInt32 rsdtAddress;
                // allocate sizeof(UINT32) amount of bytes
                UInt32 allocBytes = 0x00000004;
                IntPtr memBuf;
                // The buffer is 4 bytes, enough for one UInt32 field, and is reused for every read
                // below.
                memBuf = buf = NALWIN.Memory.AllocateMemory(allocBytes);
                if (memBuf.ToInt64() == 0)
                {
                    throw new OutOfMemoryException();
                }
                // get physical address of RSDP structure

                rsdtAddress = GetRsdpAddress();


                // the RSDT physical address is stored in offset 0x10 from beginning of RSDP
                // structure
                KernelMemorySpace.ReadProtectedPhysicalMemory(buf, rsdtAddress + 0x10, allocBytes);

                // decimal 16 will move the boundaryAddress to point to physical address of RSDT
                rsdtAddress = PointerStructureManager.GetValueFromPointer<UInt32>(buf);

                // the signature field is the first 4 bytes of RSDT table header.

                KernelMemorySpace.ReadProtectedPhysicalMemory(buf, rsdtAddress, allocBytes);

                // The first 4 bytes at the RSDT address are its signature. A mismatch means the
                // pointer did not lead to an RSDT.
                UInt32 value = PointerStructureManager.GetValueFromPointer<UInt32>(buf);

                // check signature to ensure we are at RSDT table
                if (value != BiosTables.RSDT_SIGNATURE)
                {
                   throw new lanmeNiaException(lanmeNiaStatusCodes.RSDT_NOT_FOUND,
                       String.Format("RSDT Signature field, '{0}', does not match expected signature, '{1}'.",
                       ConvertSignatureToString(value), ConvertSignatureToString(RSDT_SIGNATURE)));
               }

                UInt32 tableLength;
                UInt32 tableAddress = 0x0;

                // the table length field is the 2nd entry in RSDT header.
                KernelMemorySpace.ReadProtectedPhysicalMemory(buf, rsdtAddress + 0x4, allocBytes);
                tableLength = PointerStructureManager.GetValueFromPointer<UInt32>(buf);

 
                // the tables start address after RSDT header.
                for (UInt32 i = 36; i < tableLength; i = i + 4)
                {
                    KernelMemorySpace.ReadProtectedPhysicalMemory(buf, rsdtAddress + i, allocBytes);
                    tableAddress = PointerStructureManager.GetValueFromPointer<UInt32>(buf);

                    // Each entry's target is read for its first 4 bytes, which are its table
                    // signature.
                    KernelMemorySpace.ReadProtectedPhysicalMemory(buf, tableAddress, allocBytes);
                    value = PointerStructureManager.GetValueFromPointer<UInt32>(buf);

                    // attempt to find match
                    if (signature == value)
                    {
                        // return pointer to array.
                        return(tableAddress);
                    }
                }
               
                // throw runtime exception
                throw new Exception(String.Format( "Base physical address of ACPI Table Header Signature field, '{0}', not found in Root System Description Table (RSDT).",
                                     ConvertSignatureToString(signature)));
            }
            catch (Exception e)
            {   
                StatusCode acpiStatus = lanmeNiaStatusCodes.ACPI_TABLE_NOT_FOUND;
                acpiStatus.message += (" Failure is due to the following:\n" + e.ToString());
                throw new lanmeNiaException(acpiStatus);
            }
            finally
            {
                // free memory if not nulled
                if (buf.ToInt64() != 0)
                {
                   NALWIN.Memory.FreeMemory(buf);
                }
            }
        } // GetAcpiTableAddress (...)


        /// <summary>
        /// Gets Physical address of Root System Description Pointer (RSDP) structure.
        /// Root System Description Pointer contains a reference or pointer to the
        /// Root System Description Table (RSDT).
        /// </summary>
        /// <remarks>
        /// Method will only walk bytes in the defined physical address
        /// space as indicated in the Advanced Configuration and Power Interface (ACPI)
        /// Specification. 
        /// The physical address range where RSDP can reside is
        /// between BIOS_BASE_ADDRESS and BIOS_BOUNDARY_ADDRESS, both physical addresses.
        /// </remarks>
        /// <returns>Physical Address of RSDP structure.</returns>
        /// <exception cref="System.OutOfMemoryException">
        /// Thrown when unable to allocate buffer to hold RSDP structure.
        /// </exception>
        /// <exception cref="System.Exception">
        /// Thrown when RSDP structure not found in physical address space.
        /// </exception>
        /// 
        /// <see cref="BIOS_BASE_ADDRESS"/>
        /// <see cref="BIOS_MAX_OFFSET"/>
        /// <see cref="RSDP_SIGNATURE"/>
        public static UInt32 GetRsdpAddress()  
        {
            IntPtr buf = new IntPtr(0);    // allocated buffer
            try
            {
               // 128KB is the max amount of memory for the physical address space between 
               // 0xE0000 - 0xFFFFF. 
                UInt32 allocBytes = BIOS_MAX_OFFSET;

                IntPtr memBuf;
                memBuf = buf = NALWIN.Memory.AllocateMemory(allocBytes); // 128KB 
                if (memBuf.ToInt64() == 0)
                {
                    throw new OutOfMemoryException();
                }

                // read up to allocBytes bytes from Physical Memory BIOS_BASE_ADDRESS
                KernelMemorySpace.ReadProtectedPhysicalMemory(buf, BIOS_BASE_ADDRESS, allocBytes);

                // search in 8 byte boundaries
                for (UInt32 i = 0; i < allocBytes; i = i + 8)
                {
                    UInt64 value =
                        PointerStructureManager.GetValueFromPointer<UInt64>((IntPtr)(buf.ToInt64() + i));
                    // search for RSDP signature; 'RSD PTR ' in LSB (Little-Endian) byte ordering.
                    if (value == RSDP_SIGNATURE)
                    { 
                        // found match; return RSDP address.
                        return (BIOS_BASE_ADDRESS + i);
                    }
                }
               
                // throw runtime exception
                throw new Exception(String.Format( 
                                    "Base physical address of RSDP Signature field, '{0}', not found in physical memory address range 0x{1:X8} to 0x{2:X8}.",
                                     ConvertSignatureToString(RSDP_SIGNATURE),BIOS_BASE_ADDRESS, BIOS_BOUNDARY_ADDRESS ));
            }
            catch (Exception e)
            {
                StatusCode acpiStatus = lanmeNiaStatusCodes.RSDP_NOT_FOUND;
                acpiStatus.message += (" Failure is due to the following:\n" + e.ToString());
                throw new lanmeNiaException(acpiStatus);
            }
            finally
            {
                // free memory if not nulled
                if (buf.ToInt64() != 0)
                {
                   NALWIN.Memory.FreeMemory(buf);
                }
            }            
        } // GetRsdpAddress ()



        /// <summary>
        /// Gets an ASF information record!  based on its record type.
        /// </summary>
        /// <remarks>
        /// Method will walk thru the ASF! System Description
        /// Table (RSDT) and upon finding a match to the
        /// specifed record type, will return a 
        /// wrapper class for the particular ASF! Information 
        /// Record Wrapper Class. For example if the specified
        /// type was ASF_INFO the returned object wrapper class
        /// would be ASF_INFO. Object can be cast to it
        /// respective class wrapper to access
        /// the ASF! Information Record.
        /// </remarks>
        /// <param name="type">A record type to return that is defined
        /// the list of ASF_RECORD_TYPE.</param>
        /// <returns>A wrapper class representative of ASF! Information
        /// record; else null if not found. Use the
        /// returned object to cast to the specfic ASF!
        /// information record type.
        /// </returns>
        public static Object GetAsfInfoRecord(ASF_RECORD_TYPE type)
        {
            try
            {
                UInt32 asfBaseAddress;
                UInt32 asfRecordBaseAddress;

                // determine the virtual address of Asf System Description Table (RSDT)
                asfBaseAddress = GetAcpiTableAddress(BiosTables.ASF_SIGNATURE);

                // need to read in the ASF! System Description Table
                BiosTables.ASF_DESCRIPTION_TABLE_HEADER asfHeader =
                    new BiosTables.ASF_DESCRIPTION_TABLE_HEADER(asfBaseAddress,
                                                     (UInt32)Marshal.SizeOf(typeof(BiosTables.ASF_DESCRIPTION_TABLE_HEADER)));

                // starting point of ASF! system description table
                asfRecordBaseAddress = (UInt32)(asfBaseAddress + Marshal.SizeOf(asfHeader));

                // end (last byte) of ASF! structure table
                UInt32 tableBoundary = asfBaseAddress + asfHeader.Length;

                // start of record type.
                UInt32 recordTypeAddress = asfRecordBaseAddress;

                // Each pass reads a header at the current address. The loop ends once the address
                // reaches the table end.
                while (recordTypeAddress < tableBoundary)
                {

                    BiosTables.ASF_INFORMATION_RECORD_HEADER asfInfoHeader =
                          new BiosTables.ASF_INFORMATION_RECORD_HEADER(recordTypeAddress,
                                     (UInt32)Marshal.SizeOf(typeof(BiosTables.ASF_INFORMATION_RECORD_HEADER)));

                    // corrupted table or we can not figure out next table header type since no size of existing table.
                    if (asfInfoHeader.Length == 0)
                    {
                        throw new Exception(String.Format("Unable to determine start address of next information record in ASF! Descriptor Table.  Header of Table Type {0} has an invalid Length field value of zero.",
                            asfInfoHeader.Type));
                    }

                    // extract the 8th bit from the Type field.
                    if(( asfInfoHeader.Type & 0x7F) == ((byte)type & 0x7F))
                    {
                        // we got a match; return requested ASF Info Record Type
                        // using start address of type record, recordTypeAddress.
                        return(GetAsfInfoRecord(type, recordTypeAddress));
                    }
                    // next Record Type located at beginning of header length plus size of header length
                    // (or records total length).
                    recordTypeAddress = recordTypeAddress + asfInfoHeader.Length;
                }
                // unable to find requested ASF! Information Record in ASF! Description (Standard) Table (STD).
                return (null);
            }
            catch (Exception e)
            {
                StatusCode asfStatus = lanmeNiaStatusCodes.ASF_INFO_RECORD_NOT_FOUND;
                asfStatus.message += String.Format( 
                                       (" Failure to get {0} record is due to the following:\n" + e.ToString()), type);
                throw new lanmeNiaException(asfStatus);
            }
        }

        /// <summary>
        /// Gets an ASF information record!  based on the specified
        /// type and physical address.
        /// </summary>
        /// <remarks>
        /// Method will use the provided physical address and will
        /// return a wrapper class indicating the specified ASF! 
        /// Information Record type.
        /// </remarks>
        /// <param name="type">An ASF! Information Record type
        /// as defined in list of ASF_RECORD_TYPE.</param>
        /// <param name="physicalAddress">Physical address of
        /// the specific ASF! Information Record.
        /// </param>
        /// <returns>A wrapper class that represents the ASF! Information Record Type field as
        /// specified as the method parameter. Caller must cast
        /// the returned object to access information in the wrapper class.
        /// </returns>
        public static Object GetAsfInfoRecord(ASF_RECORD_TYPE type, UInt32 physicalAddress)
        {
            try
            {
                // get header
                BiosTables.ASF_INFORMATION_RECORD_HEADER asfInfoHeader =
                      new BiosTables.ASF_INFORMATION_RECORD_HEADER(physicalAddress,
                                 (UInt32)Marshal.SizeOf(typeof(BiosTables.ASF_INFORMATION_RECORD_HEADER)));

                switch (type)
                {
                    // Each wrapper gets the record's own Length from its header, which bounds what
                    // it reads.
                    case ASF_RECORD_TYPE.ASF_INFO:
                        return(new ASF_INFO(physicalAddress, asfInfoHeader.Length));
                    case ASF_RECORD_TYPE.ASF_ALRT:
                        return(new ASF_ALRT(physicalAddress, asfInfoHeader.Length));
                    case ASF_RECORD_TYPE.ASF_RCTL:
                        return ( new ASF_RCTL(physicalAddress, asfInfoHeader.Length));
                    case ASF_RECORD_TYPE.ASF_RMCP:
                        return (new ASF_RMCP(physicalAddress, asfInfoHeader.Length));
                    case ASF_RECORD_TYPE.ASF_ADDR:
                        return ( new ASF_ADDR(physicalAddress, asfInfoHeader.Length));
                    // A type without a wrapper throws, and the throw is reported as
                    // ASF_INFO_RECORD_NOT_FOUND.
                    default:
                        throw new Exception("ASF Information Record not supported.");
                } // switch
            }
            catch (Exception e)
            {
                StatusCode asfStatus = lanmeNiaStatusCodes.ASF_INFO_RECORD_NOT_FOUND;
                asfStatus.message += String.Format( (" Failure to get {0} record is due to the following:\n"
                                + e.ToString()), type);
                throw new lanmeNiaException(asfStatus);
            }
        } // GetAsfInfoRecord (ASF_RECORD_TYPE type, UInt32 physicalAddress)

        /// <summary>
        /// Gets an ASF information record!  based on the specified
        /// type and binary filename.
        /// </summary>
        /// <remarks>
        /// Method will extract the requested ASF! Information record, based
        /// on the ASF! record type, from the binary file. The
        /// binary should be represenative of the ASF! Description Table (RSDT).
        /// </remarks>
        /// <param name="type">One of the ASF! Information Record 
        /// supported as defined by the list in ASF_INFO_RECORD_TYPE.
        /// </param>
        /// <param name="binFileName">Path and filename to 
        /// file containing binary representation of
        /// the ASF! Description Table.</param>
        /// <returns>A wrapper class that represents the ASF! Information Record Type field as
        /// specified as the method parameter. Caller must cast
        /// the returned object to access information in the wrapper class.
        /// </returns>
        /// 
        public static Object GetAsfInfoRecord(ASF_RECORD_TYPE type, String binFileName)
        {
            IntPtr buf = new IntPtr(0);    // use to allocate all byte data from stream.
            
            try
            {
                using (FileStream binStream = File.OpenRead(binFileName))
                using (BinaryReader binReader = new BinaryReader(binStream))
                {
                    UInt32 recordLength = binReader.ReadUInt32();
                    // The first UInt32 in the file is the table length, and the table bytes follow
                    // it. The length must cover at least the description table header and must not
                    // exceed the bytes left after the prefix. For example, a 100-byte file has 96
                    // bytes after the prefix, so a length of 120 is rejected before any
                    // allocation.
                    if (recordLength < (UInt32)Marshal.SizeOf(typeof(BiosTables.ASF_DESCRIPTION_TABLE_HEADER)) ||
                        recordLength > binStream.Length - binStream.Position)
                    {
                        throw new Exception(String.Format("ASF! Description Table length, {0}, is not valid for the binary file.", recordLength));
                    }
                    // The buffer holds only the table bytes, not the 4-byte length prefix. All
                    // offsets below are therefore relative to the table start.
                    buf = Marshal.AllocHGlobal((Int32)recordLength); 
                    Marshal.Copy(
                       binReader.ReadBytes((Int32)recordLength), 0,
                       buf, (Int32)recordLength);

                    BiosTables.ASF_DESCRIPTION_TABLE_HEADER asfHeader =
                        new BiosTables.ASF_DESCRIPTION_TABLE_HEADER(buf,
                                                         (UInt32)Marshal.SizeOf(typeof(BiosTables.ASF_DESCRIPTION_TABLE_HEADER)));

                    // starting point of ASF! system description table
                    UInt64 asfRecordBaseAddress = ((UInt64)buf.ToInt64()) + (UInt64)Marshal.SizeOf(asfHeader);

                    // end of the data read from the binary file
                    UInt64 bufferEnd = ((UInt64)buf.ToInt64()) + recordLength;

                    // end (last byte) of ASF! structure table
                    UInt64 tableBoundary = ((UInt64)buf.ToInt64()) + Math.Min(asfHeader.Length, (UInt64)recordLength);

                    UInt64 infoHeaderSize = (UInt64)Marshal.SizeOf(typeof(BiosTables.ASF_INFORMATION_RECORD_HEADER));

                    BiosTables.ASF_INFORMATION_RECORD_HEADER asfInfoHeader;
                    UInt64 recordTypeAddress = asfRecordBaseAddress;
                    // A record header is read only when all of it fits before the limit. A
                    // trailing fragment shorter than a header ends the walk and yields null.
                    while (recordTypeAddress + infoHeaderSize <= tableBoundary)
                    {
                        asfInfoHeader =
                            new BiosTables.ASF_INFORMATION_RECORD_HEADER(new IntPtr(BitConverter.ToInt64(BitConverter.GetBytes(recordTypeAddress),0)),
                                     (UInt32)Marshal.SizeOf(typeof(BiosTables.ASF_INFORMATION_RECORD_HEADER)));

                        // corrupted table or we can not figure out next table header type since no size of existing table.
                        if (asfInfoHeader.Length == 0)
                        {
                            throw new Exception(String.Format("Unable to determine start address of next information record in ASF! Descriptor Table.  Header of Table Type {0} has an invalid Length field value of zero.",
                                asfInfoHeader.Type));
                        }

                        // extract the 8th bit from the Type field.
                        if ((asfInfoHeader.Type & 0x7F) == ((byte)type & 0x7F))
                        {
                            // Only the header was checked to fit so far. The whole matched record
                            // must also lie inside the buffer before a wrapper reads it by its
                            // Length.
                            if (recordTypeAddress + asfInfoHeader.Length > bufferEnd)
                            {
                                throw new Exception(String.Format("Information record of Type {0} in ASF! Descriptor Table exceeds the length of the binary file data.",
                                    asfInfoHeader.Type));
                            }
                            // we got a match; return requested ASF Info Record Type
                            // using start address of type record, recordTypeAddress.
                            return (GetAsfInfoRecord(type, new IntPtr( BitConverter.ToInt64(BitConverter.GetBytes(recordTypeAddress), 0))));
                        }
                        // next Record Type located at beginning of header length plus size of header length
                        // (or records total length).
                        recordTypeAddress = recordTypeAddress + asfInfoHeader.Length;
                    }
                }
                // unable to find requested ASF! Information Record in ASF! Description (Standard) Table (STD).
                return (null);
            }
            catch(Exception e)
            {
                StatusCode asfStatus = lanmeNiaStatusCodes.ASF_INFO_RECORD_NOT_FOUND;
                asfStatus.message += String.Format( 
                                       (" Failure to obtain {0} record from binary file, {1}, is due to the following:\n" + e.ToString()), type, binFileName);
                throw new lanmeNiaException(asfStatus);
            }
            finally 
            {
                // free memory if not nulled
                if( buf != IntPtr.Zero )
                {
                   Marshal.FreeHGlobal( buf );
                } 
            }
        }

        /// <summary>
        /// Gets an ASF information record!  based on the specified
        /// type and virtual address.
        /// </summary>
        /// <remarks>
        /// Method will use the provided virtual memory address and 
        /// will return a wrapper class indicating the specified 
        /// ASF Information Record type.</remarks>
        /// <param name="type">An ASF Information Record type
        /// as defined in list of ASF_RECORD_TYPE.</param>
        /// <param name="virtualAddress">Virtual address of
        /// the specific ASF Information Record.
        /// </param>
        /// <returns>A wrapper class that represents the ASF Information Record Type field as
        /// specified as the method parameter. Caller must cast
        /// the returned object to access information in the wrapper class.
        /// </returns>
        public static Object GetAsfInfoRecord(ASF_RECORD_TYPE type, IntPtr virtualAddress)
        {
            try
            {
                // get header
                BiosTables.ASF_INFORMATION_RECORD_HEADER asfInfoHeader =
                      new BiosTables.ASF_INFORMATION_RECORD_HEADER(virtualAddress,
                                 (UInt32)Marshal.SizeOf(typeof(BiosTables.ASF_INFORMATION_RECORD_HEADER)));


               switch (type)
               {
                   // These cases mirror the physical-address overload, but read from process
                   // memory at the given pointer.
                   case ASF_RECORD_TYPE.ASF_INFO:
                       return(new ASF_INFO(virtualAddress, asfInfoHeader.Length));
                   case ASF_RECORD_TYPE.ASF_ALRT:
                       return(new ASF_ALRT(virtualAddress, asfInfoHeader.Length));
                   case ASF_RECORD_TYPE.ASF_RCTL:
                       return (new ASF_RCTL(virtualAddress, asfInfoHeader.Length));
                   case ASF_RECORD_TYPE.ASF_RMCP:
                       return (new ASF_RMCP(virtualAddress, asfInfoHeader.Length));
                   case ASF_RECORD_TYPE.ASF_ADDR:
                       return ( new ASF_ADDR( virtualAddress, asfInfoHeader.Length));
                   default:
                       throw new Exception("ASF Information Record not supported.");
               } // switch
            }
            catch(Exception e)
            {
                StatusCode asfStatus = lanmeNiaStatusCodes.ASF_INFO_RECORD_NOT_FOUND;
                asfStatus.message += String.Format( 
                    (" Failure to get {0} record is due to the following:\n" + e.ToString()), type);
                throw new lanmeNiaException(asfStatus);
            }  
        }

        /// <summary>
        /// Gets physical address of entry point structure in SMBIOS.
        /// </summary>
        /// <returns>Physical address of SMBIOS entry point structure.</returns>
        /// <exception cref="System.OutOfMemoryException">
        /// Thrown when unable to allocate memory need to read physical memory.
        /// </exception>
        /// <exception cref="System.Exception">
        /// Unable to locate the SMBIOS entry point structure in physical address space.
        /// </exception>
        public static UInt32 GetSmbiosEntryPointAddress()          
        {
            IntPtr buf = new IntPtr(0);  // allocated buffer
            try
            {
                // This scans the same 0xE0000 window as the RSDP search.
                UInt32 allocBytes = BIOS_MAX_OFFSET; // 128KB

                IntPtr memBuf;
                memBuf = buf = NALWIN.Memory.AllocateMemory(allocBytes); 
                if (memBuf.ToInt64() == 0)
                {
                    throw new OutOfMemoryException();
                }

                // read up to allocBytes bytes from Physical Memory 0x000E0000
                KernelMemorySpace.ReadProtectedPhysicalMemory(buf, BIOS_BASE_ADDRESS, allocBytes);

                UInt32 entryPointAddress;
                
                // search in 4 byte boundaries
                for (UInt32 i = 0; i < allocBytes; i = i + 4)
                {
                    entryPointAddress = 
                        PointerStructureManager.GetValueFromPointer<UInt32>((IntPtr)(buf.ToInt64() + i));
                    // look for SMBIOS entry point structure signature; '_SM_'  in LSB (Little-Endian) byte ordering.
                    if (entryPointAddress == SMBIOS_SIGNATURE)
                    {
                        // the Anchor_String starts at offset 0x00 of the SMBIOS_ENTRY_POINT structure.
                        return (BIOS_BASE_ADDRESS + i);
                    }
                }
               
                // throw runtime exception
                throw new Exception(  String.Format( "Base physical address of SMBIOS Entry Point structure Anchor String field, '{0}', not found in physical memory address range 0x{1:X8} to 0x{2:X8}.",
                                      ConvertSignatureToString(SMBIOS_SIGNATURE), BIOS_BASE_ADDRESS, BIOS_BOUNDARY_ADDRESS));
            }
            catch (Exception e)
            {
                StatusCode smbiosStatus = lanmeNiaStatusCodes.SMBIOS_ENTRY_POINT_NOT_FOUND;
                smbiosStatus.message += " Failure to get physical address of SMBIOS Entry Point structure is due to the following:\n" + e.ToString();
                throw new lanmeNiaException(smbiosStatus);
            }            
            finally 
            {
                // free memory if not nulled
                if (buf.ToInt64() != 0)
                {
                    NALWIN.Memory.FreeMemory(buf);
                }
            }
        }

        /// <summary>
        /// Gets SMBIOS_ENTRY_POINT structure from the passed in binary filename.
        /// </summary>
        /// <remarks>The binary filename should be representative of the SMBIOS entry ponint structure.
        /// </remarks>
        /// <param name="smbiosFileName">Directory path and filename of binary data
        /// representating the SMBIOS entry point structure.
        /// </param>
        /// <returns>A wrapper class for the SMBIOS_ENTRY_POINT structure
        /// based on the passed in binary file.
        /// </returns>
        /// <exception cref="System.Exception">An unexpected error occurred loading
        /// the SMBIOS entry point structure from the passed in binary file.
        /// </exception>
        public static SMBIOS_ENTRY_POINT GetSmbiosEntryPoint(String smbiosFileName)
        {
            IntPtr buf = new IntPtr(0);  // allocated buffer
            try
            {
                using (FileStream binStream = File.OpenRead(smbiosFileName))
                using (BinaryReader  binReader = new BinaryReader(binStream))
                {
                    // The file layout is one length byte followed by that many entry point bytes.
                    // The length byte itself is not part of the structure.
                    Byte structLength = binReader.ReadByte();
                    // The buffer is sized to the larger of the declared length byte and the
                    // managed structure size. A short dump can then still be marshalled without
                    // reading past the allocation, and a longer one is copied whole.
                    Int32 entrySize = Math.Max(structLength, Marshal.SizeOf(typeof(BiosTables.SMBIOS_ENTRY_POINT)));
                    buf = System.Runtime.InteropServices.Marshal.AllocHGlobal(entrySize); 
                    // The buffer is zero-filled before the file bytes are copied in. If the file
                    // declares fewer bytes than the structure holds, the trailing fields read as
                    // zero rather than as leftover heap contents. For example, a 20-byte entry in
                    // a larger structure leaves every field past byte 20 at zero.
                    Marshal.Copy(new Byte[entrySize], 0, buf, entrySize);
                    Marshal.Copy(
                        binReader.ReadBytes(structLength), 0, 
                       buf , structLength);

                    BiosTables.SMBIOS_ENTRY_POINT smbiosEntry =
                    (BiosTables.SMBIOS_ENTRY_POINT)Marshal.PtrToStructure(buf,
                        (new BiosTables.SMBIOS_ENTRY_POINT()).GetType());
                        
                    return(smbiosEntry);
                }
            }
            catch (Exception e)
            {
                StatusCode smbiosStatus = lanmeNiaStatusCodes.SMBIOS_ENTRY_POINT_NOT_FOUND;
                smbiosStatus.message += " Failure to load SMBIOS Entry Point structure from binary file is due to the following:\n" + e.ToString();
                throw new lanmeNiaException(smbiosStatus);
            }
            finally 
            {
                // This runs on every exit path, including when allocation was never reached.
                Marshal.FreeHGlobal(buf);
            }
        }

        /// <summary>
        /// Gets an arraylist containing SMBIOS_TABLE objects type defined
        /// by the client.
        /// </summary>
        /// <remarks>The number of objects in the arraylist will be 
        /// determined by how many physical instances of the requested table
        /// type is found in the SMBIOS Stucture Table.
        ///</remarks>
        /// <param name="type">Required SMBIOS_TABLE_TYPE indicating a struct 
        /// type.</param>
        /// <param name="factory">Reference to ISMBiosTableFactory interface</param>
        /// <returns>An ArrayList containing a list of objects representing
        /// the SMBIOS_TABLE_TYPE. Client can use the ArrayList countproperty to
        /// know how many instance of the requested type is returned.
        /// If no SMBIOS_TABLE_TYPE instance found ArrayList count will equal zero.
        /// </returns>
        ///
        /// <exception cref="System.Exception">An unexpected error occurred loading
        /// the specific SMBIOS table identified by the input type.
        /// </exception>
        public static ArrayList GetSmbiosTables(  SMBIOS_TABLE_TYPE type, 
                                                          ISMBiosTableFactory factory)
        {                       
            // A null factory is rejected up front. The catch below still rewraps that as
            // SMBIOS_TABLE_NOT_FOUND.
            try
            {
                if (factory == null)
                {
                    throw new ArgumentNullException("factory");
                }
                ArrayList smbiosTableList = new ArrayList();

                // The entry point is located by scanning physical memory. Its structure table
                // address and length then bound the walk.
                SMBIOS_ENTRY_POINT smbiosEntry =
                new SMBIOS_ENTRY_POINT(GetSmbiosEntryPointAddress(),   // physical address of entry point
                                         (UInt32)Marshal.SizeOf(new SMBIOS_ENTRY_POINT()));// size of SMBIOS_ENTRY_POINT structure

                // determine the starting address of the SMBIOS structure table
                UInt32 tableAddress = smbiosEntry._entry.StructureTableAddress;
                // This is one past the last structure table byte. For example, address 0x000F0000
                // with length 0x0400 gives 0x000F0400.
                UInt32 tableBoundary = tableAddress + smbiosEntry._entry.StructureTableLength;

                // get a SMBIOS table and determine if it matches passed in type.
                SMBIOS_TABLE_HEADER tableHeader;
                UInt32 tableSize = 0;
                // Structures are packed back to back. The walk stops once the address reaches the
                // table end.
                while (tableAddress < tableBoundary)
                {
                    tableHeader = new SMBIOS_TABLE_HEADER(tableAddress,
                                            (UInt32)Marshal.SizeOf(new SMBIOS_TABLE_HEADER()));

                    // corrupted table or we can not figure out next table header type since no size of existing table.
                    if (tableHeader.Length == 0)
                    {
                        throw new Exception(String.Format("Unable to determine start address of next table in SMBIOS.  Header of Table Type {0} has an invalid Length field value of zero.",
                            tableHeader.Type));
                    }

                    // The size is limited to the bytes left in the table, so a structure near the
                    // end cannot reach past the boundary.
                    tableSize = GetSmbiosTableSize(tableAddress, tableBoundary - tableAddress);

                    // found match.
                    if (tableHeader.Type == (Int32)type)
                    {
                        // The factory receives the bytes left from this structure to the table end
                        // as its read limit.
                        smbiosTableList.Add(factory.create( type, tableAddress, tableBoundary - tableAddress));
                    }

                    // This advances by the full structure size, not just the header Length.
                    tableAddress += tableSize;
                }

                // An empty list means no structure of this type was found. That case is not an
                // error.
                return smbiosTableList;
            }
            catch (Exception e)
            {
                StatusCode smbiosStatus = lanmeNiaStatusCodes.SMBIOS_TABLE_NOT_FOUND;
                smbiosStatus.message += String.Format( 
                     (" Failure to obtain SMBIOS Table Type, {0} (Type {1}), is due to the following:\n" + e.ToString()), type, (Byte)type);
                throw new lanmeNiaException(smbiosStatus);
            }
        }

        /// <summary>
        /// Gets an arraylist containing SMBIOS_TABLE objects type defined
        /// by the client from a specific file
        /// </summary>
        /// <remarks>The number of objects in the arraylist will be 
        /// determined by how many physical instances of the requested table
        /// type is found in the SMBIOS Stucture Table.
        ///</remarks>
        /// <param name="type">Required SMBIOS_TABLE_TYPE indicating a struct 
        /// type.</param>
        /// <param name="fileName"> Path to the smbios table binary file.</param>
        /// <param name="factory">Reference to ISMBiosTableFactory interface</param>
        /// <returns>An ArrayList containing a list of objects representing
        /// the SMBIOS_TABLE_TYPE. Client can use the ArrayList countproperty to
        /// know how many instance of the requested type is returned.
        /// If no SMBIOS_TABLE_TYPE instance found ArrayList count will equal zero.
        /// </returns>
        ///
        /// <exception cref="System.Exception">An unexpected error occurred loading
        /// the specific SMBIOS table identified by the input type.
        /// </exception>
        public static ArrayList GetSmbiosTables(SMBIOS_TABLE_TYPE type, String fileName, ISMBiosTableFactory factory)
        {
            IntPtr tablePtr = new IntPtr(0);
            try
            {
                // A null factory fails before the file is opened.
                if (factory == null)
                {
                    throw new ArgumentNullException("factory");
                }

                ArrayList smbiosTableList = new ArrayList();

                using (FileStream smbiosStream = File.OpenRead(fileName))
                using (BinaryReader smbiosReader = new BinaryReader(smbiosStream))
                {
                    // The whole file is treated as the structure table, with no entry point before
                    // it.
                    UInt16 tableLength = (UInt16)smbiosReader.BaseStream.Length;
                    tablePtr = Marshal.AllocHGlobal(tableLength);
                    Marshal.Copy(smbiosReader.ReadBytes(tableLength), 0, tablePtr, tableLength);

                    // The unmanaged buffer address is used as the walking address, so table
                    // offsets become real pointers.
                    UInt64 tableAddress = UInt64.Parse(tablePtr.ToString());
                    UInt64 tableBoundary = tableAddress + tableLength;
                    UInt64 headerSize = (UInt64)Marshal.SizeOf(new SMBIOS_TABLE_HEADER());

                    // get a SMBIOS table and determine if it matches passed in type.
                    SMBIOS_TABLE_HEADER tableHeader;
                    UInt32 tableSize = 0;
                    // A header is read only when all of it fits before the end of the data.
                    while (tableAddress + headerSize <= tableBoundary)
                    {
                        IntPtr tableAddressPtr = new IntPtr(Convert.ToInt64(tableAddress));
                        tableHeader = new SMBIOS_TABLE_HEADER(tableAddressPtr,
                                                (UInt32)Marshal.SizeOf(new SMBIOS_TABLE_HEADER()));

                        // corrupted table or we can not figure out next table header type since no size of existing table.
                        if (tableHeader.Length == 0)
                        {
                            throw new Exception(String.Format("Unable to determine start address of next table in SMBIOS.  Header of Table Type {0} has an invalid Length field value of zero.",
                                tableHeader.Type));
                        }

                        // The remaining byte count is narrowed to UInt32 for the size and factory
                        // calls. A value that does not fit stops the walk with an error.
                        Boolean bParsed = UInt32.TryParse((tableBoundary - tableAddress).ToString(), out UInt32 tableBoundaryUI32);
                        if (bParsed)
                        {
                            tableSize = GetSmbiosTableSize(tableAddressPtr, tableBoundaryUI32);
                            // found match.
                            if (tableHeader.Type == (Int32)type)
                            {
                                // The factory receives a pointer into the buffer. The buffer is
                                // freed when this method returns.
                                smbiosTableList.Add(factory.create(type, tableAddressPtr, tableBoundaryUI32));
                            }
                        }
                        else
                            throw new Exception("Unable to prase table size");

                        tableAddress += tableSize;
                    }
                }

                return smbiosTableList;
            }
            catch (Exception e)
            {
                StatusCode smbiosStatus = lanmeNiaStatusCodes.SMBIOS_TABLE_NOT_FOUND;
                smbiosStatus.message += String.Format(
                     (" Failure to obtain SMBIOS Table Type, {0} (Type {1}), from binary file is due to the following:\n" + e.ToString()), type, (Byte)type);
                throw new lanmeNiaException(smbiosStatus);
            }
            finally
            {
                // This releases the copied file data on every path.
                Marshal.FreeHGlobal(tablePtr);
            }
        }

        /// <summary>
        /// Gets total number of SMBIOS_TABLE_TYPE defined in SMBIOS Standard.
        /// </summary>
        /// <param name="type">Any SMBIOS_TABLE_TYPE available, defined in SMBIOS_TABLE_TYPE.
        /// </param>
        /// <returns>Total number of SMBIOS_TABLE_TYPE defined.</returns>
        /// <exception cref="System.Exception">An unexpected error occurred 
        /// returning the number of SMBIOS table
        /// instances defined by the requested table type.
        /// </exception>
        public static UInt32 GetSmbiosTableAddressCount(SMBIOS_TABLE_TYPE type)
        {
            try
            {
                UInt32 tableAddressCount = 0;

                // This uses the same entry point and boundary logic as the physical-memory table
                // walk.
                SMBIOS_ENTRY_POINT smbiosEntry =
                new SMBIOS_ENTRY_POINT(GetSmbiosEntryPointAddress(),   // physical address of entry point
                                         (UInt32)Marshal.SizeOf(new SMBIOS_ENTRY_POINT()));// size of SMBIOS_ENTRY_POINT structure

                // determine the starting address of the SMBIOS structure table
                UInt32 tableAddress = smbiosEntry._entry.StructureTableAddress;
                UInt32 tableBoundary = tableAddress + smbiosEntry._entry.StructureTableLength;

                // get a SMBIOS table and determine if it matches passed in type.
                SMBIOS_TABLE_HEADER tableHeader;
                UInt32 tableSize =  0;
                while (tableAddress < tableBoundary)
                {

                    tableHeader = new SMBIOS_TABLE_HEADER(tableAddress,
                                            (UInt32)Marshal.SizeOf(new SMBIOS_TABLE_HEADER()));

                     // corrupted table or we can not figure out next table header type since no size of existing table.
                    if (tableHeader.Length == 0)
                    {
                        throw new Exception(String.Format("Unable to determine start address of next table in SMBIOS.  Header of Table Type {0} has an invalid Length field value of zero.",
                            tableHeader.Type));
                    }

                    // The size is limited to the bytes left before the table end.
                    tableSize = GetSmbiosTableSize(tableAddress, tableBoundary - tableAddress);

                        // found match.
                    if (tableHeader.Type == (Int32)type)
                    {
                        tableAddressCount++;
                    }
                    // next SMBIOS_TABLE object
                    tableAddress = tableAddress + tableSize;                    
                }

                return(tableAddressCount);
            }
            catch (Exception e)
            {
                StatusCode smbiosStatus = lanmeNiaStatusCodes.GET_SMBIOS_TABLE_COUNT_FAILED;
                smbiosStatus.message += String.Format( 
                    "Failure to get number of {0} (Type {1}) is due to the following:\n" + e.ToString(), type, (Byte)type);
                throw new lanmeNiaException(smbiosStatus);
            }
        }

        /// <summary>
        /// Gets total number of SMBIOS_TABLE_TYPE defined in SMBIOS Standard.
        /// </summary>
        /// <param name="type">Any SMBIOS_TABLE_TYPE available, defined in SMBIOS_TABLE_TYPE.
        /// </param>
        /// <param name="fileName">Name & directory path of the smbios binary file.
        /// </param>
        /// <returns>Total number of SMBIOS_TABLE_TYPE defined.</returns>
        /// <exception cref="System.Exception">An unexpected error occurred 
        /// returning the number of SMBIOS table
        /// instances defined by the requested table type.
        /// </exception>
        public static UInt32 GetSmbiosTableAddressCount(SMBIOS_TABLE_TYPE type, String fileName)
        {
            IntPtr tablePtr = new IntPtr(0);
            try
            {
                UInt32 tableAddressCount = 0;

                using (FileStream smbiosStream = File.OpenRead(fileName))
                using (BinaryReader smbiosReader = new BinaryReader(smbiosStream))
                {
                    // skip the entry point structure preceding the structure table
                    Byte structLength = smbiosReader.ReadByte();
                    smbiosReader.ReadBytes(structLength);
                    UInt16 tableLength = smbiosReader.ReadUInt16();
                    tablePtr = Marshal.AllocHGlobal(tableLength);
                    // Only the table bytes are copied, so offset 0 of the buffer is the first
                    // structure header.
                    Marshal.Copy(smbiosReader.ReadBytes(tableLength), 0, tablePtr, tableLength);

                    UInt64 tableAddress = (UInt64)tablePtr.ToInt64();
                    UInt64 tableBoundary = tableAddress + tableLength;
                    UInt64 headerSize = (UInt64)Marshal.SizeOf(new SMBIOS_TABLE_HEADER());

                    // get a SMBIOS table and determine if it matches passed in type.
                    SMBIOS_TABLE_HEADER tableHeader;
                    UInt32 tableSize = 0;
                    // Both tests are needed. The subtraction is unsigned, so it is meaningful only
                    // while the address is still below the boundary.
                    while (tableAddress < tableBoundary && tableBoundary - tableAddress >= headerSize)
                    {

                        tableHeader = new SMBIOS_TABLE_HEADER(new IntPtr((Int64)tableAddress),
                                                (UInt32)Marshal.SizeOf(new SMBIOS_TABLE_HEADER()));

                        // corrupted table or we can not figure out next table header type since no size of existing table.
                        if (tableHeader.Length == 0)
                        {
                            throw new Exception(String.Format("Unable to determine start address of next table in SMBIOS.  Header of Table Type {0} has an invalid Length field value of zero.",
                                tableHeader.Type));
                        }

                        // The size is limited to the bytes left in the buffer.
                        tableSize = GetSmbiosTableSize( new IntPtr( (Int64)tableAddress), (UInt32)(tableBoundary - tableAddress));

                        // found match.
                        if (tableHeader.Type == (Byte)type)
                        {
                            tableAddressCount++;
                        }
                        // The walk advances to the next structure by its full size.
                        tableAddress += tableSize;
                    }
                }

                return (tableAddressCount);
            }
            catch (Exception e)
            {
                StatusCode smbiosStatus = lanmeNiaStatusCodes.GET_SMBIOS_TABLE_COUNT_FAILED;
                smbiosStatus.message +=  String.Format( 
                    " Failure to get number of {0} (Type {1}) is due to the following:\n" + e.ToString(), type, (Byte)type);
                throw new lanmeNiaException(smbiosStatus);
            }
            finally 
            {
                // free memory if not nulled
                if( tablePtr != IntPtr.Zero )
                {
                   Marshal.FreeHGlobal( tablePtr );
                } 
            }
        }

        /// <summary>
        /// Gets an SMBIOS_TABLE derived object based on 
        /// SMBIOS_TABLE_TYPE and physical address.
        /// </summary>
        /// <param name="type">Any SMBIOS_TABLE_TYPE defined by SMBIOS 2.6 or
        /// greater.
        /// </param>
        /// <param name="physicalAddress">Base physical address of the SMBIOS table.
        /// </param>
        /// <param name="boundaryLength">Max length allowed as a comparison to
        /// string checks since all strings are ANSI terminated by a NULL character.
        /// This value is used to ensure checks are limited to prevent possible
        /// memory overwrites.
        /// </param>
        /// <returns>A System.Object type that extracts an object indicated by the input
        /// parameter type. For example if type = SMBIOS_TABLE_TYPE.BIOS_INFORMATION
        /// returns object of type SMBIOS_BIOS_INFORMATION which
        /// clients can cast to as defined below.
        /// ((SMBIOS_BIOS_INFORMATION)object)
        /// </returns>
        /// <exception cref="System.Exception">An unexpected error occurred 
        /// returning the respective SMBIOS table. For example if type = 
        /// SMBIOS_TABLE_TYPE.BIOS_INFORMATION and the respective template
        /// or definition is set to the structure defined by SMBIOS_BIOS_INFORMATION.
        /// </exception>
        public static Object GetSmbiosTable(SMBIOS_TABLE_TYPE type , UInt32 physicalAddress, UInt32 boundaryLength)
        {            
            
            // One variable is declared per supported structure type, and only the one matching the
            // type is assigned.
            SMBIOS_BIOS_INFORMATION p1;
            SMBIOS_SYSTEM_INFORMATION p2;
            SMBIOS_BASE_BOARD_INFORMATION p3;
            SMBIOS_SYSTEM_ENCLOSURE p4;
            SMBIOS_PROCESSOR_INFORMATION p5;
            SMBIOS_MEMORY_DEVICE p6;
            SMBIOS_MEMORY_ERROR_INFORMATION p7;
            SMBIOS_MEMORY_ARRAY_MAPPED_ADDRESS p8;
            SMBIOS_PORTABLE_BATTERY p9;
            SMBIOS_COOLING_DEVICE p10;
            SMBIOS_POWER_SUPPLY p11;
            SMBIOS_INTEL_ASF p12;
            SMBIOS_INTEL_AMT p13;
            SMBIOS_INTEL_VPRO p14;

            try
            {
               switch (type)
               {
                  // Each case sizes its wrapper with GetSmbiosTableSize, limited by
                  // boundaryLength. The wrapper then reads no further than that limit.
                  case SMBIOS_TABLE_TYPE.BIOS_INFORMATION:
                      p1 =  new SMBIOS_BIOS_INFORMATION(physicalAddress, GetSmbiosTableSize(physicalAddress, boundaryLength));
                      return(p1);
                  case SMBIOS_TABLE_TYPE.SYSTEM_INFORMATION:
                      p2 =  new SMBIOS_SYSTEM_INFORMATION(physicalAddress, GetSmbiosTableSize(physicalAddress, boundaryLength));
                      return(p2);
                  case SMBIOS_TABLE_TYPE.BASE_BOARD_INFORMATION:
                      p3 =  new SMBIOS_BASE_BOARD_INFORMATION(physicalAddress, GetSmbiosTableSize(physicalAddress, boundaryLength));
                      return(p3);
                  case SMBIOS_TABLE_TYPE.SYSTEM_ENCLOSURE:
                      p4 =  new SMBIOS_SYSTEM_ENCLOSURE(physicalAddress, GetSmbiosTableSize(physicalAddress, boundaryLength));
                      return(p4);
                  case SMBIOS_TABLE_TYPE.PROCESSOR_INFORMATION:
                      p5 =  new SMBIOS_PROCESSOR_INFORMATION(physicalAddress, GetSmbiosTableSize(physicalAddress, boundaryLength));
                      return(p5);
                  case SMBIOS_TABLE_TYPE.MEMORY_DEVICE:
                      p6 =  new SMBIOS_MEMORY_DEVICE(physicalAddress, GetSmbiosTableSize(physicalAddress, boundaryLength));
                      return(p6);
                  case SMBIOS_TABLE_TYPE.MEMORY_ERROR_INFORMATION:
                      p7 =  new SMBIOS_MEMORY_ERROR_INFORMATION(physicalAddress, GetSmbiosTableSize(physicalAddress, boundaryLength));
                      return(p7);
                  case SMBIOS_TABLE_TYPE.MEMORY_ARRAY_MAPPED_ADDRESS:
                      p8 =  new SMBIOS_MEMORY_ARRAY_MAPPED_ADDRESS(physicalAddress, GetSmbiosTableSize(physicalAddress, boundaryLength));
                      return(p8);
                  case SMBIOS_TABLE_TYPE.PORTABLE_BATTERY:
                      p9 =  new SMBIOS_PORTABLE_BATTERY(physicalAddress, GetSmbiosTableSize(physicalAddress, boundaryLength));
                      return(p9);
                  case SMBIOS_TABLE_TYPE.COOLING_DEVICE:
                      p10 =  new SMBIOS_COOLING_DEVICE(physicalAddress, GetSmbiosTableSize(physicalAddress, boundaryLength));
                      return(p10);
                  case SMBIOS_TABLE_TYPE.SYSTEM_POWER_SUPPLY:
                      p11 =  new SMBIOS_POWER_SUPPLY(physicalAddress, GetSmbiosTableSize(physicalAddress, boundaryLength));
                      return(p11);
                  case SMBIOS_TABLE_TYPE.INTEL_ASF:
                      p12 =  new SMBIOS_INTEL_ASF(physicalAddress, GetSmbiosTableSize(physicalAddress, boundaryLength));
                      return(p12);
                  case SMBIOS_TABLE_TYPE.INTEL_AMT:
                      p13 =  new SMBIOS_INTEL_AMT(physicalAddress, GetSmbiosTableSize(physicalAddress, boundaryLength));
                      return(p13);
                   case SMBIOS_TABLE_TYPE.INTEL_VPRO:
                    p14 =  new SMBIOS_INTEL_VPRO(physicalAddress, GetSmbiosTableSize(physicalAddress, boundaryLength));
                      return(p14);
                  // A type with no wrapper throws, and the throw is reported as
                  // SMBIOS_TABLE_NOT_FOUND.
                  default:
                      throw new Exception("SMBIOS Structure Table not supported.");
               } // switch
            }
            catch (Exception e)
            {
                // Only the inner exception message is appended here, not its full text with the
                // stack trace.
                StatusCode smbiosStatus = lanmeNiaStatusCodes.SMBIOS_TABLE_NOT_FOUND;
                smbiosStatus.message += String.Format( 
                    " Unable to get SMBIOS Structure Table {0} (Type {1}) due to the following:\n"+ e.Message, type, (Int32)type);
                throw new lanmeNiaException(smbiosStatus);
            }            
        }
    } // BiosTables

} // lanmeNia

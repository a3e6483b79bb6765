/*
 * Walks a flash layout read through ReadFromSPIFlashMemory. It reads the BPDT entry count and
 * scans the BPDT entries, and for each entry of type 0 it follows the offset to an SDT table,
 * finds the entry named "smip" and collects the block types listed under it. The step passes only
 * if each such SDT lists block types 0, 1 and 2, reported as TXE, PMC and IAFW. Every read goes
 * through GetRegisterValue, which shares FDBAR and SPIBAR and reports success through its ref
 * flag. Offset sums use checked arithmetic, so an overflow throws OverflowException instead of
 * wrapping.
 */
using System.Diagnostics.CodeAnalysis;
using Intel.PeTS.TDK;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Utils.ResultsLog;
using ConfigCore.DataStructure.Entiteis;

namespace PINewSpiFlash
{
    [TestBlock(
                Name = "VerifySMIPEntries",
                Description = "Verify all SMIP entries found in SDT."
              )]
    internal class TBVerifySMIPEntries : ITestBlock
    {
        /// <summary>
        /// Base offset of the BPDT signature; the count and every sub-partition offset read later
        /// are relative to it.
        /// </summary>
        public uint BPDTSignatureOffset { get; set; }
        /// <summary>
        /// Distance from the signature to the first BPDT entry.
        /// </summary>
        public uint BPDTHeaderLength { get; set; }
        public uint FDBAR { get; set; }
        public uint SPIBAR { get; set; }

        public bool Exec(ref IResultLogger logger)
        {
            bool result = false;
            // The entry count is the low 16 bits of the dword 4 bytes past the signature.
            uint currentOffset = checked(BPDTSignatureOffset + 4);
            uint numberOfBPDTEntries = 0;

            // Gets the number of BPDT entries.
            uint bpdtEntryNumber = GetRegisterValue(currentOffset, ref result, ref logger,
                string.Format("Descriptor Count on Offset 0x{0:X}", currentOffset), "Descriptor Count", 0, 16);
            if (result == false)
            {
                return false;
            }
            else
            { 
                numberOfBPDTEntries = bpdtEntryNumber;
            }
            logger.LogActionAndResult("Number of BPDT entries is:", numberOfBPDTEntries.ToString());

            // Entries start right after the header and are 12 bytes each, as the step at the end
            // of the loop shows.
            currentOffset = checked(BPDTSignatureOffset + BPDTHeaderLength);
            for (int i = 1; i <= numberOfBPDTEntries; i++)
            {
                // Get BPDT entry type
                uint bpdtEntryType = GetRegisterValue(currentOffset, ref result, ref logger,
                    string.Format("BPDT Entry #{0} on Offset 0x{1:X}", i, currentOffset), string.Format("BPDT Entry #{0} Type", i), 0, 32);
                if (result == false)
                {
                    return false;
                }

                // Only type 0 entries are followed into an SDT; entries of other types are
                // skipped.
                if (bpdtEntryType == 0)
                {
                    // Get SMIP offset
                    uint ssmip = GetRegisterValue(currentOffset + 4, ref result, ref logger,
                            string.Format("Sub-partition offset on Offset 0x{0:X}", currentOffset + 4), "SMIP Descriptor Table (SDT) Layout", 0, 32);

                    //SDT table Offset
                    logger.LogAction("Getting SDT table Offset", new object[0]);
                    // The sub-partition offset read at entry + 4 is relative to the signature, so
                    // adding the signature offset gives the SDT position. For example, signature
                    // 0x1000 and offset 0x2000 give 0x3000.
                    ssmip = checked(ssmip + BPDTSignatureOffset);
                    logger.LogResult("SDT table Offset value is 0x{0:X}.", new object[] { ssmip });

                    //Get Number of entities 
                    uint ssmip2 = ssmip;
                    // The descriptor count is the dword at SDT + 4, and the SDT entries begin at
                    // SDT + 16.
                    uint numberOfEntities = GetRegisterValue(checked(ssmip + 4), ref result, ref logger, string.Format("SMIP Descriptor Table (SDT) Layout on Offset 0x{0:X}", ssmip), "Number of Descriptors", 0, 32);

                    // Block types still to be found. Each descriptor seen removes its type, and
                    // List.Remove ignores types that are not in the list, including repeats of a
                    // type already removed.
                    List<int> smipList = new List<int> { 0, 1, 2 };
                    uint offset = checked(ssmip + 16);
                    for (int j = 1; j <= numberOfEntities; j++)
                    {
                        // Each SDT entry is read as a 12-byte name followed by a dword offset, and
                        // then 12 more bytes are skipped, giving a 24-byte stride per entry.
                        StringBuilder stringBuilder = new StringBuilder();
                        // Get 4 characters of BPDT entry Name. It returns hex value, need to convert to ASCII.
                        uint bPDTName1 = GetRegisterValue(offset, ref result, ref logger, string.Format("First 4 bytes of Entry Name"), string.Format("Entry Name"), 0, 32);
                        offset = checked(offset + 4);
                        // Get another 4 characters of entry Name. 
                        uint bPDTName2 = GetRegisterValue(offset, ref result, ref logger, string.Format("Second 4 bytes of Entry Name"), string.Format("Entry Name"), 0, 32);
                        offset = checked(offset + 4);
                        // Get another 4 characters of entry Name.
                        uint bPDTName3 = GetRegisterValue(offset, ref result, ref logger, string.Format("Third 4 bytes of Entry Name"), string.Format("Entry Name"), 0, 32);
                        offset = checked(offset + 4);

                        // Each dword is formatted as hex without leading zeros and converted two
                        // digits per character, so its characters come out in reverse memory
                        // order; reversing the whole joined string restores memory order. For
                        // example, the bytes "smip" followed by eight zero bytes read as
                        // 0x70696D73, 0 and 0. These give "pims", "" and "", which reverse to
                        // "smip".
                        stringBuilder.Append(ConvertHexToASCII(string.Format("{0:X}", bPDTName1)));
                        stringBuilder.Append(ConvertHexToASCII(string.Format("{0:X}", bPDTName2)));
                        stringBuilder.Append(ConvertHexToASCII(string.Format("{0:X}", bPDTName3)));
                        stringBuilder = ReverseString(stringBuilder.ToString());

                        logger.LogAction("Getting SMIP entry name", new object[0]);
                        logger.LogResult("SMIP entry name is {0}.", new object[] { stringBuilder });
                        // The comparison is case-sensitive and ignores surrounding whitespace.
                        if (stringBuilder.ToString().Trim().Equals("smip"))
                        {
                            // The dword after the name is the SMIP offset relative to the SDT
                            // start, which ssmip2 keeps.
                            uint SMIPOffset = GetRegisterValue(offset, ref result, ref logger, string.Format("SMIP offset Value"), string.Format("SMIP offset Value"), 0, 32);
                            SMIPOffset = checked(ssmip2 + SMIPOffset);

                            // The SMIP block starts with a 16-bit descriptor count. Descriptors
                            // follow at + 4 and are 8 bytes each, with the block type in the low
                            // 16 bits of each descriptor's first dword.
                            uint numberOfDescriptors = GetRegisterValue(SMIPOffset, ref result, ref logger, string.Format("Number of Discriptors"), string.Format("Number of Discriptors"), 0, 16);
                            uint offset1 = checked(SMIPOffset + 4u);
                            for (int j1 = 1; j1 <= numberOfDescriptors; j1++)
                            {
                                //Get discriptor and check if exist
                                uint entityType = GetRegisterValue(offset1, ref result, ref logger, string.Format("Block Type"), string.Format("Block Type"), 0, 16);
                                if (result == false)
                                {
                                    return false;
                                }
                                smipList.Remove((int)(entityType));
                                offset1 = checked(offset1 + 8u);
                            }
                        }
                        // Skips the 12 bytes after the offset to reach the next SDT entry.
                        offset = checked(offset + (4 * 3u));
                    }
                    logger.LogAction("Verify all SMIP entries found in SDT.", new object[0]);
                    // The list is rebuilt for each type 0 BPDT entry, so each SDT must contain all
                    // three block types on its own. The first SDT missing one ends the step with
                    // false.
                    if (smipList.Count > 0)
                    {
                        StringBuilder missingEntries = new StringBuilder("The following entries not found in the SDT table: ");
                        foreach (int e in smipList)
                        {
                            switch (e)
                            {
                                case 0:
                                    missingEntries.Append("TXE ");
                                    break;
                                case 1:
                                    missingEntries.Append("PMC ");
                                    break;
                                case 2:
                                    missingEntries.Append("IAFW ");
                                    break;
                            }
                        }
                        logger.LogResult("Failed, {0}", new object[] { missingEntries });
                        return false;
                    }
                    else
                    {
                        logger.LogResult("Passed, All SMIP entries (TXE, PMC and IAFW) found in SDT table.", new object[0]);
                    }
                }
                // Advances to the next 12-byte BPDT entry.
                currentOffset = checked(currentOffset + (4 * 3u));
            }
            // Returns the flag from the last read; with zero BPDT entries it is the flag from the
            // successful count read.
            return result;
        }

        /// <summary>
        /// Reads the dword at Offset using FDBAR as the base together with SPIBAR, then extracts
        /// bitLenght bits from startbit of it as a 32-bit register. On a failed read it returns 0
        /// with result false; otherwise result is the bit-field step's outcome. For example,
        /// startbit 0 and length 16 on 0x12340005 give 5.
        /// </summary>
        private uint GetRegisterValue(uint Offset, ref bool result, ref IResultLogger logger, string RegisterName, string DataName, uint startbit, uint bitLenght)
        {
            using (ReadFromSPIFlashMemory readFrom = new ReadFromSPIFlashMemory())
            {
                readFrom.RegisterName = RegisterName;
                readFrom.RegisterValue = FDBAR;
                readFrom.Offset = Offset;
                readFrom.SPIBAR = SPIBAR;
                result = readFrom.Exec(ref logger);

                if (result == true)
                {
                    using (GetBitField bitField = new GetBitField())
                    {
                        bitField.RegisterName = DataName;
                        bitField.RegisterValue = readFrom.RegisterValue;
                        bitField.BitLength = (byte)bitLenght;
                        bitField.StartBit = (byte)startbit;
                        bitField.RegisterSize = 32;
                        result = bitField.Exec(ref logger);
                        // The value is returned even when the bit-field step reports failure, so
                        // callers must check result.
                        return bitField.RegisterValue;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Reads FLMAP0 at offset 20 from FDBAR and passes it through AddOffsetToRegister with mask
        /// 0xFF and a left shift of 4 to get the FCBA base. It then reads at Offset from that base
        /// and extracts the requested bits. Any failed step returns 0 with result false.
        /// </summary>
        private uint GetSPIFlashRegisterValue(uint Offset, ref bool result, ref IResultLogger logger, string RegisterName, string DataName, uint startbit, uint bitLenght)
        {
            using (ReadFromSPIFlashMemory readFrom = new ReadFromSPIFlashMemory())
            {
                readFrom.RegisterName = "FLMAP0";
                readFrom.RegisterValue = FDBAR;
                readFrom.Offset = 20;
                readFrom.SPIBAR = SPIBAR;
                result = readFrom.Exec(ref logger);

                if (result == true)
                {
                    using (AddOffsetToRegister add = new AddOffsetToRegister())
                    {
                        add.RegisterName = "FCBA";
                        add.RegisterValue = readFrom.RegisterValue;
                        add.Mask = 0xFF;
                        add.ShiftLeft = 4;
                        result = add.Exec(ref logger);

                        if (result == true)
                        {
                            using (ReadFromSPIFlashMemory readFrom1 = new ReadFromSPIFlashMemory())
                            {
                                readFrom1.RegisterName = RegisterName;
                                readFrom1.RegisterValue = add.RegisterValue;
                                readFrom1.Offset = Offset;
                                readFrom1.SPIBAR = SPIBAR;
                                result = readFrom1.Exec(ref logger);

                                if (result == true)
                                {
                                    using (GetBitField bitField = new GetBitField())
                                    {
                                        bitField.RegisterName = DataName;
                                        bitField.RegisterValue = readFrom1.RegisterValue;
                                        bitField.BitLength = (byte)bitLenght;
                                        bitField.StartBit = (byte)startbit;
                                        bitField.RegisterSize = 32;
                                        result = bitField.Exec(ref logger);
                                        return bitField.RegisterValue;
                                    }
                                }
                            }
                        }
                    }
                }
                return 0u;
            }
        }

        private StringBuilder ReverseString(string text)
        {
            char[] charArray = text.ToCharArray();
            Array.Reverse(charArray);
            return new StringBuilder(new string(charArray));
        }

        /// <summary>
        /// Turns a hex string into characters two digits at a time. A lone "0", which a zero dword
        /// produces, yields nothing, and any other single digit becomes one character.
        /// </summary>
        private string ConvertHexToASCII(string hexValue)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (var i = 0; i < hexValue.Length; i += 2)
            {
                if (hexValue.Length == 1)
                {
                    if (hexValue != "0")
                    {
                        var c = ((char)Convert.ToInt32(hexValue, 16));
                        stringBuilder.Append(c.ToString());
                    }
                }
                else
                {
                    var c = ((char)Convert.ToInt32(hexValue.Substring(i, 2), 16));
                    stringBuilder.Append(c.ToString());
                }
            }
            return stringBuilder.ToString();
        }
    }
}
